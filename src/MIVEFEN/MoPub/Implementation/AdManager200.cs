using MIVEFEN.MoPubLib;
using MIVEFEN.ProjectPluginParameters;
using UnityEngine;

namespace MIVEFEN.MoPub.Implementation {
	public class AdManager200 : AdManagerBase<AdManager200> {

		#region privates
		
		/*		INITALIZATION	*/

		private bool inited = false;

		private static string LogTag {
			get {
				return "[AdManager 2.0.0]";
			}
		}
		
		#endregion

		/// <summary>
		/// True for Wi-Fi or mobile data; it reports reachability only, not that a server answers.
		/// </summary>
		public static bool InternetConnected {
			get {
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}
		
		#region AdManagerBase_implementaiton

		/*		INIT	*/
        
		public override void Init () {

			// Guards against repeat calls, so event handlers are added only once.
			if(inited == false) {
				// Set init parameters

				// Each ad unit id has its corresponding ad type,
				// but accidentaly you can use the same id for different
				// ad types while configuring on ad server
				// we have noticed that video has a priority over interstitial
				// when using the same ad unit id

				int maxAdRetriesPerRequest = 2; // optional parameter

				string entryInterstitialAdUnitId = ParameterManager.Instance.Get("ads_mopub_fs_entry");
                UnityEngine.Debug.Log("entryInterstitialAdUnitId " + entryInterstitialAdUnitId);
                string ingameInterstitialAdUnitId = ParameterManager.Instance.Get("ads_mopub_fs_ingame");
                UnityEngine.Debug.Log("ingameInterstitialAdUnitId " + ingameInterstitialAdUnitId);
				string rewardedVideoAdUnitId = ParameterManager.Instance.Get("ads_mopub_fs_video");
                UnityEngine.Debug.Log("rewardedVideoAdUnitId " + rewardedVideoAdUnitId);

                // Empty IDs here mean no banner units are set for this manager.
                string bannerAdUnitIdPhone = string.Empty; // media rect
                string bannerAdUnitIdTablet = string.Empty; // leaderboard

				bool useTestMode = true; // optional parameter
				bool collapsableBannerAndInterstitial = false; // optional parameter
				bool showBannerFirst = false; // optional parameter
				bool landscapeMode = false; // optional parameter
				
				// don't change input parameters, just call method using them
				base.Init(maxAdRetriesPerRequest,
					entryInterstitialAdUnitId,
					ingameInterstitialAdUnitId,
					rewardedVideoAdUnitId,
                    bannerAdUnitIdPhone,
                    bannerAdUnitIdTablet,
					useTestMode,
					collapsableBannerAndInterstitial,
					showBannerFirst,
					landscapeMode);
				
				// listen to the get of rewarded video ad result event
				ListenToRewardedVideoEvents();

				// change the game count from zero to any iteger you want to
				gameCount = 1;

				// Set last, so the guard only trips after a full setup.
				inited = true;
			}
		}
		
		/*		EVENT HANDLING	*/

		// Implement this method to listen to rewarded video ad events
		private void ListenToRewardedVideoEvents() {
			// Ads lifecycle events
			InterstitialReceivedEvent += InterstitialReceived;
			InterstitialReceiveFailedEvent += InterstitialReceivedFailed;
		}
		
		private void InterstitialReceived() {
			Debug.Log(LogTag + "Interstitial Received");
		}
			
		private void InterstitialReceivedFailed() {
			Debug.Log(LogTag + "Interstitial Received Failed");
		}
		
		#endregion
		
		#region AdManagerBase_overrides_implementation

		/// <summary>
		/// Returns false whenever ads are disabled, without trying to show anything.
		/// </summary>
		public static bool ShowEntryAd() {

			Log("entry");

			bool success = false;

			if(Instance.AdsEnabled) {
				
				success = TryShowEntryInterstitial();
			}

			return success;
		}

		public static bool ShowInGameAd() {

			Log("inGame");

			// The counter is reset only when an ad is shown, so counts build up across refused
			// attempts.
			bool canShowAd = Instance.AdsEnabled && CanShowInGameInterstitial();

			if(canShowAd) {
				ShowInGameInterstitial();

				ResetGameCounter();
			}

			return canShowAd;
		}

		/// <summary>
		/// Counts the current game before checking, so the just-finished game is included in the
		/// threshold.
		/// </summary>
		public static bool ShowInGameAdAndIncreaseCounter() {

			IncrementGameCounter();

			bool canShowAd = Instance.AdsEnabled && CanShowInGameInterstitial();

			if(canShowAd) {
				ShowInGameInterstitial();
				
				ResetGameCounter();
			}

			return canShowAd;
		}
		
		/// <summary>
		/// Stored under "MoPubAdsEnabled" and saved at once so the choice outlives the app being
		/// closed.
		/// </summary>
		public static void DisableAds()
		{
			PlayerPrefs.SetInt("MoPubAdsEnabled", 0);
			PlayerPrefs.Save();
		}
		
		#endregion
		
		#region privates_impl

		/// <summary>
		/// Takes only "entry", "inGame" or "adsEnabled"; the first two also log the ads-enabled
		/// flag through a recursive call.
		/// </summary>
		private static void Log(string whatToLog) {
			switch (whatToLog) {

			case "entry": {
					Debug.Log(string.Format("{0}Showing entry", LogTag));
					Log("adsEnabled");
					break;
				}
			case "inGame": {
					Debug.Log(string.Format("{0}Showing ingame ad. Can show ad?: {1}.", LogTag, CanShowInGameInterstitial()));
					Log("adsEnabled");
					break;
				}
			case "adsEnabled" : {
					Debug.Log(string.Format("Ads enabled: {0}", Instance.AdsEnabled));
					break;
				}
			default: {
					Debug.Log ("Wrong case in " + Instance.name);
					break;
				}
			}
		}

		#endregion
	}
}
