/*
 * Gets an OAuth access token for Google APIs by signing a JWT with a bundled key and exchanging it
 * at the token endpoint. AccessTokenInfo keeps the token and its expiry in PlayerPrefs, so a token
 * that is still valid survives a restart. AuthManager.Init restores such a token and starts an
 * invalidator coroutine that clears it when its lifetime runs out. RequestAuth loads JWT
 * parameters from Resources, builds the signed assertion, cancels any running request and
 * invalidator, and starts GetAccessCoroutine. That coroutine sets Status, stores the token,
 * restarts invalidation, raises AccessTokenRefreshedEvent and saves. Other code polls Status and
 * AccessToken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIVEFEN;
using MIVEFEN.LitJson;

// Responsibilities:
//      1. Make auth request.
//      2. Keep fresh auth token on hand.
public class AccessTokenInfo
{
    const string TokenPrefsKey = "AccessToken";
    const string TokenExpPrefsKey = "AccessTokenExp";
    public string Token { get; private set; }
    public System.DateTime ExpirationDate { get; private set; }
    /// <summary>
    /// Seconds left until expiry, never below zero: a token expiring at 10:00:00 read at 09:59:30
    /// gives 30, and any read after expiry gives 0.
    /// </summary>
    public int ExpirationSeconds { get { return Mathf.Max((int)(ExpirationDate - System.DateTime.Now).TotalSeconds, 0);} }

    public AccessTokenInfo(string token, System.DateTime expirationDate)
    {
        Token = token;
        ExpirationDate = expirationDate;
    }

    public void SaveToPrefs()
    {
        PlayerPrefs.SetString(TokenPrefsKey, Token);
        // The expiry is stored as DateTime ticks in text, so GetFromPrefs can rebuild the same
        // local time with long.Parse.
        PlayerPrefs.SetString(TokenExpPrefsKey, ExpirationDate.Ticks.ToString());
        PlayerPrefs.Save();
    }

    public static AccessTokenInfo GetFromPrefs()
    {
        string fetchedToken = PlayerPrefs.GetString(TokenPrefsKey);
        string fetchedExpDate = PlayerPrefs.GetString(TokenExpPrefsKey);

        // Expects the expiry key to hold ticks whenever a token is stored, since SaveToPrefs
        // writes both together. An absent or already expired token yields null.
        if (!string.IsNullOrEmpty(fetchedToken))
        {
            long ticks = long.Parse(fetchedExpDate);
            System.DateTime expDate = new System.DateTime(ticks);

            if (expDate > System.DateTime.Now)
                return new AccessTokenInfo(fetchedToken, expDate);
            else
                return null;
        }
        else
            return null;
    }

    public static void ClearFromPrefs()
    {
        PlayerPrefs.DeleteKey(TokenPrefsKey);
        PlayerPrefs.DeleteKey(TokenExpPrefsKey);
    }
}

namespace MIVEFEN.GoogleDriveAccess
{
    public class AuthManager : MonoSingleton<AuthManager> {
        /// <summary>
        /// Resources path, without extension, of the JSON text asset that LoadJWTParams reads into
        /// JWTParams.
        /// </summary>
        const string JWTParamsPath = "AuthParams/jwtParams";

        public enum AuthStatus { NotAuthd, Authing, Authd, AuthFailed, AuthExpired }
        public enum LogLevel { None = 0, ErrorsOnly = 1, All = 2 }

        string EditorAuthParamsPath { get { return Application.dataPath + "/MIVEFEN/GoogleDriveAccess/AuthParams/"; } }
        string EditorJWTParamsPath { get { return EditorAuthParamsPath + "jwtParams.json"; } }
        string EditorKeyPath { get { return EditorAuthParamsPath + "key.bytes"; } }
        
        public static event System.Action AccessTokenRefreshedEvent;

        /// <summary>
        /// Null when no token is held; ClearToken, the invalidator and a Load that finds nothing
        /// usable all leave it null.
        /// </summary>
        public AccessTokenInfo AccessToken;
        public AuthStatus Status { get; private set; }
        public string AuthFailureReason { get; private set; }

        /// <summary>
        /// Local time when the request started; the token expiry is counted from here, not from
        /// when the response arrives.
        /// </summary>
        private System.DateTime requestDate;
        private UniversalCoroutine    authCoroutine;
        private UniversalCoroutine    invalidatorCoroutine;
        private JWTParams      jwtParams;
        private LogLevel       logLevel = LogLevel.All;

        #region Public
        /// <summary>
        /// Restores any unexpired token saved earlier, so Status can start as Authd without a
        /// network request.
        /// </summary>
        protected override void Init()
        {
            Status = AuthStatus.NotAuthd;
            Load();
        }

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, used as the JWT iat claim; 100 seconds after
        /// the epoch gives 100.
        /// </summary>
        long GetIssueTime()
        {
            return (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
        }

        public bool IsReadyToRequest()
        {
            // False while a request is running or the device has no network.
            return Status != AuthStatus.Authing && Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// Parameters are reloaded on every request, and an early failure sets AuthFailed with a
        /// reason while the old token stays. The token is cleared and the old invalidator stopped
        /// first, so a timer from the previous token cannot expire the new one; a request already
        /// in flight is cancelled.
        /// </summary>
        public void RequestAuth()
        {
            LoadJWTParams();

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Status = AuthStatus.AuthFailed;
                AuthFailureReason = "No net";
                return;
            }

            if (jwtParams == null)
            {
                Status = AuthStatus.AuthFailed;
                AuthFailureReason = "No JWT params";
                return;
            }

            ClearToken();

            JWT jwt = new JWT(jwtParams);
            jwt.issueSeconds = GetIssueTime();
            jwt.SetCertData(GetCertData());
            string packedJWT = jwt.Get();

            StopTokenInvalidation();
            StopAuth();
            StartAuth(packedJWT);
        }
        #endregion

        void StartAuth(string packedJWT)
        {
            // Authing makes IsReadyToRequest false until the coroutine sets a final status.
            Status = AuthStatus.Authing;
            authCoroutine = UniversalCoroutine.Start(this, GetAccessCoroutine(packedJWT), null);
            requestDate = System.DateTime.Now;
        }

        void StopAuth()
        {
            if (authCoroutine != null)
            {
                authCoroutine.Stop();
                authCoroutine = null;
            }
        }

        /// <summary>
        /// Posts the signed assertion with the JWT-bearer grant type and polls each frame until the
        /// request finishes. A transport error, or a reply without access_token, sets AuthFailed
        /// with the error or body as the reason. On success the token gets a lifetime of 3600
        /// seconds from requestDate; the invalidator then starts, listeners are notified and the
        /// token is persisted.
        /// </summary>
        IEnumerator GetAccessCoroutine(string packedJWT)
        {
            Debug.Log(GetTag() + "Starting auth");

            WWWForm form = new WWWForm();
            form.AddField("grant_type", "urn:ietf:params:oauth:grant-type:jwt-bearer");
            form.AddField("assertion", packedJWT);

            WWW www = new WWW("https://www.googleapis.com/oauth2/v3/token", form);

            while (!www.isDone)
                yield return null;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(GetTag() + "Auth failed:\n" + www.error);
                Status = AuthStatus.AuthFailed;
                AuthFailureReason = "WWW error:\n" + www.error;
                www.Dispose();
                yield break;
            }

            Dictionary<string, object> results = JsonMapper.ToObject<Dictionary<string, object>>(www.text);
            if (results.ContainsKey("access_token"))
            {
                Debug.Log(GetTag() + "Auth success");

                AccessToken = new AccessTokenInfo(results["access_token"] as string, requestDate.AddSeconds(3600));
                Status = AuthStatus.Authd;
                AuthFailureReason = string.Empty;
                StartTokenInvalidation();

                if (AccessTokenRefreshedEvent != null)
                    AccessTokenRefreshedEvent();

                Save();
            }
            else
            {
                Debug.LogError(GetTag() + "Auth response, but no access token:\n" + www.text);
                Status = AuthStatus.AuthFailed;
                AuthFailureReason = "No token returned:\n"+www.text;
            }
            www.Dispose();
        }

        void StartTokenInvalidation()
        {
            invalidatorCoroutine = UniversalCoroutine.Start(this, TokenInvalidatorCoro(), null);
        }

        void StopTokenInvalidation()
        {
            if (invalidatorCoroutine != null)
            {
                invalidatorCoroutine.Stop();
                invalidatorCoroutine = null;
            }
        }

        /// <summary>
        /// Reads the remaining lifetime once at start and waits on realtimeSinceStartup, which
        /// ignores Time.timeScale. A token with 30 seconds left is cleared about 30 real seconds
        /// later, and Status becomes AuthExpired.
        /// </summary>
        IEnumerator TokenInvalidatorCoro()
        {
            float time = AccessToken.ExpirationSeconds;
            float start = Time.realtimeSinceStartup;

            while (Time.realtimeSinceStartup < start + time)
                yield return null;

            Debug.Log(GetTag() + "Token expired, clearing");
            Status = AuthStatus.AuthExpired;
            ClearToken();
        }

        public bool IsTokenValid()
        {
            return Status == AuthStatus.Authd && AccessToken != null; // The token is entirely removed from memory by the self-invalidation
        }

        /// <summary>
        /// Also clears the saved copy, so a restart does not restore the discarded token.
        /// </summary>
        void ClearToken()
        {
            AccessToken = null;
            Save();
        }

        void Save()
        {
            if (AccessToken != null)
                AccessToken.SaveToPrefs();
            else
                AccessTokenInfo.ClearFromPrefs();
        }

        void Load()
        {
            // The invalidator starts only for a token that GetFromPrefs still finds unexpired;
            // otherwise Status stays as Init set it.
            AccessToken = AccessTokenInfo.GetFromPrefs();
            if(AccessToken != null)
            {
                StartTokenInvalidation();
                Status = AuthStatus.Authd;
            }
        }

        /// <summary>
        /// Loads the key bytes from Resources at the path named in jwtParams, so LoadJWTParams must
        /// have succeeded first. A missing asset logs an error and returns null.
        /// </summary>
        byte[] GetCertData()
        {
            TextAsset certAsset = Resources.Load<TextAsset>(jwtParams.keyPath);
            if (certAsset)
                return certAsset.bytes;

            Debug.LogError("[JWT] Key not found!");
            return null;
        }

        /// <summary>
        /// Leaves jwtParams null when the asset is missing, empty or fails to parse; RequestAuth
        /// reports that as "No JWT params".
        /// </summary>
        void LoadJWTParams()
        {
            jwtParams = null;

            TextAsset asset = Resources.Load<TextAsset>(JWTParamsPath);
            string results = asset ? asset.text : null;

            if (!string.IsNullOrEmpty(results))
            {
                try
                {
                    jwtParams = JsonMapper.ToObject<JWTParams>(results);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(GetTag() + "Couldnt parse jwtParams: " + e.Message);
                    jwtParams = null;
                }
            }
        }

        bool LogLevelAtLeast(LogLevel level)
        {
            return logLevel >= level;
        }

        /// <summary>
        /// Waits the given number of real seconds, regardless of time scale.
        /// </summary>
        static IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
                yield return null;
        }
    }
}
