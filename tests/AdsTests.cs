using System.Reflection;
using GoogleMobileAds.Api;
using TelleVia.PromptUser;
using TelleVia.Rules.Commercial;
using TelleVia.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The ads (GameMessaging to the AdMob banner and interstitial over the ad stand-in) and
/// the commercial offer of a level (rewarded video).</summary>
public class AdsTests : GameTestBase
{
	public AdsTests()
	{
		typeof(AdInterstitialCondition).GetField("countInterstitial", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
	}

	/// <summary>The ads object of the first scene (kept between scenes): the initializer with one
	/// banner and one interstitial.</summary>
	static void BuildAds()
	{
		EngineHost.Build(() =>
		{
			GoogleAdMobInitializer ads = new GameObject("AdMob").AddComponent<GoogleAdMobInitializer>();
			GameObject banner = new GameObject("Banner");
			banner.transform.parent = ads.transform;
			ads.Banners.Add(banner.AddComponent<GoogleBannerAd>());
			GameObject interstitial = new GameObject("Interstitial");
			interstitial.transform.parent = ads.transform;
			ads.Interstitials.Add(interstitial.AddComponent<GoogleInterstitialAd>());
		});
	}

	/// <summary>In a level: the banner shows on pause and hides on resume and on try again; every
	/// second level start (AdInterstitialCondition, skip 1) sends the interstitial's message; a closed
	/// interstitial, which can be shown only once, is destroyed and a new one loads.</summary>
	[Fact]
	public void TheBannerFollowsThePauseAndTheInterstitialEverySecondLevelStart()
	{
		BuildAds();
		EngineHost.Frames(2);
		BannerView banner = Assert.Single(MobileAdsStandIn.Banners);
		InterstitialAd interstitial = Assert.Single(MobileAdsStandIn.Interstitials);
		Assert.False(banner.IsShown);
		Assert.True(interstitial.IsLoaded());

		LevelScene.Load(extra: () =>
		{
			BannerOnPause onPause = new GameObject("BannerOnPause").AddComponent<BannerOnPause>();
			onPause.maxTimesInvisible = 0;
			SendMsgOnCondition send = new GameObject("Interstitial").AddComponent<SendMsgOnCondition>();
			AdInterstitialCondition condition = send.gameObject.AddComponent<AdInterstitialCondition>();
			condition.skipTimes = 1;
			send.condition = condition;
			send.onStart = true;
			send.sendMessage = "ads_show_interstitial";
		});
		Assert.False(interstitial.IsShown);
		Assert.True(LevelScene.RunIntro());

		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_Pause);
		Assert.True(banner.IsShown);
		LevelScene.Click(LevelScene.Paused.buttonSizeApparent_Resume);
		Assert.False(banner.IsShown);

		LevelScene.Click(LevelScene.Menu.buttonSizeApparent_Pause);
		Assert.True(banner.IsShown);
		LevelScene.Click(LevelScene.Paused.buttonSizeApparent_TryAgain);
		Assert.False(banner.IsShown);
		EngineHost.Frames(3);
		Assert.Equal(LevelScene.Name, Application.loadedLevelName);
		Assert.True(interstitial.IsShown);

		interstitial.CloseForTest();
		EngineHost.Frame();
		Assert.True(interstitial.IsDestroyed);
		InterstitialAd next = MobileAdsStandIn.Interstitials[1];
		Assert.True(next.IsLoaded());
		GameMessaging.Send("ads_show_interstitial");
		Assert.True(next.IsShown);
	}

	/// <summary>An ad asked for before it is loaded is not shown, then or later; a banner asked for
	/// before the initializer loaded it shows once asked again.</summary>
	[Fact]
	public void AnAdAskedForBeforeItIsLoadedIsNotShown()
	{
		BuildAds();
		GameMessaging.Send("ads_show_smallbanner");
		EngineHost.Frame();
		InterstitialAd interstitial = Assert.Single(MobileAdsStandIn.Interstitials);
		BannerView banner = Assert.Single(MobileAdsStandIn.Banners);
		Assert.False(banner.IsShown);
		GameMessaging.Send("ads_show_interstitial");
		EngineHost.Frames(2);
		Assert.True(interstitial.IsLoaded());
		Assert.False(interstitial.IsShown);

		GameMessaging.Send("ads_show_smallbanner");
		GameMessaging.Send("ads_show_interstitial");
		Assert.True(banner.IsShown && interstitial.IsShown);
	}

	/// <summary>Pauses 1 and 2 show no banner, pause 3 does, if its optional condition (the player
	/// holds an item) holds.</summary>
	[Theory]
	[InlineData(false, "hide hide show hide hide hide show hide ")]
	[InlineData(true, "hide hide hide hide hide hide ")]
	public void TheBannerShowsOnEveryThirdPauseWhenItsConditionHolds(bool conditionMissing, string expected)
	{
		string sent = "";
		GameMessaging.OnMessageHandler record = message => sent += message.Replace("ads_", "").Replace("_smallbanner", "") + " ";
		GameMessaging.OnMessage += record;
		EngineHost.Build(() =>
		{
			BannerOnPause onPause = new GameObject("BannerOnPause").AddComponent<BannerOnPause>();
			if (conditionMissing)
			{
				ConditionHasItem hasItem = onPause.gameObject.AddComponent<ConditionHasItem>();
				hasItem.itemID = "fullversion";
				onPause.optionalCondition = hasItem;
			}
		});
		EngineHost.Frame();
		for (int i = 0; i < 6; i++)
		{
			GameEvents.instance.Trigger_OnPause();
			GameEvents.instance.Trigger_OnResume();
		}
		GameMessaging.OnMessage -= record;
		Assert.Equal(expected, sent);
	}

	/// <summary>A level's commercial offer (asked for as the level button does): a video watched to the
	/// end gives the level's item and tells the listeners; a skipped one gives nothing; the
	/// offer closes either way.</summary>
	[Theory]
	[InlineData(ShowResult.Finished, 1)]
	[InlineData(ShowResult.Skipped, 0)]
	public void WatchingTheOfferedVideoToTheEndGivesTheLevel(ShowResult result, int given)
	{
		MsgBoxCommercialLevelAccess offer = null;
		EngineHost.Build(() =>
		{
			TouchScene.Camera();
			TouchScene.Monitor(TouchableGroup.MessageBox);
			offer = new GameObject("Offer").AddComponent<MsgBoxCommercialLevelAccess>();
			offer.hideOnAwake = true;
			TouchScene.Button<ButtonWatchVideo>(-2f, 0f, TouchableGroup.MessageBox, offer.transform).rootMsgBox = offer;
			TouchScene.Button<ButtonCancelCommercial>(2f, 0f, TouchableGroup.MessageBox, offer.transform).rootMsgBox = offer;
		});
		EngineHost.Frames(2);
		string rewarded = "";
		CommercialDepartment.UserRewardedHandler record = (item, qty) => rewarded += item + " " + qty;
		CommercialDepartment.OnUserRewarded += record;
		CommercialDepartment.Trigger_OnShowOptionsToAccessLevel(GameRules.Names.GetLevelKey("Level-1-1-5"), "Level-1-1-5");
		Assert.True(offer.gameObject.activeSelf);

		if (result != ShowResult.Skipped)
			AdsStandIn.NextResultForTest = result;
		EngineHost.SetTouches(TouchScene.At(-2f, 0f, TouchPhase.Began));
		EngineHost.Frame();
		EngineHost.SetTouches();
		EngineHost.Frame();
		CommercialDepartment.OnUserRewarded -= record;

		Assert.False(offer.gameObject.activeSelf);
		Assert.Equal(given, LocalItems.GetItemBalance("Level-1-1-5"));
		Assert.Equal(given == 1 ? "Level-1-1-5 1" : "", rewarded);
	}

	/// <summary>The AdMob sample (built for Android): requests a shown banner, an interstitial and a
	/// rewarded video at start; showing the loaded interstitial requests the next one.</summary>
	[Fact]
	public void TheAdMobSampleRequestsItsAdsAndShowsTheInterstitial()
	{
		AdMob_Test sample = null;
		EngineHost.Build(() => sample = new GameObject("AdMobTest").AddComponent<AdMob_Test>());
		EngineHost.Frames(2);
		Assert.True(Assert.Single(MobileAdsStandIn.Banners).IsShown);
		Assert.True(Assert.Single(MobileAdsStandIn.Interstitials).IsLoaded());
		Assert.True(RewardBasedVideoAd.Instance.IsLoaded());

		sample.ShowInterstitial();
		Assert.True(MobileAdsStandIn.Interstitials[0].IsShown);
		Assert.Equal(2, MobileAdsStandIn.Interstitials.Count);
	}
}
