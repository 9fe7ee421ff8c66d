/*
 * Sets up several ad networks and sends each ad request to the first network that has an ad ready,
 * in a fixed fallback order. showInterstitial and watchVideoAd pick the network, and the networks'
 * callbacks report back by clearing isPlayingVideo and, on a completed view, setting isRewardOk.
 * watchVideoAndGiveACoin ties these together: it starts a video, polls the flags each frame until
 * playback ends, then grants coins through mainBoard. NativeX reward payouts gather in
 * totalReward, which goes to rewardFromOfferwall only while isOpen_offerWall is set. The show
 * calls depend on Start having initialized the SDKs and subscribed the handlers.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using ChartboostSDK;
using NativeX.UnityPlugin;
using UnityEngine.Advertisements;

/// <summary>
/// Pairs an AdColony zone id with its zone type; the constructor only stores both values.
/// </summary>
public class ADCVideoZone
{
	public ADCVideoZoneType zoneType;
	public string zoneId = string.Empty;
	
	public ADCVideoZone (string newZoneId, ADCVideoZoneType newVideoZoneType)
	{
		zoneId = newZoneId;
		zoneType = newVideoZoneType;
	}
};

// =================================================================
public class AdManager : MonoBehaviour
{
	public string whichAdNetwork = string.Empty;
	
	public MainBoard mainBoard;
	
	/// <summary>
	/// AdColony zone for rewarded video; Configure registers it and watchVideoAd queries and shows
	/// it, so both must use the same id.
	/// </summary>
	private string	adColonyZoneID = "YOUR_ADCOLONY_ZONE_ID";
	
	/// <summary>
	/// Set true by watchVideoAd once a network takes the request, and set false by the networks'
	/// end, skip and failure callbacks; watchVideoAndGiveACoin polls it to learn when playback is
	/// over.
	/// </summary>
	private bool 	isPlayingVideo;
	/// <summary>
	/// Cleared at the start of each video and set only by a completion or reward callback, so it
	/// tells whether the latest video earned its reward.
	/// </summary>
	private bool 	isRewardOk;
	
	private bool	isOpen_offerWall = false;
	private bool	isRewarded_offerWall = false;	
	/// <summary>
	/// Sum of NativeX reward amounts; delegateAdShow resets it before summing, e_balanceTransfered
	/// adds onto the current value, and a Chartboost more-apps click overwrites it.
	/// </summary>
	public double	totalReward = 0f;
	
	
	string AdmobBannerID = "YOUR_ADMOB_BANNER_ID";
    private string AdmobInterstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
     
	private InterstitialAd interstitial;
	private BannerView bannerView;
	/// <summary>
	/// Set when the AdMob interstitial is shown and reset on each scene load, so AdMob shows at
	/// most one interstitial per scene; the NativeX and Chartboost branches leave it unchanged.
	/// </summary>
	private bool isShownInterstitial = false;
	
	private string prevSceneName;
	
	/// <summary>
	/// When false, no banner or interstitial is requested on scene load and showInterstitial
	/// returns at once.
	/// </summary>
	private bool isShowAds = true;
	
	// -------------------------------------------------------------
	void Awake ()
	{
		prevSceneName = Application.loadedLevelName;
	}
	
	// -------------------------------------------------------------
	void Start () {
		NativeXiOS nativeXiOS = new NativeXiOS (0, "Dice King", string.Empty);
		NativeXAndroid nativeXAndroid = new NativeXAndroid (0, string.Empty);
		NativeX.UnityPlugin.NativeXPlugin.EnableDebugLog = false;
		// The plugin is initialized before the placements are fetched; MAINMENU is later shown by
		// showInterstitial and LEVELFAILED by watchVideoAd.
		NativeX.UnityPlugin.NativeXPlugin.Initialize (nativeXAndroid, nativeXiOS);
		// FETCH ADS
		NativeX.UnityPlugin.NativeXPlugin.FetchAdsAutomatically (NativeX.UnityPlugin.NativeXAdPlacement.GAMELAUNCH, true, null);					
		NativeX.UnityPlugin.NativeXPlugin.FetchAdsAutomatically (NativeX.UnityPlugin.NativeXAdPlacement.MAINMENU, true, null);
		NativeX.UnityPlugin.NativeXPlugin.FetchAdsAutomatically (NativeX.UnityPlugin.NativeXAdPlacement.LEVELFAILED, true, null);
		NativeX.UnityPlugin.NativeXPlugin.FetchAdsAutomatically (NativeX.UnityPlugin.NativeXAdPlacement.STOREOPEN, true, null);
		NativeX.UnityPlugin.NativeXPlugin.FetchAdsAutomatically (NativeX.UnityPlugin.NativeXAdPlacement.PLAYERGENERATED, true, null);
		
		
		// Every rewarded-video end event clears isPlayingVideo; only the completion event also
		// sets isRewardOk.
		Chartboost.didDismissRewardedVideo += OnChartboostDismissedVideo;
		Chartboost.didCloseRewardedVideo += OnChartboostClosedVideo;
		Chartboost.didCompleteRewardedVideo += OnChartboostCompletedVideo;
		Chartboost.didFailToLoadRewardedVideo += OnChartboostFailedVideo;
		Chartboost.didCacheRewardedVideo += OnChartboostCachedVideo;
		
		// for rewarded offerwall
		Chartboost.didFailToLoadMoreApps += OnChartboostFailedMoreApps;
		Chartboost.didCloseMoreApps += OnChartboostClosedMoreApps;
		Chartboost.didDismissMoreApps += OnChartboostDismissedMoreApps;
		Chartboost.didClickMoreApps += OnChartboostClickMoreApps;
		
		// These are assigned with = rather than +=, so each replaces any handler set before.
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;
		AdColony.Configure ("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", new string[] {this.adColonyZoneID, "YOUR_ADCOLONY_ZONE_ID_2", string.Empty});
		
		Vungle.init ("YOUR_VUNGLE_APP_ID", "YOUR_VUNGLE_APP_ID");
		Vungle.onAdStartedEvent += OnVungleAdStarted;
		Vungle.onAdEndedEvent += OnVungleAdEnded;
		Vungle.onAdViewedEvent += onVungleAdViewed;
		
		// Unity Ads is initialized only where it is supported; watchVideoAd checks IsReady before
		// it uses it.
		if (Advertisement.isSupported)
		{
			UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}
	}
	
	// -------------------------------------------------------------
	void OnLevelWasLoaded (int level) 
	{
		// Reset on each scene load so the AdMob interstitial may be shown once more in the new
		// scene.
		isShownInterstitial = false;
		
		// Banner and interstitial are requested only on the home scene.
		if (Application.loadedLevelName.Equals ("scene_home") && isShowAds) 
		{
			RequestInterstitial ();
			RequestBanner ();
		}
		
		// Chartboost video and interstitial are cached on each scene load unless already cached,
		// so they are more likely ready when a show call checks for them.
		if (!Chartboost.hasRewardedVideo (CBLocation.Default))
		{
			Chartboost.cacheRewardedVideo (CBLocation.Default);
		}
		
		if (!Chartboost.hasInterstitial (CBLocation.Default))
		{
			Chartboost.cacheInterstitial (CBLocation.Default);
		}

		if (Application.loadedLevelName.Equals ("scene_map")) 
		{
			// The more-apps page is cached only on the map scene.
			Chartboost.cacheMoreApps (CBLocation.Default);
		}
		
		if (prevSceneName != Application.loadedLevelName) {
			prevSceneName = Application.loadedLevelName;
		}
	}	
	
	// Update is called once per frame
	// ============================= UPDATES =======================
	void LateUpdate () {
	}
	
	// ========================== EVENT FUNCTIONS ==================
	// Request Banner AD
	private void RequestBanner()
	{    	
        string adUnitId = AdmobBannerID;
		
		// The old banner is destroyed before a new one is made, so repeated visits to the home
		// scene leave one banner at the bottom.
		if (bannerView != null)
		{
			bannerView.Destroy ();
		}
		bannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.Bottom);
		
		AdRequest request = new AdRequest.Builder ().Build ();

		bannerView.LoadAd (request);
	}
	
	// Request Interstitial AD
	private void RequestInterstitial()
	{		
		string adUnitId = AdmobInterstitialID;
		
		// Each call replaces the field with a new InterstitialAd; showInterstitial checks IsLoaded
		// because loading finishes later.
		interstitial = new InterstitialAd (adUnitId);
		
		AdRequest request = new AdRequest.Builder ().Build ();
		
		interstitial.LoadAd (request);
	}
	
	// -----------------------------------
	public void showInterstitial () {
		if (!isShowAds)
		{
			return;
		}
		
		if (isShownInterstitial)
			return;
		
		if (NativeXPlugin.ShowAd (NativeX.UnityPlugin.NativeXAdPlacement.MAINMENU, true, null))
		{
			// native X show OK - Do nothing
		}
		else if (Chartboost.hasInterstitial (CBLocation.Default))
		{
			Chartboost.showInterstitial (CBLocation.Default);
		}
		else if (interstitial != null && interstitial.IsLoaded())
		{
			interstitial.Show();
			isShownInterstitial = true;
			return;
		}
		else
		{
			RequestInterstitial ();
		}
	}
	
	// ---------------------------------
	void rewardFromOfferwall (double p_rewardAmount)
	{
		if (p_rewardAmount <= 0) 
			return;
		
		isRewarded_offerWall = true;
		
		int l_rewardCoin = int.Parse (System.Math.Round (p_rewardAmount).ToString ());
		mainBoard.addCoin (l_rewardCoin);
		
		string l_title = mainBoard.GetComponent<TextDictionary> ().translateNow ("textRewardedFromOfferwall", "Congrat");
		mainBoard.mainPopups.popupItemUp.GetComponent<PopupItemUp> ().showCongrat (l_title, "extraCoinUp", l_rewardCoin.ToString());
		
		mainBoard.startPlaySfx (mainBoard.audioSfxCoinUp, false);
		
		mainBoard.savePlayerData ();
		
		// submit achievemnt
		mainBoard.gpgManager.sendEvent2GPG ("BuyCoin_ByAd");
	}
	
	// ---------------------------------
	public IEnumerator openOfferWall ()
	{
		// Starts the rewarded-video flow for 50 coins and ends at once; the video flow runs as its
		// own coroutine on this AdManager.
		StartCoroutine (watchVideoAndGiveACoin (50));
		yield break;
	}
	
	/// <summary>
	/// Returns at once if a video is already playing, and also if watchVideoAd found no network,
	/// since isPlayingVideo then stays false. Otherwise it waits one frame at a time until a
	/// callback clears the flag, and pays p_rewardCoint only if isRewardOk was set.
	/// </summary>
	public IEnumerator watchVideoAndGiveACoin (int p_rewardCoint)
	{
		if (isWatchingVideo ())
			yield break;
		
		watchVideoAd ();
		
		if (!isWatchingVideo ())
		{
			// failed to invoke video
			yield break;
		}
		
		while (isWatchingVideo ())
		{
			yield return (null);		
		}
		
		if (!isRewarded ())
		{
			// watched not completed
			mainBoard.mainPopups.showWarning (string.Empty, "textNoReward");
			yield break;
		}
		
		mainBoard.addCoin (p_rewardCoint);
		
		string l_title = mainBoard.GetComponent<TextDictionary> ().translateNow ("textItemUpExtraCoin", "Congrat");
		mainBoard.mainPopups.popupItemUp.GetComponent<PopupItemUp> ().showCongrat (l_title, "extraCoinUp", p_rewardCoint.ToString());
		
		mainBoard.startPlaySfx (mainBoard.audioSfxCoinUp, false);
		
		// Saved after addCoin so the new total is stored.
		mainBoard.savePlayerData ();
		
		// submit achievemnt
		mainBoard.gpgManager.sendEvent2GPG ("BuyCoin_ByAd");
	}
	
	// -----------------------------------
	public void watchVideoAd ()
	{
		if (NativeXPlugin.ShowAd (NativeX.UnityPlugin.NativeXAdPlacement.LEVELFAILED, true, delegateAdShow))
		{
			// native X show OK
		}	
		else if (Chartboost.hasRewardedVideo (CBLocation.Default))
		{
			// chartboost show!
			Chartboost.showRewardedVideo (CBLocation.Default);
		}
		else if (AdColony.IsV4VCAvailable (this.adColonyZoneID))
		{
			AdColony.ShowV4VC (false, this.adColonyZoneID);
		}
		else if (Advertisement.IsReady("rewardedVideoZone")) 
		{
			// Unity Show AD!
			Advertisement.Show("rewardedVideoZone", new ShowOptions {
				resultCallback = result => {
					// Only a Finished result earns the reward; any other result just ends
					// playback.
					if (result.ToString ().Contains ("Finished"))
					{
						isPlayingVideo = false;
						isRewardOk = true;
					}
					else
					{
						isPlayingVideo = false;
					}
					
					Debug.Log (result.ToString ());
				}
			});
		}
		else if (Vungle.isAdvertAvailable ())
		{
			Vungle.playAd (false, string.Empty, 6);
		}
		else
		{
			// Returning here skips the flag update below, so isWatchingVideo stays false and the
			// caller treats this as a failed start.
			mainBoard.mainPopups.showWarning (string.Empty, "textNoInternetToWatchVideo");
			return;
		}

		// Set after the show call returns, marking a video as playing and not yet rewarded.
		isPlayingVideo = true;
		isRewardOk = false;
	}
	
	// --------------------------------
	public bool isWatchingVideo ()
	{
		return isPlayingVideo;
	}
	
	// --------------------------------
	public bool isRewarded ()
	{
		return isRewardOk;
	}

	// ------------------------------
	private void OnVungleAdStarted ()
	{
		
		isPlayingVideo = true;
	}

	
	// -------------------------------
	private void OnVungleAdEnded ()
	{
		
		// The Vungle end event counts as a full view; onVungleAdViewed only ends playback.
		isPlayingVideo = false;
		isRewardOk = true;
	}
	
	// ------------------------------
	private void onVungleAdViewed (double p_time1, double p_time2)
	{
		isPlayingVideo = false;
	}
	
	// -------------------------------
	private void OnVideoFinished(bool ad_was_shown) 
	{
		Debug.Log("On Video Finished");
		isPlayingVideo = false;
	}

	private void OnV4VCResult(bool success, string name, int amount)
	{
		if (success)
		{
			isRewardOk = true;
			isPlayingVideo = false;
			Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
		}
		else
		{
			isPlayingVideo = false;
			Debug.LogWarning("V4VC FAILED!");
		}
	}
	
	// ------------------------------
	private void	OnChartboostDismissedVideo (CBLocation obj)  
	{
		isPlayingVideo = false;
	}
	
	private void	OnChartboostClosedVideo (CBLocation obj) 
	{
		isPlayingVideo = false;
	}
	
	private  void OnChartboostFailedVideo (CBLocation obj, CBImpressionError err)
	{
		isPlayingVideo = false;
	}
	
	/// <summary>
	/// Only completion grants the reward; dismiss, close and failure only end playback.
	/// </summary>
	private void OnChartboostCompletedVideo (CBLocation obj, int p_count)
	{
		isPlayingVideo = false;
		isRewardOk = true;
	}
	
	private void OnChartboostCachedVideo (CBLocation obj) 
	{
	}
	
	/// <summary>
	/// Each more-apps close, dismiss or failure clears isOpen_offerWall, so later NativeX rewards
	/// no longer go to rewardFromOfferwall.
	/// </summary>
	private void OnChartboostFailedMoreApps (CBLocation p_location, CBImpressionError p_error)
	{
		isOpen_offerWall = false;
	}
	
	private void OnChartboostClosedMoreApps (CBLocation p_location)
	{
		isOpen_offerWall = false;
	}
	
	private void OnChartboostDismissedMoreApps (CBLocation p_location)
	{
		isOpen_offerWall = false;
	}
	
	// -----------------------
	private void OnChartboostClickMoreApps (CBLocation p_location)
	{
		// A click marks the offer wall as closed and rewarded and overwrites totalReward; no coins
		// are granted here.
		isOpen_offerWall = false;		
		isRewarded_offerWall = true;	
		totalReward = 10;	// chartboost is 10 point fixed!
	}
	
	// no returns
	private void delegateAdShow (string placementName, NativeXAdInfo.AdInfoState state) 
	{
		totalReward = 0;
		
		if (state == NativeXAdInfo.AdInfoState.RewardClaimed) 
		{
			if (NativeXPlugin.IsRewardAvailable ())
			{
				NativeXReward[] rewards = NativeXPlugin.GetRewards();
				foreach (NativeXReward reward in rewards) 
				{
					totalReward = totalReward + reward.Amount;
				}	
				
				Debug.Log ("total rewards: " + totalReward);
				
				if (isPlayingVideo)
				{
					isRewardOk = true;
				}
				
				if (isOpen_offerWall)
				{
					rewardFromOfferwall (totalReward);
				}
			}
			
			isPlayingVideo = false;
			isOpen_offerWall = false;
		}

		if (state == NativeXAdInfo.AdInfoState.CouldNotDisplay ||
			state == NativeXAdInfo.AdInfoState.Expired ||  
			state == NativeXAdInfo.AdInfoState.RewardFailure ||
			state == NativeXAdInfo.AdInfoState.Skipped)
		{
			isPlayingVideo = false;
			isOpen_offerWall = false;
		}
	}
	
	// ----------------------------
	void OnEnable ()
	{
		// Subscribed while enabled and removed in OnDisable, so balance transfers are handled only
		// while this component is active.
		NativeXHandler.e_balanceTransfered += e_balanceTransfered;
	}
	
	// -----------------------------
	void OnDisable ()
	{
		NativeXHandler.e_balanceTransfered -= e_balanceTransfered;
	}
	
	// -----------------------------
	void e_balanceTransfered (NativeXCurrencyData balance)
	{
		if (NativeXPlugin.IsRewardAvailable ())
		{
			NativeXReward[] rewards = NativeXPlugin.GetRewards();
			foreach (NativeXReward reward in rewards) 
			{
				totalReward = totalReward + reward.Amount;
			}	
			
			Debug.Log ("total rewards: " + totalReward);
			
			if (isPlayingVideo)
			{
				isRewardOk = true;
			}
			
			if (isOpen_offerWall)
			{
				rewardFromOfferwall (totalReward);
			}
		}
		
		isPlayingVideo = false;
		isOpen_offerWall = false;
	}
}
