/*
 * Fetches text for a WWW request on a throwaway GameObject that survives scene loads, then reports
 * success or failure through callbacks and destroys that object. With no network, failure is
 * reported at once and nothing is created.
 */
using System;
using System.Collections;
using UnityEngine;

namespace MIVEFEN.Rater.Controller
{
    public class DownloadManager : MonoBehaviour
    {
        /// <summary>
        /// Holds the most recent coroutine, shared by every instance; OnDestroy stops it.
        /// </summary>
        private static Coroutine getText;

        private static string Tag = "[DownloadManager] ";

        /// <summary>
        /// The callbacks may run inside this call (when there is no internet) or on later frames.
        /// </summary>
        public static void GetText(WWW request, Action<string> onSuccess, Action<string> onFailure)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                onFailure("No internet");
                return;
            }

            var manager = new GameObject("DownloadManagerInstance");
            DontDestroyOnLoad(manager);
            var instance = manager.AddComponent<DownloadManager>();
            getText = instance.StartCoroutine(instance.GetTextFromUrl(request, onSuccess, onFailure));
        }

        /// <summary>
        /// Polls until the request finishes or about five seconds of real time have passed;
        /// realtimeSinceStartup is not affected by time scale. With polls about 0.1 s apart, the
        /// budget runs out after some fifty waits and "Timed out" is reported.
        /// </summary>
        private IEnumerator GetTextFromUrl(WWW request, Action<string> onSuccess, Action<string> onFailure)
        {
            yield return new WaitForEndOfFrame();

            var waitTime = 5f;
            var lastTime = Time.realtimeSinceStartup;
            // Disposes the request once the outcome is known.
            using (request)
            {
                while (!request.isDone && waitTime >= 0)
                {
                    waitTime -= Time.realtimeSinceStartup - lastTime;
                    lastTime = Time.realtimeSinceStartup;
                    yield return Yielders.Get(0.1f);
                }
                if (waitTime < 0)
                {
                    Error("TimeOutError");
                    onFailure("Timed out");
                }
                else
                {
                    // Success requires an empty error text; only then is the body passed on.
                    if (string.IsNullOrEmpty(request.error))
                    {
                        onSuccess(request.text);
                    }
                    else
                    {
                        Error(request.error);
                        onFailure(request.error);
                    }
                }
            }

            // Removes the helper object that GetText created.
            Destroy(gameObject);
        }

        private void Error(string msg)
        {
            Debug.Log(Tag + msg);
        }

        private void OnDestroy()
        {
            StopCoroutine(getText);
        }
    }
}
