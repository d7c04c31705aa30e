/*
 * Loads the level named in LoadingProgressBar.str_levelToLoad. It loads additively in a coroutine
 * started on enable and freezes game time while it runs. The fill bar follows the load progress
 * each frame.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class NewLoadingScene : MonoBehaviour
{
    public Image levelProgressBar;
    string levelName;
    AsyncOperation async;

    private void OnEnable()
    {
        levelProgressBar.fillAmount = 0;
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        levelName = LoadingProgressBar.str_levelToLoad;

        Debug.Log("Here");
        StartCoroutine(NewGame());
    }

    IEnumerator NewGame()   //New scene load only
    {
        Time.timeScale = 0.0f;
        async = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Additive);
        while (!async.isDone)
        {
            // Once the bar reads exactly 1 it is not written again.
            if (levelProgressBar.fillAmount != 1)
            {
                levelProgressBar.fillAmount = async.progress;
            }
            yield return null;
            Debug.Log(1 / Time.deltaTime + " - FPS");
        }
    }
}
