// Stand-in for Unity Ads (UnityEngine.Advertisements): after Initialize an ad is ready, and Show plays a stand-in
// video that ends one second later, on a later frame, with ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool s_initialized;

		public static bool isSupported => true;
		public static void Initialize(string p_gameId, bool p_testMode) => s_initialized = true;
		public static bool IsReady(string p_zoneId) => s_initialized;

		public static void Show(string p_zoneId, ShowOptions p_options)
		{
			Debug.Log("Unity Ads: playing a video (" + p_zoneId + ")");
			EngineDriver.s_timers.Add((Time.time + 1f, () => p_options?.resultCallback?.Invoke(ShowResult.Finished)));
		}
	}
}
