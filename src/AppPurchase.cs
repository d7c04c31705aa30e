/*
 * Handles store purchase buttons. It shows a waiting overlay and tests the connection by
 * requesting a web page. When the request succeeds, it maps button strings cash1 to cash5 onto
 * IAP.BuyButton indexes 0 to 4. When it fails, it hides the overlay and shows a "Connection
 * failed!" popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class AppPurchase : MonoBehaviour {

    public GameObject waiting_BG;
    public Text medalText;
    public IAP iap;

    void AnalyticsEvent(string type, string status) {
    }

    public void OnPurchageButtonClicked(string value) {
        waiting_BG.SetActive(true);
        StartCoroutine(NetCheckAndLogin(value));
    }

    IEnumerator NetCheckAndLogin(string buttonType) {
        WWW googleURLCheck = new WWW("http://www.google.com");
        yield return googleURLCheck;

        // Any non-null error counts as no connection. An unmatched button string falls through the
        // switch and leaves the overlay shown.
        if(googleURLCheck.error == null) {
            switch(buttonType) {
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
            }
        }
        else {
            waiting_BG.SetActive(false);
            MainMenuUIController.Instance.popUpType = MainMenuUIController.PopupType.NonSelectionType;
            // Clearing the yes button's listeners keeps actions from earlier popups from running
            // here.
            MainMenuUIController.Instance.popupPanel.yesButton.onClick.RemoveAllListeners();
            MainMenuUIController.Instance.popupPanel.popupMessage.text = "Connection failed!";
            MainMenuUIController.Instance.popupPanel.gameObject.SetActive(true);
        }
    }
}
