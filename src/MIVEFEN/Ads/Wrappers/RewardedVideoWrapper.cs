/*
 * Wraps the rewarded video ad from the Google Mobile Ads API and reports on close whether a reward
 * was granted. Create attaches handlers to the shared RewardBasedVideoAd.Instance and stores the
 * queue. Load requests an ad for the stored id unless one is already loaded or loading.
 * OnAdRewarded sets a flag, and OnAdClosed copies that flag into the queued close notification and
 * then clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using MIVEFEN.Ads.Internal;
using MIVEFEN.Networking;

namespace MIVEFEN.Ads.Wrappers
{
	public class RewardedVideoWrapper
	{
		public RewardBasedVideoAd placement;
		public string id;

		public event Action<string> AdLoadSuccessEvent;
		public event Action<string, string> AdLoadFailEvent;
		public event Action<string, bool> AdClosedEvent;

		private bool initialized = false;
		/// <summary>
		/// This is true from a reward callback until the next close or show.
		/// </summary>
		private bool hasRewarded = false;
		private bool isLoading;

		#region Queue logic

		private IBlockingQueue<Action> pendingActionQueue;

		#endregion

		public bool IsInitialized ()
		{
			return initialized;
		}

		public void Create (string id, IBlockingQueue<Action> pendingActionQueue)
		{
			if (!initialized)
			{
				this.id = id;

				// This is the SDK's single shared object rather than a new ad, so the unit id is
				// passed with each LoadAd call.
				placement = RewardBasedVideoAd.Instance;

				//Subscribe to events
				placement.OnAdLoaded += OnAdLoaded;
				placement.OnAdFailedToLoad += OnAdFailedToLoad;
				placement.OnAdClosed += OnAdClosed;
				placement.OnAdRewarded += OnAdRewarded;

				//Setup queue
				this.pendingActionQueue = pendingActionQueue;

				initialized = true;
			}
			else
			{
				Debug.LogWarning ("Interstitial ad wrapped: " + id + " is already initialized!");
			}
		}

		public bool IsLoading ()
		{
			return initialized ? isLoading : false;
		}

		public bool IsLoaded ()
		{
			//Only checking IsLoaded when wrapper was initialized
			return initialized ? placement.IsLoaded () : false;
		}

		#region Helper methods

		public void Load ()
		{
			if (!initialized)
			{
				Debug.LogWarning ("Cant load: wrapper uninitialized");
				return;
			}

			// Nothing happens while an ad is cached or a request is in flight; isLoading is
			// cleared by either load callback.
			if (!IsLoaded () && !IsLoading ())
			{
				isLoading = true;
				AdRequest.Builder requestBuilder = new AdRequest.Builder ();

				if (AdHelper.testModeEnabled)
				{
					foreach (String deviceId in AdHelper.testDevices)
					{
						requestBuilder.AddTestDevice (deviceId);
					}
				}

				AdRequest request = requestBuilder.Build ();

				placement.LoadAd (request, id);
			}
		}

		public bool TryShow ()
		{
			if (IsLoaded ())
			{
				// Clearing here keeps a reward left over from an earlier showing from being
				// reported for this one.
				hasRewarded = false;
				placement.Show ();
				return true;
			}

			return false;
		}

		void OnAdRewarded (object sender, Reward e)
		{
			hasRewarded = true;
		}

		void OnAdClosed (object sender, EventArgs e)
		{
			if (AdClosedEvent != null)
			{
				// The value is copied before the reset below, so the queued lambda reports this
				// showing's result even though it runs later in Update.
				bool hasRewardedTmp = hasRewarded;
				pendingActionQueue.Enqueue (() =>
				{
					AdClosedEvent (id, hasRewardedTmp);
				});
			}
			// The flag is cleared even when no subscriber exists, so it never carries over to the
			// next showing.
			hasRewarded = false;
		}

		void OnAdLoaded (object sender, EventArgs e)
		{
			isLoading = false;

			if (AdLoadSuccessEvent != null)
			{
				pendingActionQueue.Enqueue (() =>
				{
					AdLoadSuccessEvent (id);
				});
			}
		}

		void OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e)
		{
			isLoading = false;

			if (AdLoadFailEvent != null)
			{
				// The message is captured now; null args give "nullmessage".
				string msg = e != null ? e.Message : "nullmessage";
				pendingActionQueue.Enqueue (() =>
				{
					AdLoadFailEvent (id, msg);
				});
			}
		}

		#endregion

	}
}
