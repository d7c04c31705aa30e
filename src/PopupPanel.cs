/*
 * Sets up a message popup each time it is enabled. In the "Menu" scene it is opened through
 * MainMenuUIController. In other scenes it opens itself. Which buttons show depends on the popup
 * type set on MainMenuUIController in the menu or on GameUIController elsewhere. All of the
 * buttons end in closing the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopupPanel : MonoBehaviour
{
    public Text popupMessage;
    public Button okButton;
    public Button yesButton;
    public Button noButton;

    public Sprite defaultSprite;

    public Sprite yesButtonExit;
    public Sprite noButtonExit;
    private void OnEnable()
    {

        // Puts back the default sprites first, so the exit sprites from an earlier
        // SelectionTypeExit popup do not carry over.
        ResetPanel();

        if (SceneManager.GetActiveScene().name == "Menu")
        {
            MainMenuUIController.Instance.ShowPanel(gameObject);
        }
        else
        {
            gameObject.SetActive(true);
        }

        // All three buttons are hidden first, and then only the set that fits the popup type is
        // shown.
        yesButton.gameObject.SetActive(false);
        noButton.gameObject.SetActive(false);
        okButton.gameObject.SetActive(false);
        if (SceneManager.GetActiveScene().name != "Menu")
        {
            // Outside the menu, any type other than NonSelectionType shows Yes/No.
            if (GameUIController.Instance.popupType != GameUIController.PopupType.NonSelectionType)
            {
                yesButton.gameObject.SetActive(true);
                noButton.gameObject.SetActive(true);
            }
            else
            {
                okButton.gameObject.SetActive(true);
            }

        }
        else
        {
            // In the menu each type is checked on its own. Any type not listed here leaves all
            // three buttons hidden.
            if (MainMenuUIController.Instance.popUpType == MainMenuUIController.PopupType.SelectionType)
            {
                yesButton.gameObject.SetActive(true);
                noButton.gameObject.SetActive(true);
            }
            else if (MainMenuUIController.Instance.popUpType == MainMenuUIController.PopupType.NonSelectionType)
            {
                okButton.gameObject.SetActive(true);
            }
            else if (MainMenuUIController.Instance.popUpType == MainMenuUIController.PopupType.SelectionTypeExit)
            {
                // The exit popup uses its own Yes/No sprites. ResetPanel puts the defaults back
                // the next time the panel is enabled.
                yesButton.GetComponent<Image>().sprite = yesButtonExit;
                noButton.GetComponent<Image>().sprite = noButtonExit;

                yesButton.gameObject.SetActive(true);
                noButton.gameObject.SetActive(true);
            }
        }
    }

    public void okORnoButtonCLK()
    {
        // OK and No both close the panel the same way Yes does.
        yesButtonCLK();

    }

    public void yesButtonCLK()
    {
        // The panel is closed the same way it was opened: it deactivates itself outside the menu,
        // and in the menu it goes through the menu controller's panel handling.
        if (SceneManager.GetActiveScene().name != "Menu")
        {
            gameObject.SetActive(false);
        }
        else
        {
            MainMenuUIController.Instance.HideCurrentPanel();
        }
    }

    public void ResetPanel()
    {
        okButton.gameObject.GetComponent<Image>().sprite = defaultSprite;
        yesButton.gameObject.GetComponent<Image>().sprite = defaultSprite;
        noButton.gameObject.GetComponent<Image>().sprite = defaultSprite;
    }
}
