/*
 * Pauses gameplay by setting the time scale to 0 and showing the pause panel, and resumes it by
 * reversing both. Neither happens in the Menu scene, after a win or game over, or while a tutorial
 * runs. Each press of Escape, Menu or Home toggles pause, closes settings or advances the
 * tutorial. Focus and pause callbacks pause the GamePlay scene when it is not already paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundPause : MonoBehaviour {

    public GameTutorial GameTutorialController;
    public BombingIndicator BombingTutorialFirst, BombingTutorialSecond;

    public void PauseGame() {
        if(SceneManager.GetActiveScene().name == "Menu") {
            return;
        }
        if(GameUIController.Instance.isGameOver || GameUIController.Instance.isGameWin || DatabaseManager.Instance.isTutorialRunning) {
            return;
        }
        GameUIController.Instance.isGamePause = true;
        GameUIController.Instance.pausePanel.gameObject.SetActive(true);
        // A time scale of 0 stops all time-scaled movement and timers until UnpauseGame sets it
        // back to 1.
        Time.timeScale = 0;
    }

    public void UnpauseGame() {
        if(SceneManager.GetActiveScene().name == "Menu") {
            return;
        }
        if(GameUIController.Instance.isGameOver || GameUIController.Instance.isGameWin || DatabaseManager.Instance.isTutorialRunning) {
            return;
        }
        GameUIController.Instance.isGamePause = false;
        GameUIController.Instance.pausePanel.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    void Update() {
        
        // Escape, Menu and Home act once per press.
        if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Home)) {
            if(!DatabaseManager.Instance.isTutorialRunning) {
                // The pause flag decides whether this press pauses or works on the open pause
                // menu.
                if(GameUIController.Instance.isGamePause == false) {
                    PauseGame();
                }
                else {
                    if(PauseMenu.Instance) {
                        // An open settings panel closes first, so a second press is needed to
                        // unpause.
                        if(PauseMenu.Instance.settingPanel.activeSelf) {
                            PauseMenu.Instance.settingPanel.SetActive(false);
                        }
                        else {
                            UnpauseGame();
                        }
                    }
                }
                // On the win or game-over panel, back acts as pause-menu option 3. The pause panel
                // holds the menu; PauseMenu.Instance is unset until that panel has first been shown.
                if(GameUIController.Instance.winPanel.activeSelf || GameUIController.Instance.gameOverPanel.activeSelf) {
                    GameUIController.Instance.pausePanel.GetComponent<PauseMenu>().PauseMenuSelection(3);
                }
            }
            else {
                // Only one tutorial panel advances per press, checked in the order player,
                // power-up, resources. Each one passes its own step number.
                if(GameTutorialController.panelPlayer.activeSelf) {
                    GameTutorialController.nextButton(2);
                }
                else if(GameTutorialController.panelPowerUp.activeSelf) {
                    GameTutorialController.nextButton(3);
                }
                else if(GameTutorialController.panelResources.activeSelf) {
                    GameTutorialController.nextButton(4);
                }
                // Both bombing prompts are checked; each one ends the tutorial and destroys
                // itself, so a destroyed one is skipped.
                if(BombingTutorialFirst && BombingTutorialFirst.gameObject.activeSelf) {
                    BombingTutorialFirst.TapTpContinueButton(1);
                }
                if(BombingTutorialSecond && BombingTutorialSecond.gameObject.activeSelf) {
                    BombingTutorialSecond.TapTpContinueButton(2);
                }
            }
        }
    }

    /// <summary>
    /// hasFocus is not checked, so both losing and regaining focus pause the game if it is not
    /// already paused.
    /// </summary>
    void OnApplicationFocus(bool hasFocus) {
        if(Application.loadedLevelName == "GamePlay" && !GameUIController.Instance.isGamePause) {
            PauseGame();
        }
    }

    void OnApplicationPause() {
        if(Application.loadedLevelName == "GamePlay" && !GameUIController.Instance.isGamePause) {
            PauseGame();
        }
    }
}
