/*
 * Test screen, built with immediate-mode GUI, that drives the StandardRater singleton. Its buttons
 * change the SessionInfo counters and fire each trigger, and it shows each trigger's check result
 * and the controller's debug text, so conditions can be tried by hand. Start registers the
 * instance that StandardRater uses to find the window.
 */
using MIVEFEN.Rater.Standard;
using MIVEFEN.Rater.Implementation;
using UnityEngine;

namespace MIVEFEN.Rater.Example
{
    public class RaterExample : MonoBehaviour
    {
        public static RaterExample instance;
        public GameObject raterWindow;

        private string[] triggers = { "show_apprater_1", "show_apprater_2" };

        void Start()
        {
            // Set before Init so that StandardRater's readiness and show callbacks can reach
            // raterWindow.
            instance = this;
            StandardRaterBase<StandardRater>.Instance.Init();
        }

        void OnGUI()
        {
            if (GUILayout.Button("Reset"))
            {
                // The value of the chained assignment is 0, whatever the Session setter stores, so
                // the three counters become 0. DeleteAll then clears the stored session count as
                // well.
                SessionInfo.WonInARow = (SessionInfo.GameBalance = (SessionInfo.GameCounter = (SessionInfo.Session = 0)));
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
                SessionInfo.GameCounter++;
                // Unlike SessionInfo.GameWon, a win here also counts a game; the loss button below
                // can push the balance below zero.
                SessionInfo.GameBalance++;
                SessionInfo.WonInARow++;
            }

            if (GUILayout.Button("Add game lose"))
            {
                SessionInfo.GameCounter++;
                SessionInfo.GameBalance--;
                SessionInfo.WonInARow = 0;
            }
            GUILayout.EndHorizontal();

            GUILayout.Box("gameBalance: " + SessionInfo.GameBalance.ToString());
            GUILayout.Box("wonInARow: " + SessionInfo.WonInARow.ToString());

            GUILayout.Space(30);

            foreach (string trigger in triggers)
            {
                if (GUILayout.Button("rater trigger: " + trigger))
                {
                    StandardRaterBase<StandardRater>.Instance.Show(trigger);
                }
                // Shows the check result for the trigger without opening anything.
                GUILayout.Box("trigger " + trigger + ": " + StandardRaterBase<StandardRater>.Instance.GetDebugResultForTrigger(trigger));
            }

            GUILayout.Space(30);

            GUILayout.Box(StandardRaterBase<StandardRater>.Instance.GetDebugString());
        }
    }
}
