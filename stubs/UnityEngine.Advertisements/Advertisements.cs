// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is shown. An ad is always ready; Show calls
// the result callback at once with Skipped, unless a test's own call chose another result for the next
// show (AdsStandIn.NextResultForTest).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = AdsStandIn.NextResultForTest;
			AdsStandIn.NextResultForTest = ShowResult.Skipped;
			if (showOptions != null && showOptions.resultCallback != null)
			{
				showOptions.resultCallback(result);
			}
		}
	}

	/// <summary>Test-only switch of the ads stand-in.</summary>
	public static class AdsStandIn
	{
		/// <summary>The result of the next Show only; back to Skipped after it.</summary>
		public static ShowResult NextResultForTest = ShowResult.Skipped;

		public static void ResetForTest()
		{
			NextResultForTest = ShowResult.Skipped;
		}
	}
}
