// Stand-ins for the ad SDKs that AdManager calls: Google Mobile Ads, Chartboost, NativeX, AdColony and Vungle.
// Plain: no ad network is reachable here, so none of them ever has an ad; requests and caches are only logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdSize { Banner }

	public enum AdPosition { Bottom }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		readonly string m_adUnitId;
		public InterstitialAd(string p_adUnitId) { m_adUnitId = p_adUnitId; }
		public void LoadAd(AdRequest p_request) => Debug.Log("GoogleMobileAds: interstitial requested, none loaded (" + m_adUnitId + ")");
		/// <summary>
		/// Always false in this stub, unlike Google Mobile Ads, where IsLoaded turns true once
		/// LoadAd has fetched an ad.
		/// </summary>
		public bool IsLoaded() => false;
		public void Show() { }
	}

	public class BannerView
	{
		readonly string m_adUnitId;
		public BannerView(string p_adUnitId, AdSize p_size, AdPosition p_position) { m_adUnitId = p_adUnitId; }
		public void LoadAd(AdRequest p_request) => Debug.Log("GoogleMobileAds: banner requested, none loaded (" + m_adUnitId + ")");
		public void Destroy() => Debug.Log("GoogleMobileAds: banner destroyed (" + m_adUnitId + ")");
	}
}

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public enum CBImpressionError { NoAdFound }

	public static class Chartboost
	{
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;
		public static event Action<CBLocation> didDismissMoreApps;
		public static event Action<CBLocation> didClickMoreApps;

		public static bool hasRewardedVideo(CBLocation p_location) => false;
		public static bool hasInterstitial(CBLocation p_location) => false;
		/// <summary>
		/// Fails at once with NoAdFound, inside this call, unlike Chartboost, which caches over the
		/// network and reports later through these events.
		/// </summary>
		public static void cacheRewardedVideo(CBLocation p_location) => didFailToLoadRewardedVideo?.Invoke(p_location, CBImpressionError.NoAdFound);
		public static void cacheInterstitial(CBLocation p_location) { }
		public static void cacheMoreApps(CBLocation p_location) => didFailToLoadMoreApps?.Invoke(p_location, CBImpressionError.NoAdFound);
		public static void showInterstitial(CBLocation p_location) { }
		public static void showRewardedVideo(CBLocation p_location) { }
	}
}

namespace NativeX.UnityPlugin
{
	public enum NativeXAdPlacement { GAMELAUNCH, MAINMENU, LEVELFAILED, STOREOPEN, PLAYERGENERATED }

	public class NativeXAdInfo
	{
		public enum AdInfoState { RewardClaimed, CouldNotDisplay, Expired, RewardFailure, Skipped }
	}

	public class NativeXiOS
	{
		public NativeXiOS(int p_appId, string p_appName, string p_publisherUserId) { }
	}

	public class NativeXAndroid
	{
		public NativeXAndroid(int p_appId, string p_publisherUserId) { }
	}

	public class NativeXReward
	{
		public double Amount;
	}

	public class NativeXCurrencyData { }

	public static class NativeXHandler
	{
		public static event Action<NativeXCurrencyData> e_balanceTransfered;
	}

	public static class NativeXPlugin
	{
		public static bool EnableDebugLog;
		public static void Initialize(NativeXAndroid p_android, NativeXiOS p_ios) { }
		public static void FetchAdsAutomatically(NativeXAdPlacement p_placement, bool p_enabled, Action<string, NativeXAdInfo.AdInfoState> p_callback) { }

		// no ad can be displayed here
		public static bool ShowAd(NativeXAdPlacement p_placement, bool p_fetchAfter, Action<string, NativeXAdInfo.AdInfoState> p_callback) => false;
		public static bool IsRewardAvailable() => false;
		public static NativeXReward[] GetRewards() => new NativeXReward[0];
	}
}

public enum ADCVideoZoneType { Interstitial, V4VC }

public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;
	public static void Configure(string p_version, string p_appId, string[] p_zoneIds) { }
	public static bool IsV4VCAvailable(string p_zoneId) => false;
	public static void ShowV4VC(bool p_popup, string p_zoneId) { }
}

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;
	public static void init(string p_androidAppId, string p_iosAppId) { }
	public static bool isAdvertAvailable() => false;
	public static void playAd(bool p_incentivized, string p_user, int p_orientation) { }
}
