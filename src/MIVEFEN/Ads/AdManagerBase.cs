/*
 * Drives three ad placements (an entry interstitial, an in-game interstitial and a rewarded video)
 * from a lazily created singleton component that survives scene loads. Init creates each wrapper
 * with the manager's shared action queue and subscribes the manager's handlers. Wrappers enqueue
 * their load, fail and close notifications, and Update drains that queue each frame, so the
 * handlers and the static events fire from Update. After a close or a failure, the handlers
 * schedule a new load through Invoke with a delay. Init must run before MarkLoaderFinished or any
 * show call, because an uncreated wrapper reports not loaded and ignores Load.
 */
using System;
using UnityEngine;
using MIVEFEN.Ads.Wrappers;
using MIVEFEN.Networking;

namespace MIVEFEN.Ads
{
	/// <summary>
	/// T is the concrete subclass itself, so Instance returns the derived type and the host object
	/// is named after it.
	/// </summary>
	public abstract class AdManagerBase<T> : MonoBehaviour where T : AdManagerBase<T>
	{

		#region Singleton management

		static T instance;

		public static T Instance
		{
			get
			{
				// Unity's overloaded bool check treats a destroyed component as false, so a
				// destroyed instance is created again here.
				if (!instance) Create ();

				return instance;
			}
		}

		/// <summary>
		/// There is no check for an existing instance here; each call makes a new host object and
		/// replaces the static reference.
		/// </summary>
		public static void Create ()
		{
			GameObject host = new GameObject (typeof (T).Name);
			DontDestroyOnLoad (host);

			instance = host.AddComponent<T> ();
		}

		#endregion

		#region Events

		/// <summary>
		/// Each event starts with an empty delegate, so raising it needs no null check when nobody
		/// has subscribed.
		/// </summary>
		public static event Action InterstitialClosedEvent = delegate { };
		public static event Action<bool> RewardedVideoClosedEvent = delegate { };
		public static event Action RewardedVideoLoadedEvent = delegate { };

		#endregion

		#region Init Logic

		public void Init (string entryId, string ingameId, string rewardedId)
		{
			Debug.Log (GetTag () + "Initializing");

			// An empty id leaves that wrapper uncreated; its Load then only logs, TryShow returns
			// false and IsLoaded returns false.
			CreateInterstitialPlacement (entryInterstitial, entryId);
			CreateInterstitialPlacement (ingameInterstitial, ingameId);
			CreateRewardedPlacement (rewardedVideo, rewardedId);

			// Only the entry interstitial and the rewarded video load here; the in-game
			// interstitial waits for MarkLoaderFinished or a close or fail handler.
			if (AdsEnabled)
			{
				//We load our ads only if we suposse to show, on some devices it may freeze the initialization probably because of
				//banned ad-id access
				entryInterstitial.Load ();
				rewardedVideo.Load ();
			}

			Debug.Log (GetTag () + "Initialized");
		}

		void CreateInterstitialPlacement (InterstitialAdWrapper placement, string id)
		{
			if (!string.IsNullOrEmpty (id))
			{
				placement.Create (id, pendingActionQueue);
				placement.AdLoadSuccessEvent += InterstitialLoaded;
				placement.AdLoadFailEvent += InterstitialLoadFail;
				placement.AdClosedEvent += InterstitialClosed;
			}
			else
			{
				Debug.LogWarning (GetTag () + "Ad id cant be null or empty");
			}
		}

		void CreateRewardedPlacement (RewardedVideoWrapper placement, string id)
		{
			if (!string.IsNullOrEmpty (id))
			{
				placement.Create (id, pendingActionQueue);
				placement.AdLoadSuccessEvent += RewardedVideoLoaded;
				placement.AdLoadFailEvent += RewardedVideoLoadFail;
				placement.AdClosedEvent += RewardedVideoClosed;
			}
			else
			{
				Debug.LogWarning (GetTag () + "Ad id cant be null or empty");
			}
		}

		#endregion

		#region Load methods

		void RequestIngameInterstitial ()
		{
			Debug.Log (GetTag () + "Requesting ingame interstitial");
			ingameInterstitial.Load ();
		}

		void InterstitialLoaded (string id)
		{
			Debug.Log (GetTag () + "Ad load success: " + id);
		}

		void InterstitialLoadFail (string id, string message)
		{
			Debug.Log (GetTag () + "Ad load failure: " + message);
			// Both interstitials share this handler, so a failed entry load also schedules an
			// in-game load 10 seconds later.
			Invoke ("RequestIngameInterstitial", secondsToRequestInterstitialOnFail);
		}

		void InterstitialClosed (string id)
		{
			Debug.Log (GetTag () + "Ad closed: " + id);
			// Closing either interstitial schedules the in-game one to load 0.5 seconds later, and
			// only then raises the static event.
			Invoke ("RequestIngameInterstitial", secondsToRequestInterstitialOnSuccess);
			InterstitialClosedEvent ();
		}

		void RequestRewardedVideo ()
		{
			Debug.Log (GetTag () + "Requesting reward video");
			rewardedVideo.Load ();
		}

		void RewardedVideoLoaded (string id)
		{
			Debug.Log (GetTag () + "Rewarded video load success: " + id);
			RewardedVideoLoadedEvent ();
		}

		void RewardedVideoLoadFail (string id, string message)
		{
			Debug.Log (GetTag () + "Rewarded video load failure: " + message);
			Invoke ("RequestRewardedVideo", secondsToRequestVideoAdOnFail);
		}

		void RewardedVideoClosed (string id, bool rewardEarned)
		{
			Debug.Log (GetTag () + "Rewarded video closed: " + id + " rewardEarned: " + rewardEarned);
			// The rewarded video is requested again 2 seconds after a close, or 10 seconds after a
			// failure.
			Invoke ("RequestRewardedVideo", secondsToRequestVideoAdOnSuccess);
			RewardedVideoClosedEvent (rewardEarned);
		}

		#endregion

		#region Loop methods

		/// <summary>
		/// The loop runs until the queue returns null, so callbacks enqueued while it drains still
		/// run in this same frame.
		/// </summary>
		void Update ()
		{
			Action action = null;
			while ((action = pendingActionQueue.DequeueNonBlocking ()) != null)
			{
				action ();
			}
		}

		/// <summary>
		/// Subclasses override this to skip the initial loads in Init; the retry handlers and
		/// MarkLoaderFinished do not read it.
		/// </summary>
		public virtual bool AdsEnabled
		{
			get
			{
				return true;
			}
		}

		public void MarkLoaderFinished ()
		{
			Debug.Log (GetTag () + "Marking loader as finished");

			// If a close or fail handler already scheduled a request, none is started now; Load
			// also ignores calls while an ad is loaded or loading.
			if (!IsInvoking ("RequestIngameInterstitial"))
			{
				RequestIngameInterstitial ();
			}
		}

		protected bool IsEntryInterstitialCached ()
		{
			return entryInterstitial.IsLoaded ();
		}

		protected bool IsGameInterstitialCached ()
		{
			return ingameInterstitial.IsLoaded ();
		}

		protected bool TryShowEntryInterstitial ()
		{
			return entryInterstitial.TryShow ();
		}

		protected bool TryShowGameInterstitial ()
		{
			return ingameInterstitial.TryShow ();
		}

		public bool IsRewardedVideoCached ()
		{
			return rewardedVideo.IsLoaded ();
		}

		public bool TryShowRewardedVideo ()
		{
			return rewardedVideo.TryShow ();
		}

		#endregion

		protected string GetTag ()
		{
			// Produces the concrete type's name in brackets followed by a space, as a log prefix.
			return "[" + typeof (T).Name + "] ";
		}

		InterstitialAdWrapper entryInterstitial = new InterstitialAdWrapper ();
		InterstitialAdWrapper ingameInterstitial = new InterstitialAdWrapper ();
		RewardedVideoWrapper rewardedVideo = new RewardedVideoWrapper ();

		/// <summary>
		/// These are Invoke delays in seconds for the reload requests.
		/// </summary>
		float secondsToRequestInterstitialOnSuccess = 0.5f, secondsToRequestInterstitialOnFail = 10f,
		      secondsToRequestVideoAdOnSuccess = 2f, secondsToRequestVideoAdOnFail = 10f;

		/// <summary>
		/// All three wrappers share this queue: they enqueue from their ad callbacks, and Update
		/// dequeues.
		/// </summary>
		IBlockingQueue<Action> pendingActionQueue = new BlockingQueue<Action> ();
	}
}
