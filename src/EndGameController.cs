/*
 * Shows a one-time campaign-finished popup. On Start, if PlayerPrefs records the game as won and
 * the popup as not yet shown, the flag is set first, then the non-selection popup opens with the
 * congratulation text.
 */
using UnityEngine;

public class EndGameController : MonoBehaviour
{
    void Start()
    {
        if(PlayerPrefs.GetInt("endgamePopupShown",0)==0 && PlayerPrefs.GetInt("gameWon",0)==1)
        {
            PlayerPrefs.SetInt("endgamePopupShown", 1);
            MainMenuUIController.Instance.popUpType = MainMenuUIController.PopupType.NonSelectionType;
            MainMenuUIController.Instance.popupPanel.popupMessage.text = "Congratulations! You've finished the campaign. Now get as much score as you can to advance on leaderboard!";
            MainMenuUIController.Instance.popupPanel.gameObject.SetActive(true);
        }
    }
}
