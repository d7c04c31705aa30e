/*
 * Switches the main menu to the start-mission screen when given index 2; index 1 and any other
 * value leave both panels unchanged.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public Transform mainMenu, startMissionScreen;
    
    public void Mainmenu(int index)
    {
        switch (index)
        {
            case 1:
                break;
            case 2: //startMissionScreen
                mainMenu.gameObject.SetActive(false);
                startMissionScreen.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
