/*
 * Runs the store screen, which has pilot, power-up and medal bundle tabs. OnEnable reads the
 * player data to set the unlocked overlays, power-up counts and the new-item mark, then opens the
 * medal bundle tab. Power-ups bought with medals go through BuyPowerUps, which sets powerCost and
 * checks the balance. A confirmation popup then calls a Purchased method only when yes is clicked,
 * and that method spends powerCost through AddMadels and adds 3 to the stored count. Real-money
 * items first pass a network check in NetCheckAndLogin and then go to IAP.BuyButton.
 * UnlockAllPilots and BuyPernamentBoost apply the unlocks for those items.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class StorePanelController : MonoBehaviour
{
    public GameObject pilotPanel, powerUpPanel, medalBundlePanel, exclamationMark;
    public Text medalText, bSeventeenText, agmText, diveBombText;
    public GameObject pilotsUnlockedOverlay;
    public GameObject permaBoostUnlockedOverlay;

    /// <summary>
    /// Cached medal balance used by CheckMadelAvaliblitiy; it is refreshed in OnEnable and on every
    /// AddMadels call.
    /// </summary>
    int totalmedalCount;
    /// <summary>
    /// powerCost is shared between BuyPowerUps and the Purchased method that the popup calls later,
    /// so it must hold the chosen item's cost until yes is clicked.
    /// </summary>
    int pilotCost, powerCost, itemsBought;

    public GameObject loadingPanel;
    public IAP iap;

    private void OnEnable()
    {
        IList pilotsUnlocked = (IList)DatabaseManager.Instance.playerDataDictionary["PilotUnlocked"];
        bool allPilotsUnlocked = true;

        // Each entry is converted to a string and then parsed, so both bool values and
        // "true"/"false" strings are accepted. An empty list counts as all unlocked.
        for (int i = 0; i < pilotsUnlocked.Count; i++)
        {
            if (!(bool.Parse(System.Convert.ToString(pilotsUnlocked[i]))))
            {
                allPilotsUnlocked = false;
            }
        }
        // Overlays are only switched on here, never off.
        if (allPilotsUnlocked)
        {
            pilotsUnlockedOverlay.SetActive(true);
        }

        // A stored value that does not parse as a bool makes this throw.
        if (bool.Parse(DatabaseManager.Instance.GetValue("PernamentBoost")))
        {
            permaBoostUnlockedOverlay.SetActive(true);
        }

        totalmedalCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);

        bSeventeenText.text = "x" + (string)DatabaseManager.Instance.playerDataDictionary["B-17Count"];
        agmText.text = "x" + (string)DatabaseManager.Instance.playerDataDictionary["AGMCount"];
        diveBombText.text = "x" + (string)DatabaseManager.Instance.playerDataDictionary["DBCount"];

        itemsBought = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["BoughtItemsInShop"]);

        // The new-item mark is hidden once any shop item has been bought; nothing here shows it
        // again.
        if (itemsBought > 0)
        {
            Debug.Log(itemsBought + " Items bought");
            exclamationMark.SetActive(false);
        }
        SwitchTogglePanel(3);
    }

    private void Start()
    {
        iap = IAP.Instance;
        iap.storePanel = this.gameObject;
    }

    /// <summary>
    /// Shows exactly one tab for 1, 2 or 3; any other number leaves the tabs as they are.
    /// </summary>
    public void SwitchTogglePanel(int panelNumber)
    {
        switch (panelNumber)
        {
            case 1:
                pilotPanel.SetActive(true);
                powerUpPanel.SetActive(false);
                medalBundlePanel.SetActive(false);
                break;
            case 2:
                pilotPanel.SetActive(false);
                powerUpPanel.SetActive(true);
                medalBundlePanel.SetActive(false);
                break;
            case 3:
                pilotPanel.SetActive(false);
                powerUpPanel.SetActive(false);
                medalBundlePanel.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reads the stored total rather than the cache, so changes saved elsewhere are kept. A
    /// negative count spends medals: with 1000 stored, AddMadels(-650) saves and shows 350. The
    /// balance itself is not checked here; BuyPowerUps checks it before the popup.
    /// </summary>
    public void AddMadels(int medalCount)
    {
        totalmedalCount = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["TotalMedals"]);
        totalmedalCount += medalCount;
        DatabaseManager.Instance.SaveValue("TotalMedals", totalmedalCount.ToString());
        medalText.text = totalmedalCount.ToString();
    }

    public void BuyPowerUps(int powerUp)
    {
        // Costs: 1 is 650, 2 is 450 and 3 is 750. Any other value keeps powerCost from the
        // previous call.
        if (powerUp == 1)
        {
            powerCost = 650;
        }
        else if (powerUp == 2)
        {
            powerCost = 450;
        }
        else if (powerUp == 3)
        {
            powerCost = 750;
        }

        // The check uses the cached balance, and an equal balance is enough: 650 medals buys the
        // 650 item.
        if (CheckMadelAvaliblitiy(powerCost))
        {
            PowerupPurchaseConformPopup(powerUp);
        }
        else
        {
            NotEnoughCoinPopup();
        }
    }

    public void PowerupPurchaseConformPopup(int powerup)
    {
        MainMenuUIController.Instance.popUpType = MainMenuUIController.PopupType.SelectionType;
        // Earlier popup actions are removed so that yes runs only this purchase. Power-up 1 maps
        // to PurchasedB7teen, 2 to PurchasedDiveBomb, and any other value to PurchasedAGM.
        MainMenuUIController.Instance.popupPanel.yesButton.onClick.RemoveAllListeners();
        if (powerup == 1)
        {
            MainMenuUIController.Instance.popupPanel.popupMessage.text = "Do you want to purchase B-29 call?";
            MainMenuUIController.Instance.popupPanel.yesButton.onClick.AddListener(() =>
            {
                PurchasedB7teen();
            });
        }
        else if(powerup == 2)
        {
            MainMenuUIController.Instance.popupPanel.popupMessage.text = "Do you want to purchase squadron?";
            MainMenuUIController.Instance.popupPanel.yesButton.onClick.AddListener(() =>
            {
                PurchasedDiveBomb();
            });
        }
        else
        {
            MainMenuUIController.Instance.popupPanel.popupMessage.text = "Do you want to purchase shield?";
            MainMenuUIController.Instance.popupPanel.yesButton.onClick.AddListener(() =>
            {
                PurchasedAGM();
            });
        }
        MainMenuUIController.Instance.popupPanel.gameObject.SetActive(true);
    }

    void PurchasedDiveBomb()
    {
        // Each purchase adds 3 to its stored count, so "2" becomes "5". The label and the saved
        // value stay in step, and powerCost is then passed to
        // MainMenuUIController.UpdateMedalsCount.
        AddMadels(-powerCost);

        int currentBombs = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["DBCount"]);
        currentBombs += 3;
        diveBombText.text = "x" + currentBombs.ToString();
        DatabaseManager.Instance.SaveValue("DBCount", currentBombs.ToString());
        MainMenuUIController.Instance.UpdateMedalsCount(powerCost);
    }

    void PurchasedAGM()
    {
        AddMadels(-powerCost);

        int currentAGMs = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["AGMCount"]);
        currentAGMs += 3;
        agmText.text = "x" + currentAGMs.ToString();
        DatabaseManager.Instance.SaveValue("AGMCount", currentAGMs.ToString());
        MainMenuUIController.Instance.UpdateMedalsCount(powerCost);
    }

    void PurchasedB7teen()
    {
        AddMadels(-powerCost);

        int currentB17s = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["B-17Count"]);
        currentB17s += 3;
        bSeventeenText.text = "x" + currentB17s.ToString();
        DatabaseManager.Instance.SaveValue("B-17Count", currentB17s.ToString());
        MainMenuUIController.Instance.UpdateMedalsCount(powerCost);
    }

    public void NotEnoughCoinPopup()
    {
        MainMenuUIController.Instance.NotEnoughCoinPopup();
    }

    public bool CheckMadelAvaliblitiy(int decreseMadel)
    {
        if (totalmedalCount >= decreseMadel)
        {
            return true;
        }
        return false;
    }

    private void AnalyticsEvent(string type, string status)
    {
    }

    public void OnPurchageButtonClicked(string value)
    {
        StartCoroutine(NetCheckAndLogin(value));
    }

    

    /// <summary>
    /// Waits for a web request to a public site to finish. Only a response without an error
    /// forwards the button: cash1 to cash5 map to indices 0 to 4, perma50% to 5 and pilots to 6.
    /// Any other string does nothing.
    /// </summary>
    IEnumerator NetCheckAndLogin(string buttonType)
    {
        WWW googleURLCheck = new WWW("http://www.google.com");
        yield return googleURLCheck;

        if (googleURLCheck.error == null)
        {
            switch (buttonType)
            {
                case "cash1":
                    iap.BuyButton(0);
                    break;

                case "cash2":
                    iap.BuyButton(1);
                    break;

                case "cash3":
                    iap.BuyButton(2);
                    break;

                case "cash4":
                    iap.BuyButton(3);
                    break;

                case "cash5":
                    iap.BuyButton(4);
                    break;

                case "perma50%":
                    iap.BuyButton(5);
                    break;

                case "pilots":
                    iap.BuyButton(6);
                    break;
            }
        }
        else
        {
            // On failure the loading panel is hidden and a one-button popup reports the failed
            // connection.
            loadingPanel.SetActive(false);
            MainMenuUIController.Instance.popUpType = MainMenuUIController.PopupType.NonSelectionType;
            MainMenuUIController.Instance.popupPanel.yesButton.onClick.RemoveAllListeners();
            MainMenuUIController.Instance.popupPanel.popupMessage.text = "Connection failed!";
            MainMenuUIController.Instance.popupPanel.yesButton.onClick.AddListener(() =>
            {
                MainMenuUIController.Instance.popupPanel.yesButtonCLK();
            });
            MainMenuUIController.Instance.popupPanel.gameObject.SetActive(true);
        }
    }

    #region On Purchasing method
    public void UnlockAllPilots()
    {
        IList unlocked = (IList)DatabaseManager.Instance.playerDataDictionary["PilotUnlocked"];
        IList pilotUpgrades = (IList)DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"];

        // Sets the first five entries, so both lists need at least five items. Pilots are marked
        // unlocked and their upgrades set to 3 inside the dictionary's own lists.
        for (int i = 0; i < 5; i++)
        {
            unlocked[i] = true;
            pilotUpgrades[i] = 3;
        }
        // The whole dictionary is saved as JSON under PlayerDataList so that the in-place list
        // changes are persisted.
        string jsonData = MiniJSON.Json.Serialize(DatabaseManager.Instance.playerDataDictionary);
        DatabaseManager.Instance.SaveData("PlayerDataList", jsonData);

        // itemsBought counts up from the value read in OnEnable.
        itemsBought++;
        DatabaseManager.Instance.SaveValue("BoughtItemsInShop", itemsBought.ToString());
        exclamationMark.SetActive(false);

        pilotsUnlockedOverlay.SetActive(true);
    }

    public void BuyPernamentBoost()
    {
        bool pernValue = bool.Parse((string)DatabaseManager.Instance.playerDataDictionary["PernamentBoost"]);
        Debug.Log(pernValue + " pern boost");
        // Only the first purchase takes effect; later calls only log.
        if (!pernValue)
        {
            itemsBought++;
            Debug.Log("BuyPernamentBoost");
            DatabaseManager.Instance.SaveValue("BoughtItemsInShop", itemsBought.ToString());
            exclamationMark.SetActive(false);
            DatabaseManager.Instance.SaveValue("PernamentBoost", "true");
            Debug.Log(bool.Parse((string)DatabaseManager.Instance.playerDataDictionary["PernamentBoost"]));
            permaBoostUnlockedOverlay.SetActive(true);
        }
        else
        {
            Debug.Log("Pernament boost was bought!");
        }
    }
    #endregion

}
