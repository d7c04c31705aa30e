/*
 * Runs a loading screen: each enable picks the next scene from the active one, starts loading it
 * in the background with activation held back, and fills the progress bar until loading is far
 * enough along. From the splash screen the NewGame coroutine first waits for the privacy policy to
 * close and for a Google Play Games sign-in, then tries an entry ad within a time budget.
 * Elsewhere it waits for 0.9 progress. Instance points at the most recently awakened copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using GoogleMobileAds;
using GooglePlayGames;
using MIVEFEN.Ads;
using System;

public class LoadingProgressBar : MonoBehaviour
{
    //Public Members
    public static string str_levelToLoad;
    public Image levelProgressBar;

    public GameObject tapToContinueButton;
    public AudioSource clickSound;

    public List<GameObject> locaitonTexts;

    public Text tipText;
    public List<string> allTips;

    public static LoadingProgressBar Instance;

    string levelName;

    AsyncOperation async;

    bool entryShown;

    bool privacyPolicyClosed;

    bool showEntry;

    float timer;
    float blinkProgress;
    public Text blinkingText;
    /// <summary>
    /// Budget drained by 0.2 per failed entry-ad try, each try followed by a 0.2 s realtime wait,
    /// so 4.9 allows about 25 tries, or roughly five seconds.
    /// </summary>
    float timeToWaitForAd = 4.9f;

    bool waitForAd
    {
        get { return timeToWaitForAd > 0 && AdManager.Instance.AdsEnabled && SceneManager.GetActiveScene().name == "SplashScreen"; }
        // Assigning false drops the budget to -1 and ends ad waiting for good; assigning true does
        // nothing.
        set { if (!value) timeToWaitForAd = -1; }
    }

    float blinkStep = .05f;
    bool buttonPressed;

    private void Awake()
    {
        Instance = this;
        AdManager.Instance.Init();
        // Removing first keeps this object's handler from being attached twice; OnDestroy
        // removes it when the object goes.
        MIVEFEN.Other.Info.PrivacyPolicy.onClosed -= OnPrivacyPolicyClosed;
        MIVEFEN.Other.Info.PrivacyPolicy.onClosed += OnPrivacyPolicyClosed;
    }

    void OnPrivacyPolicyClosed(bool b)
    {
        privacyPolicyClosed = true;
        MIVEFEN.Other.Info.PrivacyPolicy.onClosed -= OnPrivacyPolicyClosed;
    }

    void OnDestroy()
    {
        // Outside the splash screen the policy never closes, so the handler goes with the object.
        MIVEFEN.Other.Info.PrivacyPolicy.onClosed -= OnPrivacyPolicyClosed;
    }

    /// <summary>
    /// From GamePlay it loads the level named by GameUIController, from the splash screen it loads
    /// Menu with the ad stage enabled, and from any other scene it loads GamePlay. The bar is reset
    /// and a new NewGame run starts on each enable.
    /// </summary>
    void OnEnable()
    {

        showEntry = false;

        levelProgressBar.fillAmount = 0;

        if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            levelName = GameUIController.Instance.levelName;
            str_levelToLoad = GameUIController.Instance.levelName;
            Debug.Log("Loading scene");
        }
        else if (SceneManager.GetActiveScene().name == "SplashScreen")
        {
            levelName = "Menu";
            str_levelToLoad = "Menu";
            showEntry = true;
        }
        else
        {
            levelName = "GamePlay";
            str_levelToLoad = "GamePlay";
            Debug.Log("Loading scene");
        }
        Debug.Log("Pre corotinue");
        Debug.LogError("Show entry: " + showEntry.ToString());


        StartCoroutine(NewGame());


    }

    IEnumerator NewGame()
    {
        Time.timeScale = 1f;

        yield return Yielders.Get(0.1f);

        async = SceneManager.LoadSceneAsync(levelName);
        // With activation held back, Unity stops the load's progress at 0.9, which is why the
        // non-splash loop waits for exactly that value.
        async.allowSceneActivation = false;

        if (SceneManager.GetActiveScene().name == "SplashScreen")
        {
            while (!privacyPolicyClosed)
            {
                yield return null;
                Debug.Log("wating for policy");

            }

            PlayGamesPlatform.Activate();
            bool loggingInProgress = true;
            // The callback clears the flag on success and failure alike, so a failed sign-in still
            // lets loading continue.
            Social.localUser.Authenticate((bool success) =>
            {
                loggingInProgress = false;
            });
            while (loggingInProgress)
            {
                yield return null;
            }
        }
        Debug.Log("Policy privacy closed, continue");

        if (showEntry)
        {
            // && binds tighter than ||, so the loop runs while progress is under 0.5 or an ad is
            // still wanted and unshown. Example: progress 0.9, no ad yet and a budget of 1.0 keep
            // waiting; once the budget runs out, reaching 0.5 is enough.
            while (async.progress < 0.5f || waitForAd && !entryShown)
            {
                if (levelProgressBar.fillAmount != 1) levelProgressBar.fillAmount = async.progress;

                if (waitForAd && !entryShown)
                {
                    if (AdManager.ShowEntryAd())
                    {
                        entryShown = true;
                        waitForAd = false;
                    }
                    else
                    {
                        timeToWaitForAd -= 0.2f;
                    }
                }

                yield return new WaitForSecondsRealtime(0.2f);
            }
        }
        else
        {
            while (async.progress < 0.9f)
            {
                if (levelProgressBar.fillAmount != 1) levelProgressBar.fillAmount = async.progress;

                yield return new WaitForSecondsRealtime(0.1f);
            }
        }
        // Releasing activation lets the scene switch as soon as loading completes; TapToContinue
        // can do the same earlier.
        async.allowSceneActivation = true;
        Time.timeScale = 1f;
    }

    void ChangeTip()
    {
        // Each call advances timer by 0.1: a tip shows at the start, the text clears once timer
        // passes 20, and a new tip is chosen when it passes 25 and resets.
        if (timer < 0.1f)
        {
            SelectNShowTips();
        }

        timer += 0.1f;

        if (timer > 20)
        {

            tipText.text = string.Empty;

        }

        if (timer > 25)
        {
            timer = 0;
            SelectNShowTips();
        }
    }

    void SelectNShowTips()
    {
        // Range with ints excludes the upper bound, so any tip can be picked; an empty list makes
        // the indexing throw.
        int tempIndex = UnityEngine.Random.Range(0, allTips.Count);
        tipText.text = "TIPS : " + allTips[tempIndex];
    }

    public void TapToContinue()
    {
        buttonPressed = true;

        async.allowSceneActivation = true;
        Time.timeScale = 1f;


    }

    void ShowLevelDescription(int selectedLevel)
    {
        // Levels pair up onto location texts: 1–2 show index 0, 3–4 index 1, and so on through
        // 9–10 at index 4. Level 6 shows index 2, and any other number shows none.
        if (selectedLevel == 1 || selectedLevel == 2)
        {
            AnalyticsEvent("World", "Iwo Jima");


            locaitonTexts[0].SetActive(true);
        }
        else if (selectedLevel == 3 || selectedLevel == 4)
        {
            AnalyticsEvent("World", "Okinawa – Pacific Ocean");

            locaitonTexts[1].SetActive(true);
        }
        else if (selectedLevel == 5 || selectedLevel == 6)
        {
            AnalyticsEvent("World", "Battle of Britain");

            locaitonTexts[2].SetActive(true);
        }
        else if (selectedLevel == 7 || selectedLevel == 8)
        {
            AnalyticsEvent("World", "Nazi Germany");

            locaitonTexts[3].SetActive(true);
        }
        else if (selectedLevel == 9 || selectedLevel == 10)
        {
            AnalyticsEvent("World", "The Battle of Midway");

            locaitonTexts[4].SetActive(true);
        }
    }


    void AnalyticsEvent(string type, string status)
    {
    }

}
