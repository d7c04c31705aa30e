/*
 * Checks the rating prompt and the reminder notifications. The rater keeps session state in
 * process-wide statics, so NewProcess resets them by reflection, and xUnit's new instance per test
 * runs it before each fact. Game plays one GamePlay round to a win or a loss. Ask restarts into
 * the Menu with counters that meet every prompt condition, then answers with the named
 * RaterManager method; the saved answers carry over from one Ask to the next.
 */
using System;
using System.Linq;
using System.Reflection;
using MIVEFEN.Notifications.Internal;
using MIVEFEN.Rater.Controller;
using MIVEFEN.Rater.Implementation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RaterAndNotificationTests : GameTest
    {
        /// <summary>
        /// The rater's session state lives in statics that the game keeps for the whole process;
        /// each test starts as a new process would.
        /// </summary>
        public RaterAndNotificationTests()
        {
            NewProcess();
        }

        static void NewProcess()
        {
            // Clears the private once-per-session flag, so a prompt shown in an earlier test does
            // not block the next.
            typeof(AppRaterController).GetField("ShownInSession", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            SessionInfo.GameCounter = SessionInfo.GameBalance = SessionInfo.WonInARow = 0;
        }

        static bool RaterOpen => RaterManager.Instance.raterWindow.activeSelf;

        static void Game(bool win)
        {
            Load("GamePlay", 2f);
            if (win)
            {
                // A win needs only PlayerGameWin; a loss also needs GameOverShowResult to finish
                // the round.
                Call("GameUI", "PlayerGameWin", null, 5f);
            }
            else
            {
                Call("GameUI", "PlayerGameOver", null, 2f);
                Call("GameUI", "GameOverShowResult");
            }
        }

        /// <summary>
        /// A new start after three games with a win; true when the rater opened, then answered.
        /// </summary>
        bool Ask(string answer)
        {
            Restart();
            NewProcess();
            Load("Menu");
            // Three games, balance 1 and one win in a row are the lowest values that open it; the
            // next test lowers each in turn.
            SessionInfo.GameCounter = 3;
            SessionInfo.GameBalance = SessionInfo.WonInARow = 1;
            bool shown = RaterManager.Instance.ShowRater();
            // The return value must match whether the window is actually open.
            Assert.Equal(shown, RaterOpen);
            if (shown)
            {
                Call("RaterManager", answer);
            }
            return shown;
        }

        [Fact]
        public void RaterOpensAfterTheThirdGameOnAWinningBalanceAndRecordsLater()
        {
            Save("ShowTutorial", "1");
            Game(true);
            Game(false);
            Assert.False(RaterOpen);
            Game(true);
            Assert.True(RaterOpen);

            Call("RaterManager", "RateLater");
            Assert.False(RaterOpen);
            Assert.Equal("Later", PlayerPrefs.GetString("apprater_result"));
            Assert.Equal(1, PlayerPrefs.GetInt("apprater_skips"));
        }

        [Fact]
        public void RaterIsNotShownWhileAConditionFailsNorAfterThreeLaters()
        {
            Load("Menu");
            // Each tuple lowers one of the three counters by one below the values Ask uses.
            foreach (var (games, balance, won) in new[] { (2, 1, 1), (3, 0, 1), (3, 1, 0) })
            {
                SessionInfo.GameCounter = games;
                SessionInfo.GameBalance = balance;
                SessionInfo.WonInARow = won;
                Assert.False(RaterManager.Instance.ShowRater());
            }
            Assert.False(RaterOpen);

            // Three Laters are allowed; after the third, the prompt is not shown again.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Ask("RateLater"));
            }
            Assert.False(Ask("RateLater"));
        }

        [Fact]
        public void LowIsAskedAgainButHighIsNot()
        {
            // A low rating shows the thanks window and is recorded. It does not stop the next Ask,
            // while a high rating does.
            Assert.True(Ask("RateLow"));
            Assert.True(RaterManager.Instance.thanksWindow.activeSelf);
            Assert.Equal("Low", PlayerPrefs.GetString("apprater_result"));

            Assert.True(Ask("RateHigh"));
            Assert.Equal("High", PlayerPrefs.GetString("apprater_result"));
            Assert.Equal("market://details?id=com.example.planes", Application.LastOpenedURL);
            Assert.False(Ask("RateLater"));
        }

        [Fact]
        public void RemindersAreScheduledAtStartAndOpeningAChestDropsTodaysOne()
        {
            Load("SplashScreen");
            DateTime six = DateTime.Today.AddHours(18);
            // Reminders are at 18:00 today, tomorrow, the day after and nine days on. From 18:00
            // the first is dropped: at 19:00 only ids 1 to 3 are expected.
            var expected = new[] { (0, six), (1, six.AddDays(1)), (2, six.AddDays(2)), (3, six.AddDays(9)) }
                .Skip(DateTime.Now.Hour < 18 ? 0 : 1);
            Assert.Equal(expected, NotificationsAndroid.Scheduled.Select(n => (n.Id, n.Time)));

            Load("Menu");
            Call("MainMenuUI", "SwitchPanel", "ChestPanel");
            Call("ChestPanel", "SelectChest", 1);
            // Opening a chest drops id 0 and leaves the later three, in order.
            Assert.Equal(new[] { 1, 2, 3 }, NotificationsAndroid.Scheduled.Select(n => n.Id));
        }
    }
}
