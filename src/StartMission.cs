/*
 * Shows and edits the unlocked level and dog tag level through sliders. OnEnable loads both values
 * from the player data into the sliders, and ValueUpdate writes the slider values back as text and
 * saves them. ResetButton wipes all saved data, rebuilds the defaults and reloads the first scene.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class StartMission : MonoBehaviour
{
    public Transform loadingLevelbar;
    public Slider levelUnlock, enemyCount, levelDistance, dogtagLevel;
    public Text levelUnlockText, count, distance, dogtag;

    public void StartButton()
    {
        loadingLevelbar.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        GetDataFromDatabase();
    }

    private void GetDataFromDatabase()
    {
        // The stored values are strings; a value that is not a number makes Parse throw.
        levelUnlock.value = float.Parse((string)DatabaseManager.Instance.playerDataDictionary["LevelUnlocked"]);
        dogtagLevel.value = int.Parse((string)DatabaseManager.Instance.playerDataDictionary["DogTagLevel"]);
    }

    public void ValueUpdate()
    {
        // The slider value is truncated toward zero, so 7.8 is shown and saved as "7"; the saved
        // string is the displayed text.
        levelUnlockText.text = ((int)levelUnlock.value).ToString();
        dogtag.text = ((int)dogtagLevel.value).ToString();
        DatabaseManager.Instance.SaveValue("LevelUnlocked", levelUnlockText.text);
        DatabaseManager.Instance.SaveValue("DogTagLevel", dogtag.text);
    }

    public void ResetButton()
    {
        PlayerPrefs.DeleteAll();

        DatabaseManager.Instance.CreateDefaultPlayerDetails();
        GetDataFromDatabase();
        // Index 0 is the first scene in the build settings.
        SceneManager.LoadScene(0);
    }
}
