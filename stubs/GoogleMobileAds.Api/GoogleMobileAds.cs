// Stand-in for the Google Mobile Ads Unity plugin, v3 API (GoogleMobileAds.Api): no ad is shown. LoadAd
// raises OnAdLoaded in the next frame (as the plugin's callbacks come later); banners and interstitials keep
// their shown/destroyed state; an interstitial stays open until a test calls CloseForTest; a rewarded video
// gives no reward unless a test's own call chose one (MobileAdsStandIn.NextRewardForTest).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();

		private AdSize()
		{
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class AdRequest
	{
		private AdRequest()
		{
		}

		public class Builder
		{
			public Builder SetBirthday(DateTime birthday)
			{
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		/// <summary>Whether the banner is on screen (a loaded banner shows until hidden).</summary>
		public bool IsShown { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			MobileAdsStandIn.Banners.Add(this);
		}

		public void LoadAd(AdRequest request)
		{
			IsShown = true;
			LibsCallbacks.Post(() =>
			{
				if (OnAdLoaded != null)
				{
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public void Show()
		{
			IsShown = true;
		}

		public void Hide()
		{
			IsShown = false;
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private bool loaded;

		public bool IsShown { get; private set; }
		public bool IsDestroyed { get; private set; }

		public InterstitialAd(string adUnitId)
		{
			MobileAdsStandIn.Interstitials.Add(this);
		}

		public void LoadAd(AdRequest request)
		{
			LibsCallbacks.Post(() =>
			{
				if (IsDestroyed)
				{
					return;
				}
				loaded = true;
				if (OnAdLoaded != null)
				{
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>Shows a loaded ad once; OnAdOpening arrives in the next frame.</summary>
		public void Show()
		{
			if (!loaded || IsShown || IsDestroyed)
			{
				return;
			}
			loaded = false;
			IsShown = true;
			LibsCallbacks.Post(() =>
			{
				if (!IsDestroyed && OnAdOpening != null)
				{
					OnAdOpening(this, EventArgs.Empty);
				}
			});
		}

		/// <summary>Test-only: the player closes the shown ad now (raises OnAdClosed at once).</summary>
		public void CloseForTest()
		{
			if (!IsShown)
			{
				return;
			}
			IsShown = false;
			if (OnAdClosed != null)
			{
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		public void Destroy()
		{
			IsDestroyed = true;
			IsShown = false;
			loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd instance;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RewardBasedVideoAd();
				}
				return instance;
			}
		}

		internal static void ResetInstance()
		{
			instance = null;
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		private bool loaded;

		private RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			LibsCallbacks.Post(() =>
			{
				loaded = true;
				Raise(OnAdLoaded);
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>Plays a loaded video: opening, started, the reward if a test chose one, closed (next frame).</summary>
		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			Reward reward = MobileAdsStandIn.NextRewardForTest;
			MobileAdsStandIn.NextRewardForTest = null;
			LibsCallbacks.Post(() =>
			{
				Raise(OnAdOpening);
				Raise(OnAdStarted);
				if (reward != null && OnAdRewarded != null)
				{
					OnAdRewarded(this, reward);
				}
				Raise(OnAdClosed);
			});
		}

		private void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>Test-only view and switch of the mobile ads stand-in.</summary>
	public static class MobileAdsStandIn
	{
		/// <summary>Every BannerView / InterstitialAd created since the last reset, in creation order.</summary>
		public static readonly List<BannerView> Banners = new List<BannerView>();
		public static readonly List<InterstitialAd> Interstitials = new List<InterstitialAd>();

		/// <summary>The reward of the next rewarded video shown only (null: watched without reward).</summary>
		public static Reward NextRewardForTest;

		public static void ResetForTest()
		{
			Banners.Clear();
			Interstitials.Clear();
			NextRewardForTest = null;
			RewardBasedVideoAd.ResetInstance();
		}
	}
}
