/*
 * Saves the player's answer to the rating prompt under RateUs: 1 after opening the app's store
 * page, 0 along with resetting NoOfGames to 0, and 2 for never.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUs : MonoBehaviour
{
    public void OnRateUsYesButtonClicked()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.calrirel.flyingmidway");
        DatabaseManager.Instance.SaveValue("RateUs", "1");
    }

    public void OnRateUsNoButtonClicked()
    {
        DatabaseManager.Instance.SaveValue("RateUs", "0");
        DatabaseManager.Instance.SaveValue("NoOfGames", "0");
    }

    public void OnRateUsNeverButtonClicked()
    {
        DatabaseManager.Instance.SaveValue("RateUs", "2");
    }


}
