/*
 * Handles the pause menu's buttons: resume, restart, quit to the menu, and replay with an adjusted
 * level. Every path except resume sets GameUIController's levelName and clears the pause flag. It
 * then either shows the loading panel at once or, when AdManager.ShowInGameAd returns true, waits
 * for the interstitial's closed event. EnableLoader and RemoveLoaderFromEvents are subscribed as a
 * pair on that event, so the loader appears once the ad closes. Both handlers then unsubscribe, so
 * they do not fire again on later ads.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static reference to the last instance that woke, set in Awake.
    /// </summary>
    public static PauseMenu Instance;
    public GameObject LoadingProgressPanel, settingPanel;

    void Awake()
    {
        Instance = this;
        // Falls back to the object tagged LoadingBar when no panel was assigned in the inspector.
        if (LoadingProgressPanel == null)
        {
            LoadingProgressPanel = GameObject.FindGameObjectWithTag("LoadingBar");
        }
    }

    public void PauseMenuSelection(int _index)
    {
        switch (_index)
        {
            case 1:
                // Resume undoes UIGamePlay.PauseGame: it sets time back to normal speed, hides
                // this menu and unmutes the alarm sounds.
                GameUIController.Instance.isGamePause = false;
                Time.timeScale = 1;
                this.gameObject.SetActive(false);
                foreach (AudioSource source in PowerUpManager.Instance.alarmSounds)
                {
                    source.mute = false;
                }
                break;
            case 2:
                GameUIController.Instance.isGamePause = false;
                GameUIController.Instance.levelName = "GamePlay";
                // Time is restored before any scene change because Unity keeps Time.timeScale
                // across scene loads.
                Time.timeScale = 1;
                // On the ad path this menu stays visible until the interstitial closes and
                // EnableLoader hides it.
                if (AdManager.ShowInGameAd())
                {  
                    MIVEFEN.Ads.AdManagerBase<AdManager>.InterstitialClosedEvent += EnableLoader;
                    MIVEFEN.Ads.AdManagerBase<AdManager>.InterstitialClosedEvent += RemoveLoaderFromEvents;
                }
                else
                {
                    LoadingProgressPanel.SetActive(true);
                    this.gameObject.SetActive(false);
                }
                    break;
            case 3:
                GameUIController.Instance.isGamePause = false;
                GameUIController.Instance.levelName = "Menu";
                Time.timeScale = 1;
                // The panel reference is looked up again here in case the assigned object has
                // since been destroyed.
                if (LoadingProgressPanel == null)
                {
                    LoadingProgressPanel = GameObject.FindGameObjectWithTag("LoadingBar");
                }
                if (AdManager.ShowInGameAd())
                {
                    MIVEFEN.Ads.AdManagerBase<AdManager>.InterstitialClosedEvent += EnableLoader;
                    MIVEFEN.Ads.AdManagerBase<AdManager>.InterstitialClosedEvent += RemoveLoaderFromEvents;
                }
                else
                {
                    LoadingProgressPanel.SetActive(true);
                    this.gameObject.SetActive(false);
                }
                    break;
            case 4:
                // Replay: when the selected level equals the highest unlocked level and is below
                // 40, the selection steps back one. For example, selected 12 with 12 unlocked
                // saves 11; selected 11 with 12 unlocked saves 11 unchanged; at 40 nothing
                // changes. It then reuses case 2 to go to GamePlay.
                int levelUnlocked = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["LevelUnlocked"]);
                int selectedLevel = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["SelectedLevel"]);
                if (selectedLevel < 40)
                {
                    if (selectedLevel == levelUnlocked)
                    {
                        selectedLevel--;
                    }
                }
                DatabaseManager.Instance.SaveValue("SelectedLevel", selectedLevel.ToString());
                PauseMenuSelection(2);
                break;
            default:
                break;
        }
    }

    public void EnableLoader()
    {
        if (LoadingProgressPanel == null)
        {
            LoadingProgressPanel = GameObject.FindGameObjectWithTag("LoadingBar");
        }
        LoadingProgressPanel.SetActive(true);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Removing both handlers here, inside the event itself, makes the pair one-shot.
    /// </summary>
    public void RemoveLoaderFromEvents()
    {
        MIVEFEN.Ads.AdManagerBase<AdManager>.InterstitialClosedEvent -= EnableLoader;
        MIVEFEN.Ads.AdManagerBase<AdManager>.InterstitialClosedEvent -= RemoveLoaderFromEvents;
    }

    public void PopUpSettings()
    {
        settingPanel.SetActive(true);
    }

    public void CloseSettings()
    {
        settingPanel.SetActive(false);
    }
}
