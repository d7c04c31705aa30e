/*
 * Pauses gameplay and reloads the first scene. PauseGame does nothing once the game is over;
 * otherwise it sets the pause flag, shows the pause panel, freezes time and mutes the power-up
 * alarm sounds, which PauseMenu's resume case undoes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIGamePlay : MonoBehaviour
{
    public Transform pausePanel;

    public void ReloadButton()
    {
        // Time is reset first because Unity keeps Time.timeScale across scene loads.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    public void PauseGame()
    {
        if (GameUIController.Instance.isGameOver)
        {
            return;
        }
        GameUIController.Instance.isGamePause = true;
        pausePanel.gameObject.SetActive(true);
        Time.timeScale = 0f;
        foreach (AudioSource source in PowerUpManager.Instance.alarmSounds)
        {
            source.mute = true;
        }
    }
}
