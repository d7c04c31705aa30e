/*
 * Downloads a URL as text on a coroutine, reports progress, and then calls either the failure
 * callback with the error text or the completion callback with the body. Get wraps GetCoro in a
 * UniversalCoroutine held in getCoro, and GetCoro ends by calling Finish on that handle.
 * Subclasses change the WWW through GetWWW and the flow through GetCoro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess {
    public class Request: MonoBehaviour {

        private static bool logsEnabled = false;

        public int id;
        protected Coroutine getCoroutine;
        protected UniversalCoroutine getCoro;

        public void Get(string url, System.Action<string> OnComplete, System.Action<string> OnFailure, System.Action<float> OnProgressChange = null) {
            if(getCoroutine != null) {
                Stop();
                Debug.LogError(GetTag() + "Reusing active request");
            }

            getCoro = UniversalCoroutine.Start(this, GetCoro(url, OnComplete, OnFailure, OnProgressChange));
        }

        protected virtual WWW GetWWW(string url) {
            return new WWW(url);
        }

        protected virtual IEnumerator GetCoro(string url, System.Action<string> OnComplete, System.Action<string> OnFailure, System.Action<float> OnProgressChange) {

            WWW www = GetWWW(url);

            // Progress is reported once per frame while the download runs, then forced to 1
            // afterwards, so listeners see completion on the error path too.
            while(!www.isDone) {
                if(OnProgressChange != null) {
                    OnProgressChange(www.progress);
                }

                yield return null;
            }

            if(OnProgressChange != null) {
                OnProgressChange(1f);
            }

            // A non-empty error string selects the failure path; the callbacks run before Dispose,
            // so they get their text while the WWW is still alive.
            if(!string.IsNullOrEmpty(www.error)) {
                Debug.LogWarning(GetTag() + "Get error: " + www.error);
                if(OnFailure != null) {
                    OnFailure(www.error);
                }
                www.Dispose();
                Finish();
            } else {
                if(logsEnabled) {
                    Debug.Log(GetTag() + "Success");
                    Debug.Log(GetTag() + www.text);
                }
                if(OnComplete != null) {
                    OnComplete(www.text);
                }
                www.Dispose();
                Finish();
            }
        }

        protected virtual void Finish() {
            if(getCoro != null) {
                getCoro.Finish();
                getCoro = null;
            }
        }

        /// <summary>
        /// Unlike Finish, stopping runs no finish action on the handle.
        /// </summary>
        protected virtual void Stop() {
            if(getCoro != null) {
                getCoro.Stop();
                getCoro = null;
            }
        }

        static string GetTag() { return "[Request] "; }
    }
}
