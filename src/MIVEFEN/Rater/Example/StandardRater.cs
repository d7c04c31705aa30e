/*
 * Example rater that wires the SessionInfo counters and the example scene's window into the shared
 * base.
 */
using MIVEFEN.Rater.Controller;
using MIVEFEN.Rater.Standard;
using MIVEFEN.Rater.Implementation;
using UnityEngine;

namespace MIVEFEN.Rater.Example
{
    public class StandardRater : StandardRaterBase<StandardRater>
    {
        /// <summary>
        /// Supplies live getters for session, game count, balance and win streak, plus the
        /// readiness and show callbacks. It then sets the analytics reporter, which here only logs.
        /// </summary>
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
        /// The second test uses Unity's object truth test, which is false when the window is
        /// unassigned or destroyed.
        /// </summary>
        private bool CanShowRaterWindow()
        {
            return RaterExample.instance != null
            && RaterExample.instance.raterWindow;
        }

        private void ShowRaterWindow()
        {
            RaterExample.instance.raterWindow.SetActive(true);
        }

        private void ReportToAnalytics(string category, string action)
        {
            Debug.Log("Reporting event to analytics: " + category + " | " + action);
        }
    }
}
