// Stand-in helper for the outside libraries (Unity IAP, Google Mobile Ads): their callbacks (store answers,
// ad events) arrive in a later frame's Update, as the real plugins deliver them from their own hidden
// DontDestroyOnLoad object; EngineHost.Reset clears what is still waiting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal class LibsCallbacks : MonoBehaviour
	{
		private static LibsCallbacks runner;
		private static readonly Queue<Action> pending = new Queue<Action>();

		internal static void Post(Action callback)
		{
			pending.Enqueue(callback);
			if (runner == null)
			{
				GameObject holder = new GameObject("LibsCallbacks");
				Object.DontDestroyOnLoad(holder);
				runner = holder.AddComponent<LibsCallbacks>();
			}
		}

		internal static void Clear()
		{
			pending.Clear();
		}

		private void Update()
		{
			// Only what was waiting when the frame began; callbacks posted now run next frame.
			int count = pending.Count;
			for (int i = 0; i < count && pending.Count > 0; i++)
			{
				pending.Dequeue()();
			}
		}
	}

	public static partial class EngineHost
	{
		static partial void LibsReset()
		{
			LibsCallbacks.Clear();
			UnityEngine.Purchasing.StoreStandIn.ResetForTest();
			UnityEngine.Advertisements.AdsStandIn.ResetForTest();
			GoogleMobileAds.Api.MobileAdsStandIn.ResetForTest();
		}
	}
}
