/*
 * Makes a Request wait for a valid access token from the AuthManager singleton before it fetches,
 * and sends that token as a Bearer Authorization header. GetCoro defers the download itself: it
 * first runs WaitForAuth, and the finish action of that stage starts the base download as a fresh
 * coroutine. Each stage replaces getCoro, so Finish and Stop always act on the current stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess {
    public class AuthorizedRequest: Request {

        const float AuthTimeout = 10f;
        const float AuthCheckInterval = 2f;

        protected override WWW GetWWW(string url) {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Authorization", "Bearer " + MonoSingleton<AuthManager>.Instance.AccessToken.Token);
            return new WWW(url, null, headers);
        }

        protected override IEnumerator GetCoro(string url, System.Action<string> OnComplete, System.Action<string> OnFailure, System.Action<float> OnProgressChange) {
            // StartCoroutine runs a routine up to its first yield at once, so this yield lets
            // Request.Get store its handle first, and that store can't overwrite the getCoro set
            // next.
            yield return null;
            getCoro = UniversalCoroutine.Start(this, WaitForAuth(OnFailure), () => ContinueRequesting(url, OnComplete, OnFailure, OnProgressChange));
        }

        void ContinueRequesting(string url, System.Action<string> OnComplete, System.Action<string> OnFailure, System.Action<float> OnProgressChange) {
            getCoro = UniversalCoroutine.Start(this, base.GetCoro(url, OnComplete, OnFailure, OnProgressChange));
        }

        IEnumerator WaitForAuth(System.Action<string> OnFailure) {
            float timeSpentAuthing = 0f;

            while (!MonoSingleton<AuthManager>.Instance.IsTokenValid()) {

                if (MonoSingleton<AuthManager>.Instance.IsReadyToRequest()) {
                    MonoSingleton<AuthManager>.Instance.RequestAuth();
                }

                float start = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup < start + AuthCheckInterval) yield return null;

                timeSpentAuthing += AuthCheckInterval;
                // Each pass adds two seconds, so with a limit of ten the failure fires after the
                // sixth wait, about twelve seconds in; Stop, unlike Finish, does not run the
                // finish action that would start the download.
                if (timeSpentAuthing > AuthTimeout) {
                    OnFailure("Timed out authing");
                    Stop();
                }
            }
        }
    }
}
