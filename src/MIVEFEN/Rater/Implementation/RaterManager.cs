/*
 * Scene-persistent singleton rater for the game. It wires the SessionInfo counters into the base
 * rater, opens the rating window over a "Curtain" collider, shows a thanks window after a low or
 * high rating, and offers a scaled debug panel. The first instance counts a new session, and later
 * copies destroy themselves. The curtain stays on from opening until the later choice is made or
 * the thanks window closes.
 */
using MIVEFEN.Rater.Standard;
using UnityEngine;

namespace MIVEFEN.Rater.Implementation
{
    public class RaterManager : StandardRaterBase<RaterManager>
    {
        public GameObject raterWindow;
        public GameObject thanksWindow;
        public bool DebugRater;

        private Vector3 scale;

        private string[] triggers = { "show_apprater_1"};

        private float originalWidth = 800f;
        private float originalHeight = 500f;

        /// <summary>
        /// Looked up by name on every access, so it follows whatever "Curtain" object the current
        /// scene has; null when there is none.
        /// </summary>
        BoxCollider curtainCollider
        {
            get
            {
                var obj = GameObject.Find("Curtain");
                if (obj == null) { return null; }
                return obj.GetComponent<BoxCollider>();
            }
        }
        void enableCurtain(bool enable = true)
        {
            if (curtainCollider != null)
            {
                curtainCollider.enabled = enable;
            }
        }

        /// <summary>
        /// Only the first instance survives, so Init and the session increment run once per
        /// process.
        /// </summary>
        void Awake()
        {
            if (RaterManager.instance)
            {
                Destroy(gameObject);
            }
            else
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
                Init();
                // The Session setter adds one to the stored count, whatever is assigned.
                SessionInfo.Session++;
            }
        }

        public override void Init()
        {
            Init(() => SessionInfo.Session,
                 () => SessionInfo.GameCounter,
                 () => SessionInfo.GameBalance,
                 () => SessionInfo.WonInARow,
                 () => CanShowRaterWindow(),
                 () => ShowRaterWindow());
            SetAnalyticsAction(ReportToAnalytics);
        }

        /// <summary>
        /// Readiness only requires the singleton; the window references are not checked.
        /// </summary>
        private bool CanShowRaterWindow()
        {
            return RaterManager.Instance != null;
        }

        private void ShowRaterWindow()
        {
            raterWindow.SetActive(true);
            enableCurtain();
        }

        private void ReportToAnalytics(string category, string action)
        {
            Debug.Log("Reporting event to analytics: " + category + " | " + action);
        }

        /// <summary>
        /// Counts a game, then reads CanShow before calling Show, so the return value reports the
        /// check as it stood before the attempt.
        /// </summary>
        public bool IncreaseCounterAndShowRater()
        {
            SessionInfo.GameCounter++;
            var res = CanShow(triggers[0]);
            Show(triggers[0]);
            return res;
        }

        /// <summary>
        /// Logs the trigger's check result and the status text, then behaves like
        /// IncreaseCounterAndShowRater without counting a game.
        /// </summary>
        public bool ShowRater() {
            Debug.Log(triggers[0]);
            Debug.Log(RaterManager.Instance.GetDebugResultForTrigger(triggers[0]));
            Debug.Log(RaterManager.Instance.GetDebugString());
            var res = CanShow(triggers[0]);
            
            Show(triggers[0]);
            return res;
        }

        public void Hide()
        {
            raterWindow.SetActive(false);
        }

        public void ShowThanksWindow()
        {
            thanksWindow.SetActive(true);
        }

        /// <summary>
        /// Ends the rating flow by freeing the curtain.
        /// </summary>
        public void HideThanksWindow()
        {
            thanksWindow.SetActive(false);
            enableCurtain(false);
        }

        public void RateHigh()
        {
            RateAction(2);
        }
        public void RateLow()
        {
            RateAction(1);
        }
        public void RateLater()
        {
            RateAction(0);
        }

        /// <summary>
        /// 0 reports later and frees the curtain; 1 and 2 report the rating and keep the curtain on
        /// for the thanks window. Every value, including unknown ones, hides the rating window.
        /// </summary>
        public void RateAction(int i)
        {
            switch (i)
            {
                case 0:
                    RaterManager.Instance.NoAction();
                    enableCurtain(false);
                    break;
                case 1:
                    {
                        RaterManager.Instance.LowAction();
                        RaterManager.Instance.ShowThanksWindow();
                        break;
                    }
                case 2:
                    {
                        RaterManager.Instance.HighAction();
                        RaterManager.Instance.ShowThanksWindow();
                        break;
                    }
            }
            RaterManager.Instance.Hide();
        }

        void OnGUI()
        {
            if (DebugRater)
            {
                // Scales the layout from an 800x500 design: a 1600x1000 screen gives a scale of 2
                // on both axes.
                scale.x = Screen.width / originalWidth;
                scale.y = Screen.height / originalHeight;
                scale.z = 1;
                var oldMatrix = GUI.matrix;
                GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

                if (GUILayout.Button("Reset"))
                {
                    // Only GameCounter and WonInARow are zeroed here; GameBalance keeps its value,
                    // and DeleteAll clears the stored session count.
                    SessionInfo.GameCounter = (SessionInfo.WonInARow = 0);
                    PlayerPrefs.DeleteAll();
                    PlayerPrefs.Save();
                }

                GUILayout.BeginHorizontal();
                GUILayout.Box("session: " + SessionInfo.Session.ToString());
                if (GUILayout.Button("Add"))
                {
                    SessionInfo.Session++;
                }
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                GUILayout.Box("gameCounter: " + SessionInfo.GameCounter.ToString());
                if (GUILayout.Button("Add game win"))
                {
                    // GameWon and GameLost leave GameCounter unchanged.
                    SessionInfo.GameWon();
                }

                if (GUILayout.Button("Add game lose"))
                {
                    SessionInfo.GameLost();
                }
                GUILayout.EndHorizontal();

                GUILayout.Box("gameBalance: " + SessionInfo.GameBalance.ToString());
                GUILayout.Box("wonInARow: " + SessionInfo.WonInARow.ToString());

                GUILayout.Space(30);

                foreach (string trigger in triggers)
                {
                    if (GUILayout.Button("rater trigger: " + trigger))
                    {
                        RaterManager.Instance.Show(trigger);
                    }
                    GUILayout.Box("trigger " + trigger + ": " + RaterManager.Instance.GetDebugResultForTrigger(trigger));
                }

                GUILayout.Space(30);

                GUILayout.Box(RaterManager.Instance.GetDebugString());
                // Restores the old matrix so that later GUI code draws unscaled.
                GUI.matrix = oldMatrix;
            }
        }
    }
}
