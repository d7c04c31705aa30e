/*
 * Sets up ads at startup. Awake keeps the screen awake, keeps this object alive across scene
 * loads, initializes AdManagerExample and hands the base loader its parameters. Start then
 * launches loading, and Autodestroy is the callback that removes the loader.
 */
using MIVEFEN.MoPubLib;
using UnityEngine;

public class LoaderExample : LoaderBase<LoaderExample> {
	
	private static string LogTag {
		get {
			return "[Loader]";
		}
	}
	
	private int timeLeft;
    private float adLoadTimeout = 20f;
    private bool autoShowEntryInterstitial = true;

    private void Awake() {
        
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(this.gameObject);

        AdManagerExample.Instance.Init();

        // The arguments are a callback that destroys this loader, a 20 second timeout, the target
        // scene name and whether to show the entry interstitial automatically. Awake runs before
        // Start, so these are set before the StartLoading coroutine begins.
        SetEntryParameters(() => Autodestroy(), adLoadTimeout, "MenuSceneExample", autoShowEntryInterstitial);
    }

    private void Start()
    {
        StartCoroutine("StartLoading");
    }

	public void Autodestroy() {
		Debug.Log(LogTag + "Self destructing");
		Destroy(gameObject);
	}
}
