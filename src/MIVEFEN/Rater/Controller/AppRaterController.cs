/*
 * Decides whether an app-rating prompt may open for a named trigger, and opens it through an
 * action the host supplies. Init first loads the local "apprater_" parameters. It then fetches a
 * JSON config whose values replace them only when every required key has a non-empty value;
 * otherwise the local values are reloaded. Hosts register callbacks (launch, already rated,
 * skipped too often, window readiness) and per-key conditions that compare live game values with
 * configured targets. All state is static, so the prompt opens at most once per process, and the
 * analytics event for each rating outcome comes from the same parameters.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.LitJson;
using MIVEFEN.ProjectPluginParameters;
using UnityEngine;

namespace MIVEFEN.Rater.Controller
{
    public class AppRaterController : MonoBehaviour
    {
        /// <summary>
        /// Pairs a category with an action, used to report one rating outcome.
        /// </summary>
        public class AnalyticsEvent
        {
            public string category;
            public string action;

            /// <summary>
            /// Parses "category|action": "rate|later" gives category "rate" and action "later".
            /// Text after a second '|' is dropped, and the string needs at least one '|'.
            /// </summary>
            public AnalyticsEvent(string joinedString)
            {
                var arr = joinedString.Split('|');
                category = arr[0];
                action = arr[1];
            }

            public AnalyticsEvent(string category, string action)
            {
                this.category = category;
                this.action = action;
            }
        }

        private const string Tag = "[AppRaterController] ";

        /// <summary>
        /// Only this trigger name can open the rater; it is set from "apprater_trigger".
        /// </summary>
        private static string raterTrigger = String.Empty;
        private static string jsonUrl = String.Empty;
        /// <summary>
        /// When the config is downloaded, a non-empty override wins over the configured URL.
        /// </summary>
        private static string jsonUrlOverride = String.Empty;

        private static bool raterEnabled = true;

        private static string currentConfigName = String.Empty;

        /// <summary>
        /// Set when the rater opens and never cleared, so a second open in the same process is
        /// refused.
        /// </summary>
        private static bool ShownInSession;


        //if your level of detail is not sufficient, add new conditions
        private static Dictionary<string, ICondition> conditions = new Dictionary<string, ICondition>();
        /// <summary>
        /// Holds a target for each "_cond_" parameter, parsed from text as a bool, int or string.
        /// Conditions read these at evaluation time, so a config reload changes targets without
        /// registering the conditions again.
        /// </summary>
        private static Dictionary<string, IComparable> targetValues = new Dictionary<string, IComparable>();

        /// <summary>
        /// Every key here must be present and non-empty in a downloaded config. LoadValues appends
        /// each "_cond_" key it sees, so this list only grows.
        /// </summary>
        private static List<string> requiredKeys = new List<string>()
        {
            "apprater_config_id",
            "apprater_cond_gamesession",
            "apprater_cond_game_counter",
            "apprater_cond_minimum_game_balance",
            "apprater_cond_minimum_win_in_row",
            "apprater_trigger",
            "apprater_enabled",
            "apprater_config_url",
            "apprater_link"
        };

        private static AnalyticsEvent analyticsEventLater;
        private static AppRaterController.AnalyticsEvent analyticsEventLow;
        private static AppRaterController.AnalyticsEvent analyticsEventHigh;
        private static AppRaterController.AnalyticsEvent analyticsEventCameBackAfterHigh;

        private static Func<bool> isRaterWindowReady;
        private static Action launchRaterWindow;
        private static Func<bool> alreadyRated;
        private static Func<bool> skippedTooMuchTimes;

        /// <summary>
        /// Read from "apprater_not_now_never_show"; it is 0 when that key is missing or not an
        /// integer.
        /// </summary>
        public static int maxSkipsToDisable;

        /// <summary>
        /// null while a download is pending, true once any response has arrived, false after a
        /// failed download.
        /// </summary>
        private static bool? configReceived;
        public static event Action RaterWillOpen;

        /// <summary>
        /// true or false after a downloaded config was accepted or rejected, and null while a
        /// download is pending.
        /// </summary>
        public static bool? debugConfigValid;
        public static bool? ConfigReceived { get { return configReceived; } }

        /// <summary>
        /// Order matters: LoadInitialValues sets the config URL that DownloadConfig then uses.
        /// </summary>
        public static void Init()
        {
            LoadInitialValues();
            DownloadConfig();
        }

        public static void SetRaterLaunchAction(Action raterLaunchAction)
        {
            launchRaterWindow = raterLaunchAction;
        }

        public static void SetRaterHasRatedFunc(Func<bool> raterHasRatedFunc)
        {
            alreadyRated = raterHasRatedFunc;
        }

        public static void SetRaterHasSkippedTooMuchTimes(Func<bool> skippedTooMuchFunc)
        {
            skippedTooMuchTimes = skippedTooMuchFunc;
        }

        public static void SetRaterWindowReadinessGetter(Func<bool> readyFunc)
        {
            isRaterWindowReady = readyFunc;
        }

        public static void SetConfigUrlOverride(string urlOverride)
        {
            jsonUrlOverride = urlOverride;
        }

        /// <summary>
        /// Registers or replaces a bool condition. The target is looked up and cast on each
        /// evaluation, so by then the key's stored value must be a bool ("true" or "false" in the
        /// parameters).
        /// </summary>
        public static void SetCondition(string conditionName, Func<bool> conditionValueGetter, ConditionOperator comparisonOperator = ConditionOperator.GEqualThan)
        {
            if (!targetValues.ContainsKey(conditionName))
            {
                Debug.LogError("Key not found: " + conditionName);
            }
            conditions[conditionName] = new Condition<bool>(
                () => (bool) targetValues[conditionName],
                conditionValueGetter,
                comparisonOperator);
        }

        /// <summary>
        /// Registers or replaces an int condition; the stored target must be an int. For example,
        /// target 3 with GEqualThan and a getter returning 5 is satisfied.
        /// </summary>
        public static void SetCondition(string conditionName, Func<int> conditionValueGetter, ConditionOperator comparisonOperator = ConditionOperator.GEqualThan)
        {
            if (!targetValues.ContainsKey(conditionName))
            {
                Debug.LogError("Key not found: " + conditionName);
            }
            conditions[conditionName] = new Condition<int>(
                () => (int)targetValues[conditionName],
                conditionValueGetter,
                comparisonOperator);
        }

        /// <summary>
        /// Returns the event configured for the outcome, which is null when its parameter was
        /// absent. NotShown has no event; any other unlisted value logs a warning and uses the
        /// later event.
        /// </summary>
        public static AnalyticsEvent GetAnalyticsEventFor(RaterResult result)
        {
            switch (result)
            {
                case RaterResult.NotShown: return null;
                case RaterResult.Later: return analyticsEventLater;
                case RaterResult.Low: return analyticsEventLow;
                case RaterResult.High: return analyticsEventHigh;
                case RaterResult.CameBackAfterHigh: return analyticsEventCameBackAfterHigh;
            }
            Debug.LogWarning(Tag + "Analytics fallen through: " + result);
            return analyticsEventLater;
        }

        /// <summary>
        /// Clearing both flags makes CanShowRaterForTrigger answer ConfigBeingDownloaded until
        /// SetConfig or ConfigDownloadFailure runs.
        /// </summary>
        private static void DownloadConfig()
        {
            configReceived = null;
            debugConfigValid = null;
            DownloadManager.GetText(
                new WWW(string.IsNullOrEmpty(jsonUrlOverride)
                    ? jsonUrl
                    : jsonUrlOverride),
                SetConfig,
                ConfigDownloadFailure);
        }

        private static void LoadInitialValues()
        {
            // Takes every parameter whose key starts with "apprater_" as the local baseline.
            var vals = ParameterManager.Instance.GetAll(key => key.StartsWith("apprater_"));
            LoadValues(vals);
        }

        /// <summary>
        /// Overlays the given key/value text onto the static state; targets loaded earlier but not
        /// named here are kept.
        /// </summary>
        private static void LoadValues(Dictionary<string, string> vals)
        {
            foreach (KeyValuePair<string, string> pair in vals)
            {
                // Only condition keys become targets; the fixed keys are read further down.
                if (!pair.Key.Contains("_cond_"))
                {
                    continue;
                }

                if (!requiredKeys.Contains(pair.Key))
                {
                    requiredKeys.Add(pair.Key);
                }

                // The type is inferred from the text: "true" or "false" becomes a bool, then
                // integers are tried (e.g. "5" becomes 5), and anything else stays a string.
                if (pair.Value == "true" || pair.Value == "false")
                {
                    targetValues[pair.Key] = pair.Value == "true";
                    continue;
                }

                int ret;
                if (int.TryParse(pair.Value, out ret))
                {
                    targetValues[pair.Key] = ret;
                    continue;
                }

                Debug.LogWarning(Tag + "Treating key: " + pair.Key + " as string");
                targetValues[pair.Key] = pair.Value; //treat as string
            }

            // These indexers need the keys to be present; for a downloaded config, SetConfig has
            // already checked them.
            currentConfigName = vals["apprater_config_id"];
            raterTrigger = vals["apprater_trigger"];
            jsonUrl = vals["apprater_config_url"];
            var enabled = vals["apprater_enabled"];
            // Either "true" or "YES" enables the rater; any other value disables it.
            raterEnabled = enabled == "true" || enabled == "YES";
            if (!vals.ContainsKey("apprater_not_now_never_show")
                || !int.TryParse(vals["apprater_not_now_never_show"], out maxSkipsToDisable))
            {
                maxSkipsToDisable = 0;
            }

            LoadAnalyticsValues(vals);
        }

        /// <summary>
        /// Each outcome's event is built from "category|action" text, or left null when its key is
        /// missing.
        /// </summary>
        private static void LoadAnalyticsValues(Dictionary<string, string> vals)
        {
            analyticsEventLater = vals.ContainsKey("apprater_analytics_later")
                ? new AnalyticsEvent(vals["apprater_analytics_later"])
                : null;
            analyticsEventLow = vals.ContainsKey("apprater_analytics_1-3")
                ? new AnalyticsEvent(vals["apprater_analytics_1-3"])
                : null;
            analyticsEventHigh = vals.ContainsKey("apprater_analytics_4-5")
                ? new AnalyticsEvent(vals["apprater_analytics_4-5"])
                : null;
            analyticsEventCameBackAfterHigh = vals.ContainsKey("apprater_analytics_back-4-5")
                ? new AnalyticsEvent(vals["apprater_analytics_back-4-5"])
                : null;
        }

        /// <summary>
        /// Returns true only when every check passes. The session flag is set before the event and
        /// the launch action run, so a call made from inside them is refused.
        /// </summary>
        public static bool ShowAppRater(string trigger)
        {
            var res = CanShowRaterForTrigger(trigger);
            bool show = res == RaterShowResult.CanShow;

            if (show)
            {
                ShownInSession = true;
                if (RaterWillOpen != null)
                {
                    RaterWillOpen();
                }

                LaunchRater();
            }

            return show;
        }

        /// <summary>
        /// Checks run in this order and the first failing one names the result. A failed download
        /// (false) still passes, so the local values are used. alreadyRated and skippedTooMuchTimes
        /// are called without a null check, so they must be set before any call gets that far; the
        /// readiness getter is optional.
        /// </summary>
        public static RaterShowResult CanShowRaterForTrigger(string trigger)
        {
            if (configReceived == null)
            {
                return RaterShowResult.ConfigBeingDownloaded;
            }

            if (ShownInSession)
            {
                return RaterShowResult.AlreadyShown;
            }

            if (!raterEnabled)
            {
                return RaterShowResult.IsNotEnabled;
            }

            if (trigger != raterTrigger)
            {
                return RaterShowResult.InactiveTrigger;
            }

            if (alreadyRated())
            {
                return RaterShowResult.AlreadyRated;
            }

            if (skippedTooMuchTimes())
            { 
                return RaterShowResult.SkippedTooMuchTimes;
            }

            if (isRaterWindowReady != null && !isRaterWindowReady())
            {
                return RaterShowResult.WindowNotReady;
            }

            // Every registered condition must hold; when none are registered, the rater can show.
            bool canShow = true;
            foreach (KeyValuePair<string, ICondition> pair in conditions)
            {
                if (!pair.Value.IsSatisfied())
                {
                    canShow = false;
                    break;
                }
            }

            return canShow ? RaterShowResult.CanShow : RaterShowResult.ConditionsNotSatisfied;
        }

        private static void SetConfig(string json)
        {
            // The config is marked as received before parsing, so even a bad response ends the
            // pending state.
            configReceived = true;

            try
            {
                var configMap = JsonMapper.ToObject<Dictionary<string, string>>(json);
                // The list includes "_cond_" keys added by earlier loads, so a remote config must
                // repeat every condition key seen so far.
                foreach (string keyName in requiredKeys)
                {
                    string val;
                    if (!configMap.TryGetValue(keyName, out val))
                    {
                        throw new Exception("No required key in new config: " + keyName);
                    }

                    if (string.IsNullOrEmpty(val))
                    {
                        throw new Exception("No value for required key in new config: " + keyName);
                    }
                }
                LoadValues(configMap);
                debugConfigValid = true;
                return;
            }
            catch (Exception e)
            {
                // Any parse or validation error restores the local parameters, so the rater keeps
                // working on them.
                Debug.LogError(Tag + "Exception during config set, reloading base values\n Message: " + e.Message);
                LoadInitialValues();
                debugConfigValid = false;
            }
        }

        private static void ConfigDownloadFailure(string error)
        {
            // The local values stay in effect, and false lets CanShowRaterForTrigger go on past
            // its first check.
            configReceived = false;
            Debug.Log(Tag + "Remote config retrieval failed: " + error);
        }

        private static void LaunchRater()
        {
            Debug.Log(Tag + "Launching rater");
            launchRaterWindow();
        }

        /// <summary>
        /// Builds a multi-line status text with one line per condition, e.g.
        /// "apprater_cond_game_counter =&gt; 5 [GEqualThan] 3 = True".
        /// </summary>
        public static string GetDebugString()
        {
            string debugText = String.Empty;
            debugText += "Received config: " + (ConfigReceived == null ? "-" : ConfigReceived.ToString()) + "\n";
            debugText += "Config valid: " + (debugConfigValid == null ? "-" : debugConfigValid.ToString()) + "\n";
            debugText += "Config name: " + currentConfigName + "\n";
            debugText += "Condition count: " + conditions.Count + "\n";
            debugText += "Trigger: " + raterTrigger + "\n";
            foreach (KeyValuePair<string, ICondition> pair in conditions)
            {
                debugText += pair.Key + " => " + pair.Value.GetDebugString() + "\n";
            }
            return debugText;
        }
    }
}
