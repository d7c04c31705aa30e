/*
 * Runs the main menu: a stack of panels opened by ShowPanel and closed by HideCurrentPanel or
 * Escape, one shared yes/no popup rewired for purchase, upgrade, store and quit prompts, and medal
 * balances kept as strings in DatabaseManager's playerDataDictionary. Start counts the session,
 * reports the grand total score when it differs from the last stored one, and polls for a rewarded
 * video to show the watch button. Buying a pilot goes through BuyPilots, then a confirm popup
 * whose yes button runs UnlockPilots to charge medals, mark the pilot unlocked and save.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using MiniJSON;
using System.Diagnostics;
using System;
using MIVEFEN.Ads;

public class MainMenuUIController : MonoBehaviour
{


    public static MainMenuUIController Instance;
    public PopupType popUpType;


    public PopupPanel popupPanel;

    public RateUs giveRating;
    public bool playAnimations = true;
    public List<GameObject> UIPanelGameObject;

    public GameObject menuWaitingPanel;

    public float animationDuration = 0.5f;
    public Text medalText;
    public List<Button> pilotLockButton;
    public List<Button> pilotsSpecButton;
    [SerializeField] Button StoreBoostsButton;
    [SerializeField] Button StoreCoinsButton;
    /// <summary>
    /// Price of the pilot last passed to BuyPilots. The confirm popup and UnlockPilots read it when
    /// clicked, so another BuyPilots call before the click changes what is charged.
    /// </summary>
    private int pilotCost;
    /// <summary>
    /// The top is the open panel, and the first UIPanelGameObject entry sits at the bottom.
    /// HideCurrentPanel shows the quit prompt instead of popping only when the top is named
    /// MainPanel.
    /// </summary>
    private Stack<GameObject> goBackStack;

    public GameObject everyDayButton;

    public Ease showEase;
    public Ease hideEase;
    public Vector2 animationStartAndEnd;

    private bool hidingPanel;
    /// <summary>
    /// True while a show tween runs; HideCurrentPanel ignores requests until the tween completes.
    /// </summary>
    private bool showingPanel;

    public GameObject WatchVideoButton;

    public UnityEngine.UI.GraphicRaycaster raycaster;

    public bool PowerUpsPopupShowed;
    /// <summary>
    /// Cached balance that CheckMadelAvaliblitiy compares against; BuyPilots,
    /// PilotUpgradeConfirmPopUp and AddMadels refresh it from the store.
    /// </summary>
    private int totalmedalCount;

    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PowerUpsPopupShowed = false;
        Instance = this;
        goBackStack = new Stack<GameObject>();
        goBackStack.Push(UIPanelGameObject[0]);    // push the MainMenuPanel


        // Adjust the CanvasScaler's component Match property depending on resolution
        CanvasScaler _canvasScaler = gameObject.GetComponent<CanvasScaler>();
        // The ratio is height over width. A 1080x1920 portrait screen gives (1.778 - 1.778) * 2 =
        // 0, matching width; a 1536x2048 one gives (1.778 - 1.333) * 2 ≈ 0.89, leaning toward
        // height.
        _canvasScaler.matchWidthOrHeight = ((16f / 9f) - ((float)Screen.height / (float)Screen.width)) * 2;
    }

    void Start()
    {
        StartCoroutine(CheckRewardedAd());

        // Values are stored as strings; the as-cast yields null for anything else, and int.Parse
        // then throws.
        int _grandTotal = int.Parse(DatabaseManager.Instance.playerDataDictionary["GrandTotalScore"] as string);
        int _lastGrandTotal = int.Parse(DatabaseManager.Instance.playerDataDictionary["LastGrandTotalScore"] as string);
        int _rated = int.Parse(DatabaseManager.Instance.playerDataDictionary["RateUs"] as string);
        int _gamesPlayed = int.Parse(DatabaseManager.Instance.playerDataDictionary["NoOfGames"] as string);

        DatabaseManager.Instance.SaveValue("NoOfGames", (_gamesPlayed + 1).ToString());

        // The count before the increment is tested: an unrated player at 8 games is saved as 9 and
        // then reset to 0.
        if (_rated == 0 && _gamesPlayed >= 8)
        {
            DatabaseManager.Instance.SaveValue("NoOfGames", "0");
        }

        if (_lastGrandTotal != _grandTotal)
        {
            // Reports only when the totals differ; LastGrandTotalScore is not updated here, and
            // the result is only logged.
            Social.ReportScore(_grandTotal, "LEADERBOARD_ID_PLACEHOLDER", (success) =>
            {
                UnityEngine.Debug.Log("success-->>" + success);
            });
        }

        WatchVideoButton.SetActive(AdManager.Instance.IsRewardedVideoCached() && Application.internetReachability != NetworkReachability.NotReachable);
    }

    public void WatchVideo()
    {
        // Declared null first so the lambda can unsubscribe itself by name when the video closes.
        // The raycaster comes back in every case, but 300 medals are added only when the callback
        // reports true.
        Action<bool> AddMedals = null;
        AddMedals = (data) =>
        {
            raycaster.enabled = true;
            AdManager.RewardedVideoClosedEvent -= AddMedals;
            if (data)
            {
                AddMadels(300);
                // After a reward the button follows only whether another video is cached, without
                // the reachability check used elsewhere.
                WatchVideoButton.SetActive(AdManager.Instance.IsRewardedVideoCached());
            }
        };
        AdManager.RewardedVideoClosedEvent += AddMedals;
        if (AdManager.Instance.TryShowRewardedVideo())
        {
            // Disabling the raycaster blocks menu clicks while the video plays.
            raycaster.enabled = false;
        }
        else
        {
            // No video showed, so no close will come to remove the handler.
            AdManager.RewardedVideoClosedEvent -= AddMedals;
        }
    }

    IEnumerator CheckRewardedAd()
    {
        // Thirty checks one second apart take roughly 30 seconds; after that the button keeps its
        // last state until WatchVideo changes it.
        for (int i = 0; i < 30; i++)
        {
            if (AdManager.Instance.IsRewardedVideoCached() && Application.internetReachability != NetworkReachability.NotReachable)
            {
                WatchVideoButton.SetActive(true);
            }
            else
            {
                WatchVideoButton.SetActive(false);
            }

            yield return Yielders.Get(1f);
        }
    }

    /// <summary>
    /// Null or destroyed entries are skipped. An unknown name falls back to the first panel, which
    /// ShowPanel ignores if it is already on top.
    /// </summary>
    private GameObject FindPanelByName(string panelName)
    {
        foreach (var item in UIPanelGameObject)
        {
            if (item && item.name == panelName)
                return item;
        }
        return UIPanelGameObject[0];
    }

    public void ShowPanel(GameObject panelToShow)
    {
        // Nothing happens when the panel is already on top, but a panel lower in the stack can be
        // pushed again.
        if (goBackStack.Peek() != panelToShow)
        {
            // A hide still sliding this panel away ends first, so its completion cannot hide the
            // panel shown again.
            panelToShow.transform.DOKill(true);
            panelToShow.SetActive(true);
            if (playAnimations && panelToShow.name != "MAPPanel" && panelToShow.name != "SelectPilotPanel")
            {
                showingPanel = true;
                // With From, the tween starts at animationStartAndEnd with z 0 and slides to the
                // panel's current position; MAPPanel and SelectPilotPanel appear without it.
                panelToShow.transform.DOMove(animationStartAndEnd, animationDuration).From().SetEase(showEase).OnComplete(() => showingPanel = false);
            }

            // ChestPanel refreshes the daily reward button both when shown and when hidden.
            if (panelToShow.name == "ChestPanel")
            {
                CheckIfRewardReady();
            }
            goBackStack.Push(panelToShow);
        }
    }

    public void HideCurrentPanel()
    {
        if (showingPanel == false)
        {
            GameObject panelToHide = goBackStack.Peek();
            if (panelToHide.name == "MainPanel")
            {
                // With MainPanel on top, Escape opens the quit popup; listeners are cleared first
                // so yes runs only the quit action.
                Instance.popUpType = PopupType.SelectionTypeExit;
                Instance.popupPanel.popupMessage.text = "Are you sure you want to quit?";
                Instance.popupPanel.gameObject.SetActive(true);
                Instance.popupPanel.yesButton.onClick.RemoveAllListeners();

                Instance.popupPanel.yesButton.onClick.AddListener(() =>
                {
                    DoYouWhatQuit();
                });

            }
            else
            {
                panelToHide = goBackStack.Pop();
                if (playAnimations && panelToHide.name != "MAPPanel" && panelToHide.name != "SelectPilotPanel" && panelToHide.name != "PowerUpsPopup")
                {
                    hidingPanel = true;
                    // The panel slides to animationStartAndEnd, then is deactivated and snapped
                    // back to its saved spot, so the next show starts from its normal place.
                    Vector3 savedPosition = panelToHide.transform.position;
                    panelToHide.transform.DOMove(animationStartAndEnd, animationDuration).SetEase(hideEase).OnComplete(() =>
                    {
                        panelToHide.SetActive(false);
                        panelToHide.transform.position = savedPosition;
                        hidingPanel = false;
                    });
                }
                else
                    panelToHide.SetActive(false);

                if (panelToHide.name == "ChestPanel")
                {
                    CheckIfRewardReady();
                }
            }
        }
    }

    public void SwitchPanel(string panelToShow)
    {
        ShowPanel(FindPanelByName(panelToShow));
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideCurrentPanel();
        }
    }



    public void BuyPilots(int pilotNo)
    {
        totalmedalCount = int.Parse(DatabaseManager.Instance.playerDataDictionary["TotalMedals"] as string);

        pilotCost = PilotBalance.pilotUnlockPrices[pilotNo];

        // CheckAvaliblitiy shows its own level popup on failure, so no second popup appears; the
        // medal check runs only after the level check passes.
        if (CheckAvaliblitiy(pilotNo) == true)
        {
            if (CheckMadelAvaliblitiy(pilotCost) == true)
            {
                PilotPurchaseConformPopup(pilotNo);
            }
            else
            {
                NotEnoughCoinPopup();
            }
        }
    }

    public void UpgradePilot(int pilotNo)
    {
        PilotUpgradeConfirmPopUp(pilotNo);
    }

    public void PilotUpgradeConfirmPopUp(int pilotNo)
    {
        popUpType = PopupType.SelectionType;
        var _pilotUpgradeArray = DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"] as IList;

        totalmedalCount = int.Parse(DatabaseManager.Instance.playerDataDictionary["TotalMedals"] as string);

        // Cost is indexed by pilot and by its current upgrade level from PilotUpgrades;
        // Convert.ToString then int.Parse accept whatever numeric type the list holds. Pilot 2 at
        // level 1 reads pilotUpgradesPrices[2, 1].
        var _upgradeCost = PilotBalance.pilotUpgradesPrices[pilotNo, int.Parse(System.Convert.ToString(_pilotUpgradeArray[pilotNo]))];

        popupPanel.popupMessage.text = "Do you want to upgrade pilot for " + _upgradeCost + " coins?";
        popupPanel.gameObject.SetActive(true);

        popupPanel.yesButton.onClick.RemoveAllListeners();
        popupPanel.yesButton.onClick.AddListener(() =>
        {
            // The upgrade itself is left to SelectPilot; no medals are deducted in this class.
            SelectPilot.Instance.UpgradePilot(pilotNo);
        });

    }

    public void PilotPurchaseConformPopup(int pilotNo)
    {
        popUpType = PopupType.SelectionType;
        popupPanel.popupMessage.text = "Do you want to purchase pilot for " + pilotCost + " coins?";
        popupPanel.gameObject.SetActive(true);

        popupPanel.yesButton.onClick.RemoveAllListeners();
        popupPanel.yesButton.onClick.AddListener(() =>
        {
            UnlockPilots(pilotNo);
        });
    }

    void UnlockPilots(int pilotNo)
    {
        // The balance drops and is saved through AddMadels first. The whole dictionary, with the
        // pilot flag set in place, is then serialized to PlayerDataList, and the cost is added to
        // TotalMedalsSpent.
        AddMadels(-pilotCost);

        var _pilotUnlockdArray = DatabaseManager.Instance.playerDataDictionary["PilotUnlocked"] as IList;
        _pilotUnlockdArray[pilotNo] = true;

        string _json = Json.Serialize(DatabaseManager.Instance.playerDataDictionary);
        DatabaseManager.Instance.SaveData("PlayerDataList", _json);

        SelectPilot.Instance.UnlockPilot(pilotNo);
        UpdateMedalsCount(pilotCost);

    }

    public void AddMadels(int medalCount)
    {
        // Reads the stored balance, adds the signed amount and saves it: 1000 + 300 gives 1300,
        // and 1000 + (-750) gives 250. Nothing here keeps the balance at or above zero, so callers
        // check first.
        totalmedalCount = int.Parse(DatabaseManager.Instance.playerDataDictionary["TotalMedals"] as string);

        totalmedalCount = totalmedalCount + medalCount;

        DatabaseManager.Instance.SaveValue("TotalMedals", totalmedalCount.ToString());

        medalText.text = totalmedalCount.ToString();

    }


    public void NotEnoughCoinPopup()
    {
        popUpType = PopupType.SelectionType;
        popupPanel.popupMessage.text = "You are short on coins!\n Visit store now?";
        popupPanel.gameObject.SetActive(true);

        popupPanel.yesButton.onClick.RemoveAllListeners();
        popupPanel.yesButton.onClick.AddListener(() =>
        {

            GameObject _panel = FindPanelByName("StorePanel");
            // The store opens on tab 3 with the medals switch. GetPowerUpsPopup uses tab 2 and the
            // power-ups switch, and shows the panel before switching.
            _panel.GetComponent<StorePanelController>().SwitchTogglePanel(3);
            _panel.GetComponent<ButtonSwitch>().OnMedalsButtonSwitch();
            ShowPanel(_panel);

        });
    }

    public void NotEnoughLvlPopup()
    {
        popUpType = PopupType.NonSelectionType;
        popupPanel.popupMessage.text = "You have not yet reached required Level for purchase!";
        popupPanel.gameObject.SetActive(true);
    }

    public void NotEnoughtCoinNonSelect()
    {
        popUpType = PopupType.NonSelectionType;
        popupPanel.popupMessage.text = "You don't have enough coins for purchase!";
        popupPanel.gameObject.SetActive(true);
    }

    public void MapPopup()
    {
        popUpType = PopupType.NonSelectionType;
        popupPanel.popupMessage.text = "Finish previous region to unlock this map!";
        popupPanel.gameObject.SetActive(true);
    }

    public void GetPowerUpsPopup()
    {
        // Stays true until the next Awake resets it.
        PowerUpsPopupShowed = true;
        popUpType = MainMenuUIController.PopupType.SelectionType;
        popupPanel.popupMessage.text = "You ran out of power-ups, would you like to get more?";
        popupPanel.gameObject.SetActive(true);

        popupPanel.yesButton.onClick.RemoveAllListeners();
        popupPanel.yesButton.onClick.AddListener(() =>
        {
            GameObject panel = FindPanelByName("StorePanel");
            ShowPanel(panel);
            panel.GetComponent<StorePanelController>().SwitchTogglePanel(2);
            panel.GetComponent<ButtonSwitch>().OnPowerupsButtonSwitch();
        });


        popupPanel.noButton.onClick.RemoveAllListeners();
        // The no button is rewired too, calling yesButtonCLK on the popup and then SelectPilot's
        // EnabelLoadingBar.
        popupPanel.noButton.onClick.AddListener(() =>
        {
            popupPanel.yesButtonCLK();
            SelectPilot.Instance.EnabelLoadingBar();
        });
    }

    public void UpdateMedalText()
    {
        var medalsCount = int.Parse(DatabaseManager.Instance.playerDataDictionary["TotalMedals"] as string);
        medalText.text = medalsCount.ToString();
    }

    public bool CheckMadelAvaliblitiy(int madel)
    {
        // An equal balance is enough: 500 medals buy a 500-medal pilot.
        if (totalmedalCount >= madel)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckAvaliblitiy(int pilotNo)
    {

        // Besides returning the answer, it opens the low-level popup itself when DogTagLevel is
        // below the pilot's requirement.
        var currentDogTagLevel = int.Parse(DatabaseManager.Instance.playerDataDictionary["DogTagLevel"] as string);

        var requieredLevel = 0;

        requieredLevel = PilotBalance.pilotUnlockLevelRequirements[pilotNo];

        if (currentDogTagLevel >= requieredLevel)
        {
            return true;
        }
        else
        {

            popUpType = PopupType.NonSelectionType;
            popupPanel.popupMessage.text = "You have not yet reached required Level for purchase!";
            popupPanel.gameObject.SetActive(true);

            return false;
        }
    }

    public void ShowLowLvlPopUp()
    {
        popUpType = PopupType.NonSelectionType;
        popupPanel.popupMessage.text = "You have not yet reached required Level for purchase!";
        popupPanel.gameObject.SetActive(true);

    }

    public void UpdateMedalsCount(int amount)
    {
        // Adds to the running TotalMedalsSpent total, not to the balance; UnlockPilots passes the
        // positive cost.
        int _totalMedalsSpent = int.Parse(DatabaseManager.Instance.playerDataDictionary["TotalMedalsSpent"] as string);
        _totalMedalsSpent = _totalMedalsSpent + amount;

        DatabaseManager.Instance.SaveValue("TotalMedalsSpent", _totalMedalsSpent.ToString());
    }
    public void ShowLeaderBoard()
    {
        SocialManager.Instance.CheckNCallFunction(SocialManager.ActionType.LeaderBoard);
    }

    public void AnalyticsButtonName(string buttonName)
    {
    }

    void CheckIfRewardReady()
    {
        var _timer = DatabaseManager.Instance.playerDataDictionary["NextRewardOpen"] as string;
        // Convert.ToDateTime parses with the current culture, and a null value becomes
        // DateTime.MinValue, so a missing or non-string entry shows the button. The comparison
        // uses local time.
        System.DateTime NewDate = System.Convert.ToDateTime(_timer);

        if (System.DateTime.Now >= NewDate)
        {
            everyDayButton.SetActive(true);
        }
        else
        {
            everyDayButton.SetActive(false);
        }
    }

    public enum PopupType
    {
        SelectionType,
        NonSelectionType,
        SelectionTypeExit,
    }
    public void DoYouWhatQuit()
    {
        // Ends the process at once instead of going through Application.Quit.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
}
