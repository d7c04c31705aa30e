/*
 * Button handlers that save the chosen input mode under the PlayerPrefs key InputType: 0 for
 * touch, 1 for joystick.
 */
using UnityEngine;
using MIVEFEN.Ads;
using MIVEFEN.Other;
using GooglePlayGames;


public class InputControllType : MonoBehaviour
{

    public void InputTouchType()
    {
        PlayerPrefs.SetInt("InputType", 0);
    }

    public void InputJoyStick()
    {
        PlayerPrefs.SetInt("InputType", 1);
    }


}
