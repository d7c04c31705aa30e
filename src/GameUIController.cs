/*
 * Runs the in-level HUD and the end-of-round bookkeeping. On Start it reads pilot upgrades, the
 * selected level and pilot, high scores and power-up stock from DatabaseManager's dictionaries,
 * then sets up the tutorial, the target widget and the level banner. During play, UpdateScore, the
 * medalCount setter and the three power-up handlers update the HUD and write counters back as
 * strings. PlayerGameOver leads after one second to GameOver and its revive panel;
 * GameOverShowResult then tallies the loss. PlayerGameWin leads after four seconds to GameWin and
 * SaveHighScores. DoubleMedalsOnce ties a rewarded video to a tweened medal doubling played while
 * time is otherwise frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MIVEFEN.Rater.Implementation;
using static GameObjectPooling;
using MIVEFEN.Rater.Standard;
using MIVEFEN.Ads;
using System.Runtime.CompilerServices;

public class GameUIController : MonoBehaviour 
{
    public GameObject TargetMissedText;
    public Text warningStrip;
    public PopupType popupType;
    public enum PopupType
    {
        SelectionType,
        NonSelectionType
    }

    public Text scoreText;
    public Text medalCountText;

    int inputType;

    public string levelName;

    /// <summary>
    /// Assigned in Awake, so it points at the most recently awoken controller; other scripts reach
    /// the HUD through it.
    /// </summary>
    public static GameUIController Instance;

    public Transform pausePanel;

    public Image oilResourceBar;

    public Image foodResourceBar;

    public Image waterResourceBar;

    public Slider distanceIndicator;

    public GameObject loadingPanel;

    /// <summary>
    /// Set by the tutorial, ShowLevelNo, GameOver and GameWin; within this class it is cleared only
    /// at the end of ShowLevelNo.
    /// </summary>
    public bool isGamePause;

    public Button divebombBTN;

    public Button agmBTN;

    public Button b17BTN;

    public PowerUpTimer diveBombTimer;

    public PowerUpTimer agmTimer;

    public PowerUpTimer b17Timer;

    public GameObject playerCircle;

    /// <summary>
    /// Holds pilot-boosted points from UpdateScore; the end-of-round methods raise it by half again
    /// when PernamentBoost is true.
    /// </summary>
    public int totalScore;

    public int _medalCount;

    /// <summary>
    /// The setter runs GlowMoneyIcon before storing, so every assignment flashes the icon, even one
    /// that keeps the same value; writing _medalCount directly skips the flash.
    /// </summary>
    public int medalCount
    {
        get { return _medalCount; }

        set
        {
            GlowMoneyIcon();
            _medalCount = value;

        }
    }




    public GraphicRaycaster raycaster;

    /// <summary>
    /// Captured in Start so each UpdateScore pop tweens back to the original size and colour
    /// instead of compounding.
    /// </summary>
    private Vector3 scoreTextStartScale;
    private Color scoreTextStartColor;

    /// <summary>
    /// Paid out only in GameWin on a boss level when non-zero, straight into TotalMedals and
    /// LifeTimeMedals, with no boost or doubling.
    /// </summary>
    public int giveAwayCash = 0;

    public TopPanel topBar;
    public PopupPanel popups;

    public GameObject gameOverPanel;
    public GameObject winPanel;

    public GameObject dogTagMeterUI;
    public GameObject gameWaitingPanel;

    public Image dogTagMeter;
    public Text currentDogtagLevel;
    public Text nextDogtagLevel;

    public Text levelNoStrip;

    public List<GameObject> TargetUIs;

    public Image pilotImage;

    /// <summary>
    /// Indexed first by pilot number minus one, then by that pilot's upgrade level from
    /// pltUpgrades.
    /// </summary>
    public PilotSpritesHandler[] PilotSprites;

    public Image bossImage;

    /// <summary>
    /// Indexed by TierChanger.tier, so it needs one sprite per tier value.
    /// </summary>
    public List<Sprite> BossSprites;

    /// <summary>
    /// UpdateScore writes the live high score only while this is false.
    /// </summary>
    public bool isNewHighScore = false;

    public GameObject newHighScore;

    public Text abilityActivationText;
    public int selectedLevel;
    /// <summary>
    /// Read once in Start and not refreshed after saves, so every comparison in a round is against
    /// the record as it stood at level start.
    /// </summary>
    private int totalHighScore;
    private int levelHighScore;
    /// <summary>
    /// startTime is set in OnEnable and endTime when a round ends. Time.time follows
    /// Time.timeScale, so frozen stretches add nothing to the difference.
    /// </summary>
    private float startTime, endTime;
    public int targetCounter = 0;

    public Text targetCounterValue;

    //-------------------- Win Panel
    public Text WinPanelscoreText;

    public Text WinPanelhighScoreText;
    public Text WinPanelenemyCountText;
    public Text WinPanelmedalCountText;
    public GameObject LineToCrossMedalsWin;
    public GameObject x2MedalsTextWon; //only need to deactivate/activate

    public GameObject BossRewardNumber;


    //------------------Game Over panel
    public Text GameOverReasonText;
    public Text GameOverPanelScoreText;
    public Text GameOverPanelHighScoreText;
    public Text GameOverPanelEnemyCountText;
    public Text GameOverPanelMedalCountText;
    public GameObject LineToCrossMedalsLose;
    public GameObject x2MedalsTextLost; //only need to deactivate/activate

    //------------------PowerUp Counts
    public Text bSeventeenText;
    public Text agmText;
    public Text diveBombText;

    public bool isGameOver = false;

    public bool isGameWin = false;

    public AudioSource redGlowSounds;

    public GameObject tutorialPanle;

    public GameObject bombingTutorilaPanel;

    public GameObject bombingIndicatorShowPanel;

    /// <summary>
    /// Upgrade level for each of the five pilots, filled in Start.
    /// </summary>
    int[] pltUpgrades;

    [SerializeField]
    private GameObject moneyIcon;
    [SerializeField]
    private Text moneyTextFade;

    [SerializeField]
    private Text scoreTextFade;

    /// <summary>
    /// The double-medals offer. It is hidden when no rewarded video is cached, toggled each poll by
    /// CheckRewardedAd, and faded and destroyed once medals are doubled.
    /// </summary>
    public GameObject[] ObjectsToDisableAfterVideoAd;

    private GameObject preGameObject;
    public GameObject reviveAndPlayPanel;

    /// <summary>
    /// Stops GameOverShowResult and SaveHighScores from adding the round's medals twice;
    /// SaveGoldAndExp and DoubleMedalsOnce call SavingMedalCount without checking it.
    /// </summary>
    private bool isMedalAdded;

    private bool showRater = true;

    /// <summary>
    /// Handle to the CheckRewardedAd poll started in GameWin. It is stopped on doubling so the poll
    /// no longer toggles objects that are being faded and destroyed.
    /// </summary>
    private Coroutine checkRewardedAdRoutine;

    /// <summary>
    /// Each time this component awakes, the session and ad game counters each go up by one and
    /// Instance moves to it.
    /// </summary>
    private void Awake()
    {
        SessionInfo.GameCounter++;
        Instance = this;
        AdManager.Instance.IncrementGameCounter();
    }


    // Use this for initialization
    void Start ()
	{
        x2MedalsTextWon.SetActive(false);
        x2MedalsTextLost.SetActive(false);
        LineToCrossMedalsWin.SetActive(false);
        LineToCrossMedalsLose.SetActive(false);

        // Entries go through Convert.ToString before parsing, so they may be stored as numbers or
        // strings; exactly five are read, so the list needs at least five.
        IList playerUpgrades = (IList)DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"];
        pltUpgrades = new int[5];
        for (int i = 0; i < 5; i++)
        {
            pltUpgrades[i] = int.Parse(Convert.ToString(playerUpgrades[i]));
        }
        
        // The other entries are cast straight to string, so a value stored as a number would throw
        // here.
        selectedLevel = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["SelectedLevel"]);
        Debug.Log("Selected level is " + selectedLevel);

        totalHighScore = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalHighScore"]);

        int showTutorial = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["ShowTutorial"]);
        // A value of 0 means the tutorial has not been seen. Time is frozen, the panel is shown,
        // and "1" is saved so it appears only once; otherwise the panel is destroyed.
        if (showTutorial == 0)
        {
            isGamePause = true;
            DatabaseManager.Instance.isTutorialRunning = true;
            Time.timeScale = 0;
            tutorialPanle.SetActive(true);
            DatabaseManager.Instance.SaveValue("ShowTutorial", "1");
        }
        else
        {
            Time.timeScale = 1;
            Destroy(tutorialPanle);
        }
        
        // The local showTutorial still holds the value read before saving. So the bombing hint
        // appears only when the tutorial did not show this time, and the two paused panels never
        // stack.
        if(GameObjectPooling.Instance.levelType == LevelType.BombingLevel && showTutorial == 1)
        {
            isGamePause = true;
            bombingIndicatorShowPanel.SetActive(true);
            Time.timeScale = 0;
        }
            

        
        IDictionary dogTagDetail = (IDictionary)DatabaseManager.Instance.gameDataDictionary["DogtagDetails"];

        IList levelHighScores = (IList)DatabaseManager.Instance.playerDataDictionary["LevelHighScore"];

        // Levels are numbered from 1 but the list from 0, so level 3 reads index 2.
        levelHighScore = int.Parse((string)levelHighScores[selectedLevel - 1]);

        int pilotSelected = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["SelectedPilot"]);
        Debug.Log("Selected Pilot " + pilotSelected);

        // Example: pilot 2 with upgrade level 1 shows PilotSprites[1].pilotSprites[1].
        pilotImage.sprite = PilotSprites[pilotSelected - 1].pilotSprites[pltUpgrades[pilotSelected - 1]];


        bSeventeenText.text = "x" + (string)DatabaseManager.Instance.playerDataDictionary["B-17Count"];
        agmText.text = "x" + (string)DatabaseManager.Instance.playerDataDictionary["AGMCount"];
        diveBombText.text = "x" + (string)DatabaseManager.Instance.playerDataDictionary["DBCount"];
        // TargetUIs slot 2 is the boss widget, slot 1 the bombing counter and slot 0 any other
        // level type, so the list needs three entries.
        if (GameObjectPooling.Instance.levelType == LevelType.BossLevel)
        {
            bossImage.sprite = BossSprites[TierChanger.tier];
            TargetUIs[2].SetActive(true);
        }
        else if(GameObjectPooling.Instance.levelType == LevelType.BombingLevel)
        {
            TargetUIs[1].SetActive(true);
            targetCounterValue.text = "0/" + GameObjectPooling.Instance.requiredTargets.ToString();
        }
        else
        {
            TargetUIs[0].SetActive(true);
        }


        
        //Show Selected level

        //Animation
        StartCoroutine(ShowLevelNo());
        ShowLevelInPauseMenu(selectedLevel);

        // Both fade texts start at alpha 0 and keep their RGB.
        moneyTextFade.color = new Color(moneyTextFade.color.r, moneyTextFade.color.g, moneyTextFade.color.b, 0);
        scoreTextFade.color = new Color(scoreTextFade.color.r, scoreTextFade.color.g, scoreTextFade.color.b, 0);

        //Save start scale and color as scoreText will be scaled up on update score function
        scoreTextStartScale = scoreText.transform.localScale;
        scoreTextStartColor = scoreText.color;
    }
    /// <summary>
    /// OnEnable runs before Start, so the timer and the win flag are reset before any setup.
    /// </summary>
    void OnEnable()
    {
        startTime = Time.time;
        isGameWin = false;
    }
    
    /// <summary>
    /// Each call pops the score text to 1.8 times its size and tints it, then tweens both back. It
    /// adds the pilot's experience boost and shows the new total.
    /// </summary>
    public void UpdateScore(int score)
    {
        int pilotSelected = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["SelectedPilot"]);
        scoreText.transform.DOScale(scoreTextStartScale * 1.8f, 0.01f).OnComplete(() =>scoreText.transform.DOScale(scoreTextStartScale, 0.3f));
        scoreText.DOColor(new Color(1,1,0.9f), 0.01f).OnComplete(()=>scoreText.DOColor(scoreTextStartColor, 0.5f));

        // Boost example: score 100 with a boost of 0.25 adds (int)25, giving 125; fractions are
        // truncated toward zero.
        score += (int)(PilotBalance.pilotExpBoost[pilotSelected - 1, pltUpgrades[pilotSelected - 1]] * score);

        totalScore += score;
        scoreText.text = totalScore.ToString();

        // A record is saved mid-round only when one already exists (above 0) and is beaten. Since
        // totalHighScore is not updated, each later gain past it saves again.
        if(totalHighScore > 0)
            if (totalScore > totalHighScore)
                if(!isNewHighScore)
                {
                    DatabaseManager.Instance.SaveValue("TotalHighScore", totalScore.ToString());
                    GameOverPanelHighScoreText.text = totalScore.ToString();
                }
    }

    /// <summary>
    /// Shows the revive panel instead of results. It picks the reason from PowerUpManager's
    /// resource flag and clears the flag for the next round, then hides the player and freezes
    /// time. Nothing is saved here.
    /// </summary>
    public void GameOver()
    {
        isGameOver = true;
        reviveAndPlayPanel.SetActive(true);
        if (PowerUpManager.Instance.isResourceEmpty)
        {
            GameOverReasonText.text = "You ran out of Resources !!!";
            PowerUpManager.Instance.isResourceEmpty = false;
        }
        else
        {
            GameOverReasonText.text = "You were killed by the enemy force!";
        }

        isGamePause = true;

        PlayerController.Instance.gameObject.SetActive(false);
        Time.timeScale = 0f;
        redGlowSounds.gameObject.SetActive(false);
    }

    // Find sees only active objects, so the roots are kept to be turned back on.
    GameObject world, bgSetUp, gameController;
    /// <summary>
    /// Deactivating the gameplay roots and restoring timeScale to 1 lets DOTween UI animations run
    /// while the world stays still. It must be followed by DisableTweensWhilePaused before it is
    /// called again, because Find returns null for roots that are already inactive.
    /// </summary>
    void EnableTweensWhilePaused()
    {
        (world = GameObject.Find("World")).SetActive(false);
        (bgSetUp = GameObject.Find("BGSetUp")).SetActive(false);
        (gameController = GameObject.Find("GameController")).SetActive(false);
        Time.timeScale = 1;
    }
    /// <summary>
    /// Depends on the fields captured by EnableTweensWhilePaused; it re-freezes time after
    /// reactivating the roots.
    /// </summary>
    void DisableTweensWhilePaused()
    {
        world.SetActive(true);
        bgSetUp.SetActive(true);
        gameController.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Applies the permanent boost, then saves medals, enemy kills and dog-tag experience. Example:
    /// 101 medals become 101 + 50 = 151 through integer division.
    /// </summary>
    public void SaveGoldAndExp()
    {
        bool pernamentBoost = bool.Parse((string)DatabaseManager.Instance.playerDataDictionary["PernamentBoost"]);
        Debug.Log(totalScore + " Score before PB");
        if (pernamentBoost)
        {
            totalScore = totalScore + (totalScore / 2);
            medalCount = medalCount + (medalCount / 2);
        }
        SavingMedalCount();
        SavingEnemyCount();
        SaveDogTagValue();
    }

    /// <summary>
    /// Order matters: the boost is applied before medals, kills, dog-tag experience, high score and
    /// grand total are saved, so all of them use the boosted values.
    /// </summary>
    public void GameOverShowResult()
    {
        SessionInfo.GameLost();
        RaterManager.Instance.ShowRater();
        Time.timeScale = 0;
        bool pernamentBoost = bool.Parse((string)DatabaseManager.Instance.playerDataDictionary["PernamentBoost"]);
        Debug.Log(totalScore + " Score before PB");
        if (pernamentBoost)
        {
            totalScore = totalScore + (totalScore / 2);
            medalCount = medalCount + (medalCount / 2);
        }

        isGameOver = true;
        reviveAndPlayPanel.SetActive(false);
        endTime = Time.time;

        UpdateGameplayTime();


        if (!isMedalAdded)
        {
            SavingMedalCount();
            isMedalAdded = true;
        }

        GameOverPanelScoreText.text = totalScore.ToString(); 
        GameOverPanelMedalCountText.text = medalCount.ToString();
        GameOverPanelEnemyCountText.text = GameObjectPooling.Instance.enemyDestroyed.ToString();

        SavingEnemyCount();

        SaveDogTagValue();

        if (totalScore > totalHighScore)
        {
            DatabaseManager.Instance.SaveValue("TotalHighScore", totalScore.ToString());
            GameOverPanelHighScoreText.text = totalScore.ToString();
        }
        else
            GameOverPanelHighScoreText.text = totalHighScore.ToString();

        int grandTotal = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["GrandTotalScore"]);
        grandTotal += totalScore;
        DatabaseManager.Instance.SaveValue("GrandTotalScore", grandTotal.ToString());

        gameOverPanel.SetActive(true);

        // The offer is hidden when no video is cached or the device is offline; unlike GameWin, no
        // poll re-shows it afterwards.
        if (!AdManager.Instance.IsRewardedVideoCached() || Application.internetReachability == NetworkReachability.NotReachable)
        {
            foreach (GameObject obj in ObjectsToDisableAfterVideoAd)
                obj.SetActive(false);
        }
        Time.timeScale = 0f;
        redGlowSounds.gameObject.SetActive(false);
    }

    /// <summary>
    /// Allows one doubling per controller; later video closes still restore input and unsubscribe
    /// but change nothing.
    /// </summary>
    private bool _medalsDoubled;

    /// <summary>
    /// The handler is subscribed before the video is requested and removes itself on the first
    /// close, so it runs once per showing. If TryShowRewardedVideo fails it is removed at once and
    /// raycasting is left on.
    /// </summary>
    public void DoubleMedalsOnce(bool gameWon)
    {
        // Declared null first so the lambda can refer to itself when unsubscribing.
        Action<bool> multiplyMedals = null;
        multiplyMedals = (bool data) =>
        {
            // Raycasting is disabled while the video plays so panel buttons can't be pressed; it
            // is restored on every close, rewarded or not.
            raycaster.enabled = true;
            AdManager.RewardedVideoClosedEvent -= multiplyMedals;
            if (!data)
                return;

            if (!_medalsDoubled)
            {

                GameObject LineToCrossMedals; //line that crosses medals text
                GameObject medalsText; //medal text that is to be doubled

                //the x2 text 
                GameObject x2MedalsText;


                if (gameWon)
                {
                    x2MedalsText = x2MedalsTextWon;
                    medalsText = WinPanelmedalCountText.gameObject;
                    LineToCrossMedals = LineToCrossMedalsWin;
                }
                else
                {
                    x2MedalsText = x2MedalsTextLost;
                    medalsText = GameOverPanelMedalCountText.gameObject;
                    LineToCrossMedals = LineToCrossMedalsLose;
                }


                //save medal earned before
                SavingMedalCount();
                //create duplicate of medal text
                medalsText = Instantiate(medalsText.gameObject, medalsText.transform);
                medalsText.GetComponent<Text>().color = x2MedalsText.GetComponent<Text>().color;

                //hide duplicate text
                medalsText.SetActive(false);
                //puts x2 medals text in visible pos
                x2MedalsText.SetActive(true);


                // The tweens below need time running; DisableTweensWhilePaused in the innermost
                // callback reverses this.
                EnableTweensWhilePaused();


                float fadeOutTime = 0.6f;
                foreach (GameObject disableMe in ObjectsToDisableAfterVideoAd)
                {
                    Text text = disableMe.GetComponent<Text>();
                    Image image = disableMe.GetComponent<Image>();
                    if (text)
                        text.DOFade(0, fadeOutTime);

                    if (image)
                        image.DOFade(0, fadeOutTime);

                    // Each offer object shrinks to 30% while fading over 0.6 s, then is destroyed,
                    // so the offer can't be used again.
                    disableMe.transform.DOScale(disableMe.transform.localScale * 0.3f, fadeOutTime).OnComplete(() => Destroy(disableMe));
                }
                if (checkRewardedAdRoutine != null)
                    StopCoroutine(checkRewardedAdRoutine);
                // From() plays from the given value to the current one: the x2 label fades in from
                // transparent and shrinks from ten times its size over 0.3 s.
                x2MedalsText.transform.GetComponent<Text>().DOFade(0, 0.3f).From();
                x2MedalsText.transform.DOScale(Vector3.one * 10, 0.3f).From().SetEase(Ease.InOutFlash).OnComplete(() =>
                {
                    LineToCrossMedals.SetActive(true);
                    // The strike-through line grows from zero height in 0.2 s before the doubled
                    // number appears.
                    LineToCrossMedals.transform.DOScaleY(0, 0.2f).From().OnComplete(() =>
                    {
                        medalsText.SetActive(true);
                        // Example: the clone copied "40", so it now shows "80"; the text must hold
                        // a plain integer or int.Parse throws.
                        medalsText.GetComponent<Text>().text = (int.Parse(medalsText.GetComponent<Text>().text) * 2).ToString();
                        medalsText.gameObject.transform.Translate((Vector3.down + Vector3.right * 0.3f) * 0.5f);
                        medalsText.transform.DOScale(Vector3.one * 5, 0.2f).From();

                        DisableTweensWhilePaused();
                    });
                });

                // Set as soon as the animation starts rather than when it ends, so a second close
                // during the animation is ignored.
                _medalsDoubled = true;
            }
        };
        AdManager.RewardedVideoClosedEvent += multiplyMedals;
        if (AdManager.Instance.TryShowRewardedVideo())
            raycaster.enabled = false;
        else
            AdManager.RewardedVideoClosedEvent -= multiplyMedals;
    }
    

    /// <summary>
    /// Ignored once a win is under way; otherwise GameOver follows after one second.
    /// </summary>
    public void PlayerGameOver()
    {
        if(!isGameWin)
        StartCoroutine(StopBackGround());
    }

    public void PlayerGameWin()
    {
        StartCoroutine(WaitForPlayerRUN());
    }


    /// <summary>
    /// Pays any boss reward, then saves and shows results through SaveHighScores, logs play time,
    /// shows the win panel and freezes time. It then polls for a rewarded video to decide whether
    /// the double offer is visible.
    /// </summary>
    public void GameWin()
    {
        SessionInfo.GameWon();
        Debug.Log("===================================================================");
        Debug.Log(RaterManager.Instance.GetDebugResultForTrigger("show_apprater_1"));
        RaterManager.Instance.ShowRater();


        if (giveAwayCash != 0 && GameObjectPooling.Instance.levelType == LevelType.BossLevel)
        {
            BossRewardNumber.SetActive(true);
            BossRewardNumber.GetComponent<Text>().text = giveAwayCash.ToString();
            int totalMedals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);
            int lifeTime = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["LifeTimeMedals"]);
            totalMedals += giveAwayCash;
            lifeTime += giveAwayCash;
            DatabaseManager.Instance.SaveValue("TotalMedals", totalMedals.ToString());
            DatabaseManager.Instance.SaveValue("LifeTimeMedals", lifeTime.ToString());
        }
        else
            BossRewardNumber.SetActive(false);


        SaveHighScores(); //helps preview highscore, medal count, enemy destroyed IN WIN panel...

        endTime = Time.time;
        isGameWin = true;

        UpdateGameplayTime();
        isGamePause = true;

        winPanel.SetActive(true);

        // Only the cache is checked here; the CheckRewardedAd poll started below can re-show the
        // offer once a video loads.
        if (!AdManager.Instance.IsRewardedVideoCached())
        {
            foreach (GameObject obj in ObjectsToDisableAfterVideoAd)
                obj.SetActive(false);
        }

        Time.timeScale = 0f;
        redGlowSounds.gameObject.SetActive(false);
        checkRewardedAdRoutine = StartCoroutine(CheckRewardedAd());
    }

    /// <summary>
    /// Runs thirty checks, one per Yielders.Get(1) wait, and shows or hides the offer to match the
    /// ad cache each time; after the last check the offer keeps its final state.
    /// </summary>
    IEnumerator CheckRewardedAd()
    {
        int checksDone = 0;
        while (checksDone < 30)
        {
            if (AdManager.Instance.IsRewardedVideoCached())
            {
                foreach (GameObject obj in ObjectsToDisableAfterVideoAd)
                {
                    obj.SetActive(true);
                }
            }

            else
            {
                foreach (GameObject obj in ObjectsToDisableAfterVideoAd)
                {
                    obj.SetActive(false);
                }
            }
            yield return Yielders.Get(1);
            checksDone++;
        }
    }

    IEnumerator WaitForPlayerRUN()
    {
        yield return Yielders.Get(4.0f);
        GameWin();
    }

    IEnumerator StopBackGround()
    {
        yield return Yielders.Get(1.0f);
        GameOver();
    }

    /// <summary>
    /// Adds the whole seconds of this round to TotalTimeSpent. Example: start 12.4, end 95.9 gives
    /// (int)83.5 = 83.
    /// </summary>
    void UpdateGameplayTime()
    {
        int timeSpent = (int)(endTime - startTime);
        int TotalTimeSpent = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalTimeSpent"]);
        TotalTimeSpent += timeSpent;
        DatabaseManager.Instance.SaveValue("TotalTimeSpent", TotalTimeSpent.ToString());
    }

    /// <summary>
    /// Works only while the player is alive and the stored B-17 count is at least 1. It launches
    /// the strike, locks the button behind its timer, shakes the camera, then decrements, saves and
    /// counts the use.
    /// </summary>
    public void OnPwrUpBSvtnButton()
    {
        if (PlayerController.Instance.playerHelth > 0)
        {
            int bSeventeenCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["B-17Count"]);
            if (bSeventeenCount >= 1)
            {
                PowerUpManager.Instance.BSeventeenCalled();
                b17BTN.interactable = false;
                b17Timer.gameObject.SetActive(true);
                FollowCamera.Instance.ifShake = true;
                bSeventeenCount--;
                bSeventeenText.text = "x" + bSeventeenCount.ToString();
                DatabaseManager.Instance.SaveValue("B-17Count", bSeventeenCount.ToString());
                UpdatePowerUpUse();
            }
            else
            {
                    Debug.Log("No Powerup in bank");
            }
        }
    }

    /// <summary>
    /// Same flow as the B-17 handler, using the DBCount stock to activate the squadron.
    /// </summary>
    public void OnPwrUpDiveBombButton()
    {
        if (PlayerController.Instance.playerHelth > 0)
        {
            int diveBombCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["DBCount"]);
            if (diveBombCount >= 1)
            {
                PlayerManager.Instance.ActivateSquadron();
                divebombBTN.interactable = false;
                diveBombTimer.gameObject.SetActive(true);
                diveBombCount--;
                diveBombText.text = "x" + diveBombCount;
                DatabaseManager.Instance.SaveValue("DBCount", diveBombCount.ToString());
                UpdatePowerUpUse();
            }
            else
            {
                Debug.Log("No Powerup in bank");
            }
        }
            
    }

    /// <summary>
    /// Same flow as the B-17 handler, using the AGMCount stock to activate the shield.
    /// </summary>
    public void OnPwrUpAGMButton()
    {
        if (PlayerController.Instance.playerHelth > 0)
        {
            int AGMCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["AGMCount"]);
            if (AGMCount >= 1)
            {
                PlayerManager.Instance.ActivateShield();
                agmBTN.interactable = false;
                agmTimer.gameObject.SetActive(true);
                AGMCount--;
                agmText.text = "x" + AGMCount.ToString();
                DatabaseManager.Instance.SaveValue("AGMCount", AGMCount.ToString());
                UpdatePowerUpUse();
            }
            else
            {
                Debug.Log("No Powerup in bank");
            }
        }
    }

    /// <summary>
    /// Lifetime tally of power-ups used across all rounds.
    /// </summary>
    private void UpdatePowerUpUse()
    {
        int TotalPowerUpUsed = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalPowerUpUsed"]);
        TotalPowerUpUsed++;
        DatabaseManager.Instance.SaveValue("TotalPowerUpUsed", TotalPowerUpUsed.ToString());
    }

    /// <summary>
    /// Adds this round's kills to the lifetime total; each call adds them again, and
    /// SaveGoldAndExp, GameOverShowResult and SaveHighScores each make one call.
    /// </summary>
    public void SavingEnemyCount()
    {
        int TotalEnemyDestroyed = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalEnemyDestroyed"]);
        TotalEnemyDestroyed += GameObjectPooling.Instance.enemyDestroyed;
        DatabaseManager.Instance.SaveValue("TotalEnemyDestroyed", TotalEnemyDestroyed.ToString());
    }

    /// <summary>
    /// Adds the current medalCount to both the spendable TotalMedals and the LifeTimeMedals tally.
    /// </summary>
    public void SavingMedalCount()
    {
        Debug.Log("ADDING MEADALS >>>>----------");
        int totalMedals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);
        int lifeTimeMadals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["LifeTimeMedals"]);
        totalMedals += medalCount;
        lifeTimeMadals += medalCount;
        DatabaseManager.Instance.SaveValue("TotalMedals", totalMedals.ToString());
        DatabaseManager.Instance.SaveValue("LifeTimeMedals", lifeTimeMadals.ToString());
    }

    /// <summary>
    /// Adds totalScore as experience, with the threshold looked up in DogtagDetails under the level
    /// number as a string. Example: level 5, value 800, threshold 1000, score 450 gives 1250, so
    /// the level becomes 6 with 250 carried over.
    /// </summary>
    public void SaveDogTagValue()
    {
        IDictionary dogTagDetail = (IDictionary)DatabaseManager.Instance.gameDataDictionary["DogtagDetails"];
        int dogTagLevel = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["DogTagLevel"]);
        int dogTagValue = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["DogTagValue"]);
        int dogTagValueToLevelUp = int.Parse((string)dogTagDetail[dogTagLevel.ToString()]);
        
        Debug.Log("dogTagValueToLevelUp: "+dogTagValueToLevelUp);
        Debug.Log("Adding exp " + totalScore + ", old exp: " + dogTagValue);
        
        dogTagValue += totalScore;

        Debug.Log("New exp: " + dogTagValue);

        // At level 39 experience keeps piling up with no level-up. Otherwise at most one level is
        // gained per call, and a total exactly equal to the threshold does not level up.
        if (dogTagLevel != 39)
        {
            if (dogTagValue > dogTagValueToLevelUp)
            {
                dogTagLevel++;
                dogTagValue -= dogTagValueToLevelUp;
                DatabaseManager.Instance.SaveValue("DogTagLevel", dogTagLevel.ToString());
            }
        }
        DatabaseManager.Instance.SaveValue("DogTagValue", dogTagValue.ToString());
    }

    /// <summary>
    /// Applies the permanent boost, then saves kills, medals (once), the overall record, the level
    /// record, the grand total and dog-tag experience, and fills the win panel from the same
    /// values.
    /// </summary>
    public void SaveHighScores()
    {
        bool pernamentBoost = bool.Parse((string)DatabaseManager.Instance.playerDataDictionary["PernamentBoost"]);
        Debug.Log(totalScore + " Score before PB");
        if (pernamentBoost)
        {
            totalScore = totalScore + (totalScore / 2);
            medalCount = medalCount + (medalCount / 2);
        }

        SavingEnemyCount();

        if (!isMedalAdded)
        {
            SavingMedalCount();
            isMedalAdded = true;
        }
        WinPanelscoreText.text = totalScore.ToString();
        WinPanelenemyCountText.text = GameObjectPooling.Instance.enemyDestroyed.ToString();
        WinPanelmedalCountText.text = medalCount.ToString();
        
        if (totalScore > totalHighScore)
        {
            DatabaseManager.Instance.SaveValue("TotalHighScore", totalScore.ToString());
            WinPanelhighScoreText.text = totalScore.ToString();
        }
        else
        {
            WinPanelhighScoreText.text = totalHighScore.ToString();
        }

        //prevent overwriting levelHighScores
        if (totalScore > levelHighScore)
        {
            IList levelHighScores = (IList)DatabaseManager.Instance.playerDataDictionary["LevelHighScore"];

            // Level numbers are 1-based, so level 3 writes index 2.
            levelHighScores[selectedLevel - 1] = totalScore.ToString();

            // The list is changed in place inside playerDataDictionary, so the whole dictionary is
            // serialized with MiniJSON and stored under PlayerDataList.
            string jsonString = MiniJSON.Json.Serialize(DatabaseManager.Instance.playerDataDictionary);
            DatabaseManager.Instance.SaveData("PlayerDataList", jsonString);
        }


        // GrandTotalScore accumulates the boosted score of every finished round.
        int grandTotal = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["GrandTotalScore"]);
        grandTotal += totalScore;
        DatabaseManager.Instance.SaveValue("GrandTotalScore", grandTotal.ToString());

        SaveDogTagValue();
    }

    public void FbShare()
    {
        SocialManager.Instance.CheckNCallFunction(SocialManager.ActionType.FaceBookShare);
    }

    public void GplusShare()
    {
        SocialManager.Instance.CheckNCallFunction(SocialManager.ActionType.GooglePlusShare);
    }

    /// <summary>
    /// Saves the new selection, refreshes level details, sets levelName to "GamePlay" and shows
    /// loadingPanel; no scene is loaded in this method.
    /// </summary>
    public void NextLevel()
    {
        // Level 40 is the last one. Past it, the same level is replayed.
        if (selectedLevel >= 40)
        {
            selectedLevel = 40;
        }
        else
        {
            selectedLevel++;
        }
        DatabaseManager.Instance.SaveValue("SelectedLevel", selectedLevel.ToString());
        DatabaseManager.Instance.GetLevelDetails();
        levelName = "GamePlay";
        loadingPanel.SetActive(true);
    }

    /// <summary>
    /// Shows "Level N", then "Let's Begin!!", each for the Yielders.Get(1.5f) wait. It then enables
    /// player touch input and clears the pause flag.
    /// </summary>
    IEnumerator ShowLevelNo()
    {
        this.isGamePause = true;
        levelNoStrip.text = "Level " + (selectedLevel);
        levelNoStrip.gameObject.transform.parent.gameObject.SetActive(true);
        yield return Yielders.Get(1.5f);
        levelNoStrip.text = "Let's Begin!!";
        yield return Yielders.Get(1.5f);
        PlayerController.Instance.playerTouchObject.SetActive(true);
        levelNoStrip.gameObject.transform.parent.gameObject.SetActive(false);
        this.isGamePause = false;
    }

    public Text levelText, locationText;
    public List<GameObject> LevelDescription;

    /// <summary>
    /// Levels 1 to 10 map in pairs to a location and a description slot; for example, level 7 shows
    /// slot 3. Higher levels only set the number, and LevelDescription needs five entries.
    /// </summary>
    void ShowLevelInPauseMenu(int selectedLevel)
    {
        levelText.text = selectedLevel.ToString();
        if (selectedLevel == 1 || selectedLevel == 2)
        {
            locationText.text = "Iwo Jima";
            LevelDescription[0].SetActive(true);
        }
        else if (selectedLevel == 3 || selectedLevel == 4)
        {
            locationText.text = "Okinawa Pacific Ocean";
            LevelDescription[1].SetActive(true);
        }
        else if (selectedLevel == 5 || selectedLevel == 6)
        {
            locationText.text = "Battle of Britain";
            LevelDescription[2].SetActive(true);
        }
        else if (selectedLevel == 7 || selectedLevel == 8)
        {
            locationText.text = "Nazi Germany";
            LevelDescription[3].SetActive(true);
        }
        else if (selectedLevel == 9 || selectedLevel == 10)
        {
            locationText.text = "The Battle of Midway";
            LevelDescription[4].SetActive(true);
        }
    }

    /// <summary>
    /// Fades the icon to 70% opacity in 0.1 s, then back to transparent over 0.5 s; overlapping
    /// calls each start their own tweens.
    /// </summary>
    private void GlowMoneyIcon()
    {
        moneyIcon.transform.GetComponent<Image>().DOFade(0.7f, 0.1f).OnComplete(() =>
        {
            moneyIcon.transform.GetComponent<Image>().DOFade(0f, 0.5f);
        });


    }
}
