/*
 * Advances saved progress when a level is won, but only if the won level is the highest unlocked
 * one. For example, 12 unlocked with 12 selected saves 13 and 13, while 12 unlocked with 8
 * selected saves nothing. From 40 unlocked upward, it sets gameWon in PlayerPrefs, saves 40 and
 * leaves the selection unchanged. The next button is hidden when the resulting selection is 40, as
 * when 39 becomes 40.
 */
using MIVEFEN.Ads;
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour
{
    public TopPanel fullDogtag;
    public GameObject nextButton;

    private void OnEnable()
    {
        int levelUnlocked = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["LevelUnlocked"]);
        int selectedLevel = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["SelectedLevel"]);

        if (levelUnlocked > selectedLevel)
        {
            Debug.Log("DO NOTHING >>>>>> JUST PLAY NEXT LEVEL");
        }
        else
        {
            if (levelUnlocked >= 40)
            {
                PlayerPrefs.SetInt("gameWon", 1);
                levelUnlocked = 40;
            }
            else
            {
                levelUnlocked++;
                selectedLevel++;
            }
            DatabaseManager.Instance.SaveValue("LevelUnlocked", levelUnlocked.ToString());
            DatabaseManager.Instance.SaveValue("SelectedLevel", selectedLevel.ToString());
        }
        if (selectedLevel == 40)
        {
            nextButton.SetActive(false);
        }
    }
}
