/*
 * Runs the revive offer after the player's ship goes down. On enable it finds the ship and reads
 * the revive price for the selected level. The player can either pay that many medals or watch a
 * rewarded video. Both routes end in Revive, which raises the price for next time, hides the
 * game-over panels, restores health, resources and time, and grants three seconds of immortality.
 * Medal spending is saved through DatabaseManager, both the new balance and the running total
 * spent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReviveNPlay : MonoBehaviour
{
    public Slider progressHelthBar;
    public Transform startPoint, planeCircle;
    public GameObject gameOverPanel;
    public TopPanel topBar;
    public GameObject reviveAndPlayPanel;
    public Text reviveCostText;
    public GraphicRaycaster raycaster;

    PlayerController player;
    GameObject playerShip;
    /// <summary>
    /// The real base price per level comes from BalanceChanger. This 500 holds only until OnEnable
    /// overwrites it.
    /// </summary>
    int reviveCost = 500;
    /// <summary>
    /// Counts price raises. It is not reset on enable, so at most five raises happen over the
    /// component's lifetime.
    /// </summary>
    int noOfRevival = 0;

    private void OnEnable()
    {
        playerShip = GameObject.FindWithTag("Player");
        // SelectedLevel is stored 1-based as a string; subtracting one makes it an index into the
        // cost table, so level 1 reads entry 0. Each enable resets the price to this base.
        reviveCost = BalanceChanger.reviveCost[int.Parse(DatabaseManager.Instance.playerDataDictionary["SelectedLevel"] as string) - 1];
        Debug.Log("Revive cost is - " + reviveCost);
        reviveCostText.text = reviveCost.ToString();
    }

    public void ReviveBtnClk()
    {
        int totalMedals = int.Parse(DatabaseManager.Instance.playerDataDictionary["TotalMedals"] as string);
        
        // An exact balance is enough: 500 medals pay a 500 price and leave 0.
        if (totalMedals >= reviveCost)
        {
            //If medals are available to revive deduct it and call UpdateMedalsCount()
            totalMedals = totalMedals - reviveCost;
            topBar.madelCountText.text = totalMedals.ToString ();
            DatabaseManager.Instance.SaveValue("TotalMedals", totalMedals.ToString());
            // The deduction and the spent total both use the price before Revive raises it, so
            // these steps must run before Revive.
            UpdateMedalsCount(reviveCost);
            Revive();
        }
        else
        {
            //Else show popup saying no medals available
            GameUIController.Instance.popupType = GameUIController.PopupType.NonSelectionType;
            GameUIController.Instance.popups.popupMessage.text = "You don't have enough medals.";
            GameUIController.Instance.popups.gameObject.SetActive(true);
            // Earlier listeners are cleared, so repeated failures leave one handler on the yes
            // button.
            GameUIController.Instance.popups.yesButton.onClick.RemoveAllListeners();
            GameUIController.Instance.popups.yesButton.onClick.AddListener(() => { GameUIController.Instance.popups.yesButtonCLK(); });
        }
    }

    GameObject _watchAdButtonToDisable;

    /// <summary>
    /// The close handler is added before the video is requested, so it is in place when the close
    /// arrives. While the video shows, the raycaster is off and the UI takes no clicks.
    /// </summary>
    public void ShowAdToReviveDestroyCaller(GameObject toDestroy)
    {
        _watchAdButtonToDisable = toDestroy;
        MIVEFEN.Ads.AdManagerBase<AdManager>.RewardedVideoClosedEvent += ReviveAfterVideoAdAndDestroyCaller;
        if (AdManager.Instance.TryShowRewardedVideo())
        {
            raycaster.enabled = false;
        }
        else
        {
            // No video showed, so no close will come to remove the handler.
            MIVEFEN.Ads.AdManagerBase<AdManager>.RewardedVideoClosedEvent -= ReviveAfterVideoAdAndDestroyCaller;
        }
    }

    /// <summary>
    /// Runs on every rewarded-video close. It turns the UI back on and removes itself, so one
    /// subscription handles one close. Only an earned reward revives the player, and only then is
    /// the watch-ad button hidden.
    /// </summary>
    private void ReviveAfterVideoAdAndDestroyCaller(bool rewardEarned)
    {
        raycaster.enabled = true;
        MIVEFEN.Ads.AdManagerBase<AdManager>.RewardedVideoClosedEvent -= ReviveAfterVideoAdAndDestroyCaller;
        if (!rewardEarned) return;

        Revive();
        _watchAdButtonToDisable.SetActive(false);
    }

    /// <summary>
    /// Both revive routes end here. On each of the first five revives, the price is multiplied by
    /// the level's rate: with price 500 and rate 1.5, the next revive costs 750, then 1125. Later
    /// revives keep the last price.
    /// </summary>
    void Revive()
    {
        if (noOfRevival < 5)
        {
            float reviveCostIncreaseRate = BalanceChanger.reviveMultCost[int.Parse(DatabaseManager.Instance.playerDataDictionary["SelectedLevel"] as string) - 1];
            reviveCost = Mathf.RoundToInt(reviveCost * reviveCostIncreaseRate);
            noOfRevival++;
        }
        //Update On Screen Text
        reviveCostText.text = reviveCost.ToString();
        reviveAndPlayPanel.SetActive(false);
        // The PlayerController is read from the ship found in OnEnable, so that lookup must have
        // found a Player-tagged object.
        player = playerShip.GetComponent<PlayerController>();
        player.smoke.SetActive(false);
        player.bigSmoke.SetActive(false);
        gameOverPanel.SetActive(false);

        //Start Player At Center on Revive
        player.playerTouchObject.SetActive(true);

        //Set Player Helth
        player.playerHelth = BalanceChanger.playerPlaneHP[int.Parse(DatabaseManager.Instance.playerDataDictionary["SelectedLevel"] as string) - 1];
        // Health goes back to the level's full value from BalanceChanger, and the progress bar
        // below is set to match.
        player.isHealthLow = false;
        playerShip.SetActive(true);
        //Set Required Pause bools 
        GameUIController.Instance.isGamePause = false;
                
        NewMoveTo();
        
        //Set Progress Bar 
        progressHelthBar.value = player.playerHelth;

        //Retore oil & Water
        PowerUpManager.Instance.foodResource = 100f;
        // All three resources are refilled to 100 and their bars drawn full.
        PowerUpManager.Instance.oilResource = 100f;
        PowerUpManager.Instance.waterResource = 100f;
        GameUIController.Instance.waterResourceBar.fillAmount = 1f;
        GameUIController.Instance.foodResourceBar.fillAmount = 1f;
        GameUIController.Instance.oilResourceBar.fillAmount = 1f;
        GameUIController.Instance.isGameOver = false;
        // Setting time scale back to 1 lets the game run again after the game-over state.
        Time.timeScale = 1;
        topBar.gameObject.SetActive(false);

        // The ship ignores damage for three seconds: SetPlayerImmortalForTime sets
        // isPlayerImmortal, waits, then clears it.
        StartCoroutine(SetPlayerImmortalForTime(3f));
    }

    void NewMoveTo()
    {
        player.playerTouchObject.SetActive(true);       
    }
    IEnumerator SetPlayerImmortalForTime(float time)
    {
        player.isPlayerImmortal = true;
        yield return Yielders.Get(time);
        player.isPlayerImmortal = false;
    }

    /// <summary>
    /// Moves the ship toward planeCircle at 20 units per second, one step per frame, restarting
    /// itself each frame. Once within 0.2 units it enables touch control.
    /// </summary>
    IEnumerator MoveToResetPoint()
    {
        yield return Yielders.Get(0f);

        playerShip.transform.position = Vector3.MoveTowards(playerShip.transform.position, planeCircle.transform.position, Time.deltaTime * 20);
        Vector3 distance = playerShip.transform.position - planeCircle.transform.position;
        if (distance.magnitude < 0.2f)
        {
            player.playerTouchObject.SetActive(true);
            Debug.Log("START NOW");
        }

        else
        {
            StartCoroutine(MoveToResetPoint());
        }
    }

    /// <summary>
    /// Adds amount to the saved TotalMedalsSpent total, which is read and written back as a string.
    /// </summary>
    public void UpdateMedalsCount(int amount)
    {
        int medalsSpent = int.Parse(DatabaseManager.Instance.playerDataDictionary["TotalMedalsSpent"] as string);
        medalsSpent += amount;
        DatabaseManager.Instance.SaveValue("TotalMedalsSpent", medalsSpent.ToString());

    }
}
