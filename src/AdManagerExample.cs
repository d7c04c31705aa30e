/*
 * Sets up the ad manager singleton and reacts to its events. Init reads ad unit ids from
 * ParameterManager, passes them with fixed flags to the base Init, then subscribes handlers and
 * creates a banner. Most rewarded video handlers only log. Dismissing a rewarded video or an
 * interstitial schedules RefreshRewardedVideo two seconds later, and ResetStateForVungle cancels
 * that pending call. Network changes remove the banner when offline and bring it back when online.
 */
using MIVEFEN.MoPubLib;
using UnityEngine;
using UnityEngine.SceneManagement;
using MIVEFEN.ProjectPluginParameters;

public class AdManagerExample : AdManagerBase<AdManagerExample> {

	private static string LogTag {
		get {
			return "[AdManager]";
		}
	}

	public override void Init () {
		int maxAdRetriesPerRequest = 2; // optional parameter
			
		string entryInterstitialAdUnitId = ParameterManager.Instance.Get("ads_mopub_fs_entry");
		string ingameInterstitialAdUnitId = ParameterManager.Instance.Get("ads_mopub_fs_ingame");
		string rewardedVideoAdUnitId = ParameterManager.Instance.Get("ads_mopub_fs_video");
        string bannerAdUnitIdPhone = ParameterManager.Instance.Get("ads_mopub_banner_phone");
        string bannerAdUnitIdTablet = ParameterManager.Instance.Get("ads_mopub_banner_tablet");

		bool useTestMode = true; // optional parameter 
		bool collapsableBannerAndInterstitial = false; // optional parameter
		bool showBannerFirst = true; // optional parameter
		bool landscapeMode = false; // optional parameter
		
		base.Init(maxAdRetriesPerRequest, entryInterstitialAdUnitId, ingameInterstitialAdUnitId, rewardedVideoAdUnitId, bannerAdUnitIdPhone, bannerAdUnitIdTablet, useTestMode, collapsableBannerAndInterstitial, showBannerFirst, landscapeMode);

		ListenToRewardedVideoEvents();
		CreateStandardBanner();
	}
	
	private void ListenToRewardedVideoEvents() {
		RewardedVideoReceivedEvent += RewardedVideoReceived;
		RewardedVideoReceiveFailedEvent += RewardedVideoReceiveFailed;
		RewardedVideoDismissedEvent += RewardedVideoDismissed;
		RewardedVideoShownEvent += RewardedVideoShown;
		RewardedVideoFailedToPlayEvent += RewardedVideoFailedToPlay;
		NetworkStateChangedEvent += NetworkStateChanged;
		InterstitialDismissedEvent += InterstitialDismissed;
	}

	private void RewardedVideoReceived() {
		Debug.Log (LogTag + "VideoAdReceived");
	}

	private void RewardedVideoReceiveFailed() {
		Debug.Log (LogTag + "VideoAdReceiveFailed");
	}

	private void RewardedVideoDismissed() {
		Debug.Log (LogTag + "VideoInterstitialAdClosed");
		// Invoke and CancelInvoke find the method by its name as a string, so renaming
		// RefreshRewardedVideo would break this call, the one in InterstitialDismissed and the
		// cancel without a compile error.
		Invoke ("RefreshRewardedVideo", 2.0f);
	}

	private void RewardedVideoShown() {
		Debug.Log (LogTag + "VideoAdFinishedEvent");
	}

	private void RewardedVideoFailedToPlay() {
		Debug.Log (LogTag + "VideoInterstitialShowFailed");
	}
	
	private void NetworkStateChanged(bool connectionAvailable) {
		Debug.Log(LogTag + "NetworkStateChanged, state: " + connectionAvailable);
		if (!connectionAvailable) {
			DestroyBanner();		
		} else {
            // The banner is only recreated when the active scene is not named exactly
            // "GameSceneExample". The comparison is case-sensitive.
            if(!SceneManager.GetActiveScene().name.Equals("GameSceneExample"))
			        CreateStandardBanner();
		}
	}

	private void RefreshRewardedVideo() {
		
	}

	private void InterstitialDismissed() {
		Invoke("RefreshRewardedVideo", 2.0f);
	}

	private void ResetStateForVungle() {
		CancelInvoke("RefreshRewardedVideo");
	}
}
