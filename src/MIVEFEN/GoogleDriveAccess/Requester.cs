/*
 * Singleton that starts each request on its own child GameObject and keeps it in a list while it
 * is active. On completion or failure it removes the request and destroys its object before
 * passing the result on. With no network the failure callback runs at once with "No net", and no
 * object is made.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.GoogleDriveAccess {
    public class Requester : MonoSingleton<Requester> {
        [SerializeField]
        private uint lastId;

        [SerializeField]
        private List<Request> activeRequests = new List<Request>();

		public int ActiveRequestCount { get { return activeRequests.Count; } }

        public void StartRequest(string url, System.Action<string> OnComplete, System.Action<string> OnFailure, System.Action<float> OnProgressChange = null) {
            StartRequest<Request>(url, OnComplete, OnFailure, OnProgressChange);
        }
        
        public void StartRequest<T>(string url, System.Action<string> OnComplete, System.Action<string> OnFailure, System.Action<float> OnProgressChange = null) where T : Request {
            if(Application.internetReachability == NetworkReachability.NotReachable) {
                if(OnFailure != null) {
                    OnFailure("No net");
                }
                return;
            }

            // Names are the type's full name plus a counter, so a plain Request gets
            // "MIVEFEN.GoogleDriveAccess.Request0", then Request1, and so on.
            GameObject requestObject = new GameObject(typeof(T).ToString() + lastId.ToString());
            requestObject.transform.parent = transform;
            lastId++;
            
            Request request = requestObject.AddComponent<T>();
            activeRequests.Add(request);
            // The wrappers capture the request so the right entry is removed; Destroy takes effect
            // at the end of the frame, so the rest of the request's routine after the callback
            // still runs.
            request.Get(url, (result) => OnRequestCompleted(request, OnComplete, result), (error) => OnRequestFailed(request, OnFailure, error), OnProgressChange);
        }

        private void OnRequestCompleted(Request request, System.Action<string> OnComplete, string result) {
            RemoveRequest(request);

            if(OnComplete != null) OnComplete(result);
        }

        private void OnRequestFailed(Request request, System.Action<string> OnFailure, string error) {
            RemoveRequest(request);

            if(OnFailure != null) OnFailure(error);
        }

        private void RemoveRequest(Request request) {
            activeRequests.Remove(request);
            Destroy(request.gameObject);
        }
    }
}
