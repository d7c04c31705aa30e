/*
 * Ends a bombing tutorial prompt: it clears the tutorial flag, restores normal time and destroys
 * its own object. Prompt 2 also clears the pause flag.
 */
using UnityEngine;

public class BombingIndicator : MonoBehaviour {

	public void TapTpContinueButton(int tutno) {
        DatabaseManager.Instance.isTutorialRunning = false;
        Time.timeScale = 1.0f;
        if(tutno == 2) {
            GameUIController.Instance.isGamePause = false;
        }
        Destroy(this.gameObject);
	}
}
