/*
 * Drives the settings panel. It shows which side the gameplay controls sit on, lets the player
 * switch that side, and offers a confirmed reset of all progress. The side is stored as GameplayUI
 * in the player data, and sprite index 1 marks the selected side.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class SettingUIPanel : MonoBehaviour
{

    public Text loginLogoutText;
    public Image leftImage, rightImage;
    public Sprite[] leftSprites, rightSprites;
    private void OnEnable()
    {
        string GameUIPosition = (string)DatabaseManager.Instance.playerDataDictionary["GameplayUI"];
        // Any value other than "left" is shown as the right side.
        if (GameUIPosition == "left")
        {
            leftImage.sprite = leftSprites[1];
            rightImage.sprite = rightSprites[0];
        }
        else
        {
            leftImage.sprite = leftSprites[0];
            rightImage.sprite = rightSprites[1];
        }
    }
    
    public void ResetButton()
    {
        MainMenuUIController.Instance.popUpType = MainMenuUIController.PopupType.SelectionType;
        // Listeners from earlier popups are cleared first; otherwise confirming would also run
        // their actions.
        MainMenuUIController.Instance.popupPanel.yesButton.onClick.RemoveAllListeners();

        MainMenuUIController.Instance.popupPanel.popupMessage.text = "This will reset all your game progress! \n Are you sure?";
        // Listeners run in the order they are added, so the reset runs before the popup's own yes
        // handling.
        MainMenuUIController.Instance.popupPanel.yesButton.onClick.AddListener(() =>
        {
            ResetYES();
        });
        MainMenuUIController.Instance.popupPanel.yesButton.onClick.AddListener(() =>
        {
            MainMenuUIController.Instance.popupPanel.yesButtonCLK();
        });
        MainMenuUIController.Instance.popupPanel.gameObject.SetActive(true);
    }
    void ResetYES()
    {
        // Defaults are rebuilt right after the wipe and before Menu loads, so the new scene reads
        // fresh player data.
        PlayerPrefs.DeleteAll();
        DatabaseManager.Instance.CreateDefaultPlayerDetails();
         SceneManager.LoadScene("Menu");
    }

    public void LogingButton()
    {
    }

    public void SoundButton()
    {
       
    }
    public void MusicButton()
    {
    }

    public void GameplayUILeft()
    {
        DatabaseManager.Instance.SaveValue("GameplayUI", "left");
        leftImage.sprite = leftSprites[1];
        rightImage.sprite = rightSprites[0];
    }
    public void GameplayUIRight()
    {
        DatabaseManager.Instance.SaveValue("GameplayUI", "right");
        leftImage.sprite = leftSprites[0];
        rightImage.sprite = rightSprites[1];
    }
}
