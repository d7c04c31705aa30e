using System;
using MIVEFEN.ProjectPluginParameters;
using MIVEFEN.Rater.Controller;
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
    /// <summary>
    /// Joins a game's rater host to AppRaterController: registers the four apprater_cond_* conditions,
    /// the window callbacks and the saved answers, and turns the window's buttons into results.
    /// T is the subclass itself, so each subclass keeps its own instance.
    /// </summary>
    public abstract class StandardRaterBase<T> : MonoBehaviour where T : StandardRaterBase<T>
    {
        const string ResultKey = "apprater_result";
        const string SkipsKey = "apprater_skips";

        protected static T instance;

        /// <summary>
        /// A missing instance is created on a new object, whose Awake may register it first.
        /// </summary>
        public static T Instance
        {
            get
            {
                if (!instance)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        Action<string, string> analyticsAction;

        public abstract void Init();

        /// <summary>
        /// Loads the local apprater_* values and starts the remote config download before the
        /// conditions are set, since SetCondition needs their targets. Only a high answer counts as
        /// rated; "later" answers disable the rater once apprater_not_now_never_show is reached (0:
        /// never).
        /// </summary>
        public void Init(Func<int> session, Func<int> gameCounter, Func<int> gameBalance, Func<int> wonInARow, Func<bool> canShowWindow, Action showWindow)
        {
            AppRaterController.Init();
            AppRaterController.SetCondition("apprater_cond_gamesession", session);
            AppRaterController.SetCondition("apprater_cond_game_counter", gameCounter);
            AppRaterController.SetCondition("apprater_cond_minimum_game_balance", gameBalance);
            AppRaterController.SetCondition("apprater_cond_minimum_win_in_row", wonInARow);
            AppRaterController.SetRaterWindowReadinessGetter(canShowWindow);
            AppRaterController.SetRaterLaunchAction(showWindow);
            AppRaterController.SetRaterHasRatedFunc(() => PlayerPrefs.GetString(ResultKey) == RaterResult.High.ToString());
            AppRaterController.SetRaterHasSkippedTooMuchTimes(() => AppRaterController.maxSkipsToDisable > 0
                && PlayerPrefs.GetInt(SkipsKey, 0) >= AppRaterController.maxSkipsToDisable);
        }

        public void SetAnalyticsAction(Action<string, string> action)
        {
            analyticsAction = action;
        }

        public bool CanShow(string trigger)
        {
            return AppRaterController.CanShowRaterForTrigger(trigger) == RaterShowResult.CanShow;
        }

        public void Show(string trigger)
        {
            AppRaterController.ShowAppRater(trigger);
        }

        /// <summary>
        /// "Later": counts a skip.
        /// </summary>
        public void NoAction()
        {
            PlayerPrefs.SetInt(SkipsKey, PlayerPrefs.GetInt(SkipsKey, 0) + 1);
            Answer(RaterResult.Later);
        }

        public void LowAction()
        {
            Answer(RaterResult.Low);
        }

        /// <summary>
        /// A high rating also opens the store page (apprater_link) to leave it there.
        /// </summary>
        public void HighAction()
        {
            Answer(RaterResult.High);
            Application.OpenURL(ParameterManager.Instance.Get("apprater_link"));
        }

        /// <summary>
        /// Keeps the last answer (Later, Low or High) under apprater_result.
        /// </summary>
        void Answer(RaterResult result)
        {
            PlayerPrefs.SetString(ResultKey, result.ToString());
            PlayerPrefs.Save();
            var analyticsEvent = AppRaterController.GetAnalyticsEventFor(result);
            if (analyticsEvent != null && analyticsAction != null)
            {
                analyticsAction(analyticsEvent.category, analyticsEvent.action);
            }
        }

        public string GetDebugResultForTrigger(string trigger)
        {
            return AppRaterController.CanShowRaterForTrigger(trigger).ToString();
        }

        public string GetDebugString()
        {
            return AppRaterController.GetDebugString();
        }
    }
}
