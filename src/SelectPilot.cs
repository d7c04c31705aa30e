/*
 * Runs the pilot selection screen. It reads each pilot's unlocked flag and rank, plus the player's
 * medals and dog tag level, from DatabaseManager's player data dictionary. It compares these with
 * the PilotBalance tables and from that sets the texts, sprites and which buttons are enabled.
 * ChangePilot builds the panel for one pilot, and every unlock or upgrade path ends by calling it
 * again for selectedPilot. UpgradePilotNew checks the level and then the price, and either shows a
 * popup or passes the upgrade to MainMenuUIController. UpgradePilot applies an upgrade by raising
 * the rank, saving the whole dictionary and taking off the medals.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class SelectPilot : MonoBehaviour
{
    /// <summary>
    /// Set on every enable, so other code reaches the panel that is currently enabled.
    /// </summary>
    public static SelectPilot Instance;

    public PilotSpritesHandler[] pilotSprites;

    public Button[] pilotButtons;
    public GameObject[] pilotLocks;
    public Text[] txt_pilotLvlReq;
    public Button[] btn_pilotLvlReq;

    /// <summary>
    /// Index 0 is the level requirement slot and index 1 is the medal price slot. The same split
    /// holds for lvlMoneyButtons and lvlMoneyTexts.
    /// </summary>
    public Image[] lvlMoneyImages;
    public Button[] lvlMoneyButtons;
    /// <summary>
    /// Index 0 is the warning sprite, shown when a requirement is not met. Index 1 is the inactive
    /// sprite, shown when it is met.
    /// </summary>
    public Sprite[] lvlMoneySprites;
    public Text[] lvlMoneyTexts;
    public Text unlockUpgradeText;
    public Button unlockButton;
    public Image grayLock;
    public Button upgradeButton;
    public Sprite[] upgradeImages;

    public Button selectMission;

    public GameObject circleSelectPilot;


    //Info computing

    public List<string> heroNames;
    public List<string> heroAbilities;
    public List<string> mapDescriptions;

    public List<Sprite> planeImages;

    public Text heroName;
    public Text heroSuperPower;
    public Text heroRank;
    public Text mapDescription;

    public Image dmg_bar;

    public Image health_bar;

    public Image airplaneImage;

    [Range(0, 1)]
    public float dmgValue;
    [Range(0, 1)]
    public float healthValur;

    int dogTagLevel = 0;
    int totalMedals = 0;

    int selectedPilot;

    /// <summary>
    /// Points at the list inside the player data dictionary. UpgradePilot writes a rank into it and
    /// then serializes the dictionary, which is how the change gets saved.
    /// </summary>
    System.Collections.IList pilotUpgrades;

    public GameObject loadingBarPanel;

    public GameObject unlockFx;

    public Image startMission;

    public Sprite[] startMissionSprites;
    void OnEnable()
    {
        // The dog tag level is read only here, so it stays at its enable-time value until the
        // panel is enabled again.
        Instance = this;
        dogTagLevel = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["DogTagLevel"]);
        CheckPilotUnlocked();
        ChangePilot(PlayerPrefs.GetInt("pilotSelected", 0));


        SetPlane();
    }

    public void CheckPilotUnlocked()
    {

        // The saved values may be strings or boxed numbers and booleans. Convert.ToString followed
        // by a parse reads either form, for example "2" or a boxed 2 both give 2.
        var pilotUnlockedSave = (System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["PilotUnlocked"];

        pilotUpgrades = (System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"];

        // Exactly five pilots are handled, so the lock, button and sprite arrays need at least
        // five entries each.
        for (int i = 0; i < 5; i++)
        {
            bool isUnlocked = bool.Parse(System.Convert.ToString(pilotUnlockedSave[i]));
            if (isUnlocked)
            {
                pilotLocks[i].SetActive(false);
                btn_pilotLvlReq[i].gameObject.SetActive(false);
            }
            else
            {
                pilotLocks[i].SetActive(true);
                btn_pilotLvlReq[i].gameObject.SetActive(true);
            }
            // The button shows the sprite for the pilot's rank. Ranks go from 0 to 3, so each
            // PilotSpritesHandler needs an entry for every rank up to 3.
            pilotButtons[i].image.sprite = pilotSprites[i].pilotSprites[int.Parse(System.Convert.ToString(pilotUpgrades[i]))];
        }
    }



    public void ChangePilot(int pilotNumber) //select pilot
    {
        // The last pilot picked is kept in PlayerPrefs, and OnEnable reopens the panel on it.
        PlayerPrefs.SetInt("pilotSelected", pilotNumber);
        circleSelectPilot.transform.position = pilotButtons[pilotNumber].transform.position;
        selectedPilot = pilotNumber;

        var pilotUnlockedSave = (System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["PilotUnlocked"];
        pilotUpgrades = (System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"];

        heroName.text = heroNames[pilotNumber];

        // Shows the raw rank number, so a pilot at rank 2 reads "RANK - 2".
        heroRank.text = "RANK - " + System.Convert.ToString(pilotUpgrades[pilotNumber]);

        heroSuperPower.text = heroAbilities[pilotNumber];

        totalMedals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);

        bool isUnlocked = bool.Parse(System.Convert.ToString(pilotUnlockedSave[pilotNumber]));


        if (isUnlocked)
        {
            //Stuff to do if pilot unlocked

            DatabaseManager.Instance.SaveValue("SelectedPilot", (pilotNumber + 1).ToString());

            selectMission.interactable = true;
            startMission.color = Color.white;

            unlockUpgradeText.text = "RANK UP: Get passive boosts to your HP, EXP, abilities and rate of fire!";
            unlockUpgradeText.fontSize = 90;

            unlockButton.gameObject.SetActive(false);
            grayLock.gameObject.SetActive(false);
            unlockFx.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(true);

            btn_pilotLvlReq[pilotNumber].gameObject.SetActive(false);

            // Starts from the normal upgrade sprite. Either check below swaps it to the warning
            // sprite if its requirement is not met.
            upgradeButton.image.sprite = upgradeImages[1];

            // A rank below 3 means another upgrade is possible. The level and price tables are
            // indexed by [pilot, current rank].
            if (int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber])) < 3) //if pilot not upgraded to MAX upgrade
            {
                upgradeButton.enabled = true;
                // For example, if the table holds 5 for this pilot and rank and dogTagLevel is 4,
                // the level slot shows "LEVEL - 5" with the warning sprite and its button enabled.
                if (dogTagLevel < PilotBalance.pilotUpgradeLevelRequirement[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))])  //not enough level to upgrage
                {
                    lvlMoneyTexts[0].text = "LEVEL - " + PilotBalance.pilotUpgradeLevelRequirement[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))].ToString();
                    lvlMoneyImages[0].sprite = lvlMoneySprites[0];         //button with warning sign
                    upgradeButton.image.sprite = upgradeImages[0];         //button with warning sign
                    lvlMoneyButtons[0].enabled = true;
                }
                else
                {

                    Debug.Log("Not enough level ");
                    // When the requirement is met, the slot still shows the level but grey, and
                    // its button is disabled.
                    lvlMoneyButtons[0].enabled = false;
                    Debug.Log(lvlMoneyButtons[0].enabled + "   enabled state");
                    if (int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber])) < 3)
                    {
                        lvlMoneyTexts[0].text = "LEVEL - " + PilotBalance.pilotUpgradeLevelRequirement[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))].ToString();
                        lvlMoneyImages[0].sprite = lvlMoneySprites[1];   //button with un active state
                        lvlMoneyButtons[0].enabled = false;
                    }
                    else
                    {
                        upgradeButton.enabled = false;
                        lvlMoneyTexts[0].text = "MAX";
                        lvlMoneyTexts[1].text = "MAX";
                        lvlMoneyImages[0].sprite = lvlMoneySprites[1];
                        lvlMoneyButtons[0].enabled = false;
                        lvlMoneyButtons[1].enabled = false;
                        lvlMoneyImages[1].sprite = lvlMoneySprites[1];   //button with un active state
                    }

                }



                // The price check runs whatever the level check found, so both slots can warn at
                // the same time.
                if (totalMedals < PilotBalance.pilotUpgradesPrices[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))]) // not enough money to upgrade
                {
                    lvlMoneyTexts[1].text = PilotBalance.pilotUpgradesPrices[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))].ToString() + "$";
                    lvlMoneyImages[1].sprite = lvlMoneySprites[0];  //button with warning sign
                    // The slot button is enabled only in the warning state.
                    lvlMoneyButtons[1].enabled = true;
                    upgradeButton.image.sprite = upgradeImages[0];         //button with warning sign
                }
                else
                {
                    lvlMoneyTexts[1].text = PilotBalance.pilotUpgradesPrices[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))].ToString() + "$";
                    lvlMoneyImages[1].sprite = lvlMoneySprites[1];  //button with un active state
                    lvlMoneyButtons[1].enabled = false;
                }
            }
            else
            {
                // At rank 3 both slots read "MAX" and every upgrade control is switched off.
                upgradeButton.enabled = false;
                lvlMoneyTexts[0].text = "MAX";
                lvlMoneyTexts[1].text = "MAX";
                lvlMoneyImages[0].sprite = lvlMoneySprites[1];
                lvlMoneyImages[1].sprite = lvlMoneySprites[1];
                lvlMoneyButtons[0].enabled = false;
                lvlMoneyButtons[1].enabled = false;
            }
        }
        else
        {
            //Stuff to do if pilot isnt unlocked

            selectMission.interactable = false;
            // Half alpha greys out the start button while the pilot is locked.
            startMission.color = new Color(1, 1, 1, 0.5f);

            unlockUpgradeText.text = "UNLOCK PILOT";
            unlockUpgradeText.fontSize = 150;


            // The unlock requirements come from one-dimensional tables indexed only by pilot,
            // unlike the rank-indexed upgrade tables.
            if (dogTagLevel >= PilotBalance.pilotUnlockLevelRequirements[pilotNumber])
            {
                lvlMoneyImages[0].sprite = lvlMoneySprites[1];   //button with un active state
                lvlMoneyButtons[0].enabled = false;
            }
            else
            {
                lvlMoneyImages[0].sprite = lvlMoneySprites[0];   //button with warning sign
                lvlMoneyButtons[0].enabled = true;
            }


            lvlMoneyTexts[0].text = "LEVEL - " + PilotBalance.pilotUnlockLevelRequirements[pilotNumber].ToString();

            totalMedals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);
            Debug.Log("Total medals - " + totalMedals);
            Debug.Log("Unlock Price - " + PilotBalance.pilotUnlockPrices[pilotNumber]);
            if (totalMedals >= PilotBalance.pilotUnlockPrices[pilotNumber])
            {
                lvlMoneyImages[1].sprite = lvlMoneySprites[1];   //button with un active state
                lvlMoneyButtons[1].enabled = false;
            }
            else
            {
                lvlMoneyImages[1].sprite = lvlMoneySprites[0];   //button with warning sign
                lvlMoneyButtons[1].enabled = true;
            }

            lvlMoneyTexts[1].text = PilotBalance.pilotUnlockPrices[pilotNumber].ToString() + "$";

            upgradeButton.gameObject.SetActive(false);
            unlockButton.gameObject.SetActive(true);

            // The unlock button and its effect are switched on only when both the level and the
            // medal checks pass. The grey lock is shown either way.
            if (totalMedals >= PilotBalance.pilotUnlockPrices[pilotNumber] && dogTagLevel >= PilotBalance.pilotUnlockLevelRequirements[pilotNumber])
            {
                grayLock.gameObject.SetActive(true);
                unlockFx.gameObject.SetActive(true);
                unlockButton.enabled = true;
            }
            else
            {
                grayLock.gameObject.SetActive(true);
                unlockFx.gameObject.SetActive(false);
                unlockButton.enabled = false;
            }
        }
        Debug.Log(lvlMoneyButtons[0].enabled + "   enabled state");
    }

    /// <summary>
    /// Refreshes the pilot's portrait sprite and the small requirement badge. The badge shows the
    /// required level while the player is below it, "UP" when the next rank can be reached, and
    /// "MAX" at rank 3.
    /// </summary>
    public void CheckUpgrade(int pilotNumber)
    {
        Debug.Log(pilotUpgrades[pilotNumber] + " Pilot upgr");
        // Uses the cached pilotUpgrades, so CheckPilotUnlocked or ChangePilot must have loaded it
        // beforehand.
        pilotButtons[pilotNumber].image.sprite = pilotSprites[pilotNumber].pilotSprites[int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))];

        if (int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber])) < 3)
        {
            if (dogTagLevel < PilotBalance.pilotUpgradeLevelRequirement[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))])
            {
                txt_pilotLvlReq[pilotNumber].text = PilotBalance.pilotUpgradeLevelRequirement[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))].ToString();
                btn_pilotLvlReq[pilotNumber].enabled = false;
            }
            else if (int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber])) < 3)
            {
                txt_pilotLvlReq[pilotNumber].text = "UP";
                btn_pilotLvlReq[pilotNumber].enabled = true;
            }
            else
            {
                txt_pilotLvlReq[pilotNumber].text = "MAX";
                btn_pilotLvlReq[pilotNumber].enabled = false;
            }
        }
        else
        {
            txt_pilotLvlReq[pilotNumber].text = "MAX";
            btn_pilotLvlReq[pilotNumber].enabled = false;
        }
    }

    public void SelectPilotButton(int pilotNumber)  //button select pilotg
    {
        Debug.Log("Selecting pilot number - " + pilotNumber);
        // Saves the number exactly as passed, with no +1 step, unlike ChangePilot.
        selectMission.interactable = true;

        selectMission.gameObject.SetActive(true);

        DatabaseManager.Instance.SaveValue("SelectedPilot", (pilotNumber).ToString());

    }

    /// <summary>
    /// Reloads every pilot's lock state from the saved data and then rebuilds the panel for the
    /// pilot currently selected.
    /// </summary>
    public void UnlockPilot(int pilotNumber)  //unlock player
    {
        CheckPilotUnlocked();
        ChangePilot(selectedPilot);
    }

    public void UpgradedPilot()
    {
        ChangePilot(selectedPilot);
    }

    /// <summary>
    /// MainMenuUIController.BuyPilots carries out the purchase itself.
    /// </summary>
    public void UnlockPilotNew()  //unlock player
    {
        MainMenuUIController.Instance.BuyPilots(selectedPilot);
    }

    /// <summary>
    /// Reads the rank and medals again from saved data before checking. The level check comes
    /// first, so a player who is short on both sees only the low-level popup.
    /// </summary>
    public void UpgradePilotNew()
    {
        pilotUpgrades = (System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"];
        totalMedals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);
        if (dogTagLevel < PilotBalance.pilotUpgradeLevelRequirement[selectedPilot, int.Parse(System.Convert.ToString(pilotUpgrades[selectedPilot]))])
        {
            MainMenuUIController.Instance.ShowLowLvlPopUp();
            return;
        }
        if (totalMedals < PilotBalance.pilotUpgradesPrices[selectedPilot, int.Parse(System.Convert.ToString(pilotUpgrades[selectedPilot]))])
        {
            MainMenuUIController.Instance.NotEnoughCoinPopup();
            return;
        }
        // MainMenuUIController.UpgradePilot carries out the upgrade once both checks pass.
        MainMenuUIController.Instance.UpgradePilot(selectedPilot);
    }

    public void UpgradePilot(int pilotNumber) //upgrade pilot
    {
        int totalMedals = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);
        // The price comes from the current rank. For example, at rank 1 the cost is
        // pilotUpgradesPrices[pilot, 1].
        int costForUpgrade = PilotBalance.pilotUpgradesPrices[pilotNumber, int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]))];
        if (costForUpgrade <= totalMedals)     //Check for free upgrade
        {
            int currentUpgrade = int.Parse(System.Convert.ToString(pilotUpgrades[pilotNumber]));

            Debug.Log(currentUpgrade + "prev upgr");
            // Writes a boxed int into the dictionary's list, which then serializes as a number.
            // Readers parse through Convert.ToString, so they accept it.
            pilotUpgrades[pilotNumber] = currentUpgrade + 1;

            string json = MiniJSON.Json.Serialize(DatabaseManager.Instance.playerDataDictionary);
            // The new rank is saved as part of the whole dictionary before the medals are taken
            // off.
            DatabaseManager.Instance.SaveData("PlayerDataList", json);

            Debug.Log(pilotUpgrades[pilotNumber] + "cur upgrade");

            // For example, 500 medals and a cost of 200 leave 300, which is then saved as the
            // string "300".
            totalMedals -= costForUpgrade;
            DatabaseManager.Instance.SaveValue("TotalMedals", totalMedals.ToString());

            MainMenuUIController.Instance.UpdateMedalText();
            // Reloads the lock states and the portrait sprites, then rebuilds the panel so the new
            // rank and the next price are shown.
            CheckPilotUnlocked();
            ChangePilot(selectedPilot);

        }
        else
        {
            Debug.Log("Not enought coins");
            StartCoroutine(ShowNotEnoughCoins());
        }    //Upgrade not avaliable
    }

    IEnumerator ShowNotEnoughCoins()
    {
        // The popup opens after a short yield instead of straight away.
        yield return Yielders.Get(0.01f);
        MainMenuUIController.Instance.NotEnoughCoinPopup();
    }

    public void SetPlane()
    {
        // The tier the map screen chose picks both the description and the plane image, so both
        // lists need an entry for every tier used.
        mapDescription.text = mapDescriptions[TierChanger.tier];
        airplaneImage.sprite = planeImages[TierChanger.tier];
        SetBars();
    }

    void SetBars()
    {
        // Tiers outside 0 to 3 keep these 0.3 fill values.
        float health = 0.3f;
        float dmg = 0.3f;
        switch (TierChanger.tier)
        {
            case 0:
                dmg = 0.35f;
                health = 0.35f;
                break;
            case 1:
                dmg = 0.55f;
                health = 0.3f;
                break;
            case 2:
                dmg = 0.7f;
                health = 0.5f;
                break;
            case 3:
                dmg = 0.9f;
                health = 1f;
                break;
        }

        health_bar.fillAmount = health;
        dmg_bar.fillAmount = dmg;
    }

    public void EnabelLoadingBar()
    {
        DatabaseManager.Instance.GetLevelDetails();
        loadingBarPanel.SetActive(true);
    }
    /// <summary>
    /// If all three power-up counts are zero, the power-ups popup is offered instead of starting
    /// the load, as long as it has not been shown yet. Otherwise loading starts straight away.
    /// </summary>
    public void EnableLoadingBarWithPowerUpsCheck()
    {
        int B_17Count = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["B-17Count"]);
        int AGMCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["AGMCount"]);
        int DBCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["DBCount"]);
        if(B_17Count == 0 && AGMCount == 0 && DBCount == 0 && !MainMenuUIController.Instance.PowerUpsPopupShowed) 
        {
            MainMenuUIController.Instance.GetPowerUpsPopup();
        }
        else
        {
            EnabelLoadingBar();
        }
     }
}

/// <summary>
/// A wrapper class lets each pilot's sprite array, indexed by rank, be set in the inspector as one
/// element of pilotSprites.
/// </summary>
[System.Serializable]
public class PilotSpritesHandler
{
    public Sprite[] pilotSprites;
}
