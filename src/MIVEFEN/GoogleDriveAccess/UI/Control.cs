/*
 * Debug panel that creates the AuthManager singleton, redraws the auth state every frame and
 * handles buttons. One button requests auth; the other loads the TSV whose name is typed in the
 * input field.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVEFEN.Sheets;

namespace MIVEFEN.GoogleDriveAccess.UI
{
    public class Control : MonoBehaviour
    {
        public Text authButtonLabel;
        public Text authStatusLabel;
        public Image authBG;
        public InputField inputField;

        #region Core
        void Awake()
        {
            AuthManager.Create();
        }

        void Update()
        {
            RefreshAuth();
        }
        #endregion

        #region Private
        /// <summary>
        /// A valid token shows its remaining seconds; a failed auth shows the reason; any other
        /// state shows only the status name.
        /// </summary>
        void RefreshAuth()
        {
            var authManager = AuthManager.Instance;
            bool isValid = authManager.IsTokenValid();

            if(isValid)
            {
                authButtonLabel.text = "Force reauth";
                authStatusLabel.text = authManager.Status + "\nExpiring in: " + authManager.AccessToken.ExpirationSeconds;
            }
            else
            {
                authButtonLabel.text = "Auth";
                if (authManager.Status == AuthManager.AuthStatus.AuthFailed)
                    authStatusLabel.text = authManager.Status + "\nReason:\n" + authManager.AuthFailureReason;
                else
                    authStatusLabel.text = authManager.Status.ToString();
            }
        }

        /// <summary>
        /// Logs each row of the named TSV, one per line; a null result logs a warning instead.
        /// </summary>
        public void TestLoad()
        {
            var data = TSVManager.Instance.LoadTSV(inputField.text);

            if(data == null)
            {
                Debug.LogWarning("Nothing to print, data is null");
                return;
            }

            string result = string.Empty;

            foreach (TSVData.Row row in data)
            {
                result += row.DebugValsString() + "\n";
            }

            Debug.Log(result);
        }
        #endregion

        #region Receivers
        public void AuthAction()
        {
            AuthManager.Instance.RequestAuth();
        }
        #endregion
    }
}
