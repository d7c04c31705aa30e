/*
 * Wraps one interstitial ad from the Google Mobile Ads API so it can be created once, loaded,
 * shown and rebuilt after use. Create builds the ad for an id and stores the shared queue. Load
 * requests an ad unless one is already loaded or loading. The ad's callbacks update the loading or
 * used flags and push subscriber notifications onto the queue rather than calling subscribers
 * directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using MIVEFEN.Ads.Internal;
using MIVEFEN.Networking;

namespace MIVEFEN.Ads.Wrappers
{
	public class InterstitialAdWrapper
	{
		public InterstitialAd placement;
		public string id;

		public event Action<string> AdLoadSuccessEvent;
		public event Action<string, string> AdLoadFailEvent;
		public event Action<string> AdClosedEvent;

		/// <summary>
		/// Create does its work only while this is false; a second call just logs a warning.
		/// </summary>
		private bool initialized = false;
		/// <summary>
		/// Load sets this and either load callback clears it, so Load calls made while a request is
		/// in flight do nothing.
		/// </summary>
		private bool isLoading;
		/// <summary>
		/// Set on close; it tells the next Load to replace the shown ad before requesting again.
		/// </summary>
		private bool used;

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

				placement = new InterstitialAd (id);

				//Subscribe to events
				placement.OnAdLoaded += OnAdLoaded;
				placement.OnAdFailedToLoad += OnAdFailedToLoad;
				placement.OnAdClosed += OnAdClosed;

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
			return initialized ? placement.IsLoaded () : false;
		}

		public bool TryShow ()
		{
			if (IsLoaded ())
			{
				placement.Show ();
				return true;
			}

			return false;
		}

		#region Helper methods

		public void Load ()
		{
			if (!initialized)
			{
				Debug.LogWarning ("Cant load: wrapper uninitialized");
				return;
			}

			// An ad that is already cached or still loading is left as is, so this method can
			// safely be called repeatedly.
			if (!IsLoaded () && !IsLoading ())
			{
				isLoading = true;

				// The SDK's interstitial is single-use: once one has been shown and closed, a new one
				// takes its place for the next load.
				if (used)
				{
					placement.Destroy ();
					placement = new InterstitialAd (id);
					// The handlers are attached again because the previous subscriptions belonged
					// to the destroyed instance.
					placement.OnAdLoaded += OnAdLoaded;
					placement.OnAdFailedToLoad += OnAdFailedToLoad;
					placement.OnAdClosed += OnAdClosed;
					used = false;
				}

				AdRequest.Builder requestBuilder = new AdRequest.Builder ();

				// In test mode, every listed device id is added to the request.
				if (AdHelper.testModeEnabled)
				{
					foreach (String deviceId in AdHelper.testDevices)
					{
						requestBuilder.AddTestDevice (deviceId);
					}
				}

				AdRequest request = requestBuilder.Build ();

				placement.LoadAd (request);
			}
		}

		void OnAdClosed (object sender, EventArgs e)
		{
			used = true;

			// A notification is queued only if a subscriber exists at callback time; the
			// subscriber itself runs later, when Update drains the queue.
			if (AdClosedEvent != null)
			{
				pendingActionQueue.Enqueue (() =>
				{
					AdClosedEvent (id);
				});
			}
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
				// The message is read now, not inside the lambda; null args produce "nullmessage".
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
