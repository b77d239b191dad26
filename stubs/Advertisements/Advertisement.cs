// Stands in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready or shown. Show answers
// ShowResult.Failed through the result callback on the next frame, as the ads service calls back
// after Show has returned.
using System;
using System.Collections.Generic;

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
		private static readonly List<Action<ShowResult>> pendingResults = new List<Action<ShowResult>>();

		public static bool IsReady()
		{
			return false;
		}

		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show()
		{
			Debug.LogWarning("Unity Ads: no ad is ready");
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.LogWarning("Unity Ads: placement " + placementId + " is not ready");
			if (showOptions != null && showOptions.resultCallback != null)
			{
				UnityHost.FrameUpdate -= AnswerPendingResults;
				UnityHost.FrameUpdate += AnswerPendingResults;
				UnityHost.ResetHook -= pendingResults.Clear;
				UnityHost.ResetHook += pendingResults.Clear;
				pendingResults.Add(showOptions.resultCallback);
			}
		}

		private static void AnswerPendingResults()
		{
			Action<ShowResult>[] results = pendingResults.ToArray();
			pendingResults.Clear();
			foreach (Action<ShowResult> result in results)
			{
				result(ShowResult.Failed);
			}
		}
	}
}
