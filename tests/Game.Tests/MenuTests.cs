/*
 * Drives the splash and Menu scenes through xUnit facts. Each test loads a scene, triggers
 * controller methods by object name with Call, and advances simulated time. It then asserts on
 * saved player values, visible panels and popup text. The static helpers read the menu controller
 * and the database's player-data dictionary through their singletons, so they work only after a
 * scene has created them. Yes and Back stand in for a player's confirm press and Escape key, and
 * each is followed by simulated time so the reaction has run before the next assertion.
 */
using System;
using System.Collections;
using System.Globalization;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Start-up and the Menu's jobs, through the scenes the host builds.
    /// </summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Expression-bodied, so the instance is looked up on every use and a Load or Restart
        /// between uses is picked up.
        /// </summary>
        static MainMenuUIController Menu => MainMenuUIController.Instance;
        /// <summary>
        /// Untyped view of the saved player data; list-valued entries such as LevelHighScore are
        /// cast to IList and edited in place.
        /// </summary>
        static IDictionary Data => DatabaseManager.Instance.playerDataDictionary;

        /// <summary>
        /// Gives null rather than stale text while the panel is hidden, so a test can tell "no
        /// popup" from any message.
        /// </summary>
        static string Popup => Menu.popupPanel.gameObject.activeSelf ? Menu.popupPanel.popupMessage.text : null;
        /// <summary>
        /// Uses activeSelf, the object's own flag, so a panel counts as shown even when a parent is
        /// inactive.
        /// </summary>
        static bool Shown(string name) => SceneBuilder.Find(name).activeSelf;
        static T Get<T>(string name) => SceneBuilder.Find(name).GetComponent<T>();

        /// <summary>
        /// Compared exactly with Assert.Equal, including the newline and leading space in NoMedals.
        /// </summary>
        const string NoLevel = "You have not yet reached required Level for purchase!", NoMedals = "You are short on coins!\n Visit store now?";

        static void Yes()
        {
            // Invokes onClick directly instead of a pointer click, then runs half a second so the
            // confirmed action completes.
            Menu.popupPanel.yesButton.onClick.Invoke();
            Engine.RunFor(0.5f);
        }

        static void Back(int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Input.PressKey(KeyCode.Escape);
                Engine.RunFor(1f);
            }
        }

        /// <summary>
        /// A first start shows the policy on the splash screen; closing it leads to the Menu after
        /// one entry ad, and a later start reaches the Menu without the policy.
        /// </summary>
        [Fact]
        public void FirstStartShowsTheBundledPolicyThenTheEntryAdAndTheMenuLaterStartsSkipThePolicy()
        {
            // Counts closed interstitials; it is subscribed before the splash loads so the entry
            // ad is caught, and unsubscribed before Restart.
            int ads = 0;
            Action closed = () => ads++;
            AdManager.InterstitialClosedEvent += closed;
            Load("SplashScreen");
            Call("PrivacyPolicy", "Show", null, 5f);
            // The shown policy must equal the bundled TextAsset's text exactly.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == Resources.Load<TextAsset>("PrivacyPolicy").text);
            Assert.Equal("SplashScreen", SceneManager.GetActiveScene().name);
            Call("PrivacyPolicy", "Close", null, 6f);
            AdManager.InterstitialClosedEvent -= closed;
            // Exactly one closed ad: the entry ad, shown once, after the policy closes.
            Assert.True(SceneManager.GetActiveScene().name == "Menu" && Shown("MainPanel") && ads == 1);

            // The second start gets no Show or Close, yet within six seconds it must reach the
            // Menu.
            Restart();
            Load("SplashScreen", 6f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PanelsStackAndBackClosesTheTopOneThenAsksToQuit()
        {
            Load("Menu");
            // No time is run after this switch; the assertion below expects the store to survive a
            // Back pressed at once.
            Call("MainMenuUI", "SwitchPanel", "StorePanel", 0f);
            Back();
            Assert.True(Shown("StorePanel"));
            // Switching to the open settings panel a second time must not stack it twice: one Back
            // below closes it and leaves the store.
            Call("MainMenuUI", "SwitchPanel", "SettingUIPanel");
            Call("MainMenuUI", "SwitchPanel", "SettingUIPanel");
            Back();
            Assert.True(!Shown("SettingUIPanel") && Shown("StorePanel"));
            Back();
            Assert.True(!Shown("StorePanel") && Popup == null);
            // With no panel left to close, Back raises the quit prompt instead.
            Back();
            Assert.Equal("Are you sure you want to quit?", Popup);
        }

        [Fact]
        public void MapUnlocksSavedLevelsSavesTheChoiceShowsItsHighScoreAndRefusesALockedMap()
        {
            Load("Menu");
            // Fifteen unlocked levels make buttons 0 to 14 interactable and 15 locked; index 11
            // holds level 12's high score.
            Save("LevelUnlocked", "15");
            ((IList)Data["LevelHighScore"])[11] = "4200";
            Call("MainMenuUI", "SwitchPanel", "MAPPanel");
            var map = Get<MapPanelController>("MAPPanel");
            Assert.True(map.levelSelectionButtons[14].interactable && !map.levelSelectionButtons[15].interactable);
            Call("MAPPanel", "RightButton");
            Call("MAPPanel", "SelectLevel", 12);
            // Level 12 on the second map is saved as "12", sets tier 1 and shows the 4200 written
            // above.
            Assert.Equal(new object[] { "12", 1, "4200" }, new object[] { Saved("SelectedLevel"), TierChanger.tier, map.highScoreText.text });
            Call("MAPPanel", "RightButton");
            Assert.Equal("Finish previous region to unlock this map!", Popup);
        }

        [Fact]
        public void PilotsUnlockAndUpgradeForMedalsOnlyAtTheRequiredLevel()
        {
            Load("Menu");
            Call("MainMenuUI", "SwitchPanel", "SelectPilotPanel");
            // Pilot 1 is refused first for dog-tag level, then at level 5 for medals.
            Call("SelectPilotPanel", "ChangePilot", 1);
            Call("SelectPilotPanel", "UnlockPilotNew");
            Assert.Equal(NoLevel, Popup);
            Save("DogTagLevel", "5");
            Call("SelectPilotPanel", "UnlockPilotNew");
            Assert.Equal(NoMedals, Popup);
            // Two Backs close the popup and then the pilot panel, so reopening it reads the new
            // medal total.
            Back(2);
            Save("TotalMedals", "9000");
            Call("MainMenuUI", "SwitchPanel", "SelectPilotPanel");
            Call("SelectPilotPanel", "UnlockPilotNew");
            Yes();
            Call("SelectPilotPanel", "UpgradePilotNew");
            Yes();
            // From 9000 medals, the unlock and one upgrade leave 2000. Convert.ToString compares
            // the stored upgrade count as text, whatever type it is stored as.
            Assert.Equal(new object[] { true, "1", "2", "2000" }, new[] { ((IList)Data["PilotUnlocked"])[1], Convert.ToString(((IList)Data["PilotUpgrades"])[1]), Saved("SelectedPilot"), Saved("TotalMedals") });
            Assert.False(Get<SelectPilot>("SelectPilotPanel").pilotLocks[1].activeSelf);
            // A second upgrade asks for a higher level than 5.
            Call("SelectPilotPanel", "UpgradePilotNew");
            Assert.Equal(NoLevel, Popup);
        }

        [Fact]
        public void StoreSellsPowerUpsForMedalsAndRefusesWhenShort()
        {
            Load("Menu");
            Call("MainMenuUI", "SwitchPanel", "StorePanel");
            Call("StorePanel", "BuyPowerUps", 1);
            Assert.Equal(NoMedals, Popup);
            Back(2);
            Save("TotalMedals", "2000");
            Call("MainMenuUI", "SwitchPanel", "StorePanel");
            for (int i = 1; i <= 3; i++)
            {
                Call("StorePanel", "BuyPowerUps", i);
                Yes();
            }
            // Three purchases of each of the three power-ups take 2000 down to 150, so 1850 is
            // recorded as spent and the menu's medal text follows.
            Assert.Equal(new[] { "3", "3", "3", "150", "1850", "150" }, new[] { Saved("B-17Count"), Saved("DBCount"), Saved("AGMCount"), Saved("TotalMedals"), Saved("TotalMedalsSpent"), Menu.medalText.text });
        }

        [Fact]
        public void DailyChestGivesOneRewardAndOpensAgainOnlyTheNextDay()
        {
            // The splash screen starts the notifications that the chest reschedules.
            Load("SplashScreen");
            Load("Menu");
            Call("MainMenuUI", "SwitchPanel", "ChestPanel");
            Assert.True(Menu.everyDayButton.activeSelf);
            Call("ChestPanel", "SelectChest", 2);
            // One chest pays at least 100 medals; lifetime medals rise by the same amount, and at
            // least one power-up is added.
            Assert.True(int.Parse(Saved("TotalMedals")) >= 100 && Saved("TotalMedals") == Saved("LifeTimeMedals") && Saved("TotalChests") == "1");
            Assert.True(int.Parse(Saved("B-17Count")) + int.Parse(Saved("DBCount")) + int.Parse(Saved("AGMCount")) > 0);
            // The next opening is about a day ahead; the window of 23 to 25 hours allows for the
            // time the test runs.
            Assert.InRange(Convert.ToDateTime(Saved("NextRewardOpen")), DateTime.Now.AddHours(23), DateTime.Now.AddHours(25));
            Assert.All(Get<ChestPanel>("ChestPanel").chests, c => Assert.False(c.enabled));
            Back();
            Call("MainMenuUI", "SwitchPanel", "ChestPanel");
            // On reopening the same day, neither the daily button nor any chest is available.
            Assert.False(Menu.everyDayButton.activeSelf || Array.Exists(Get<ChestPanel>("ChestPanel").chests, c => c.enabled));

            // A device with comma decimals reads the level table's factor 1.00 as 1.
            Back();
            // A past date makes the chest available again; zero medals make the reward the whole
            // new total.
            Save("NextRewardOpen", "2000-01-01 00:00:00", "TotalMedals", "0");
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Call("MainMenuUI", "SwitchPanel", "ChestPanel");
                Call("ChestPanel", "SelectChest", 1);
            }
            finally
            {
                // Restored in finally so a failing call does not leave German number parsing for
                // later tests.
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            }
            Assert.InRange(int.Parse(Saved("TotalMedals")), 100, 399);
        }

        [Fact]
        public void StatisticsAndTheDogTagMeterShowTheSavedTotals()
        {
            Load("Menu");
            Save("GrandTotalScore", "12345", "TotalTimeSpent", "5400", "DogTagLevel", "3", "DogTagValue", "700", "LevelUnlocked", "15");
            // Reloaded so the panels read the saved values when the scene starts; 5400 seconds
            // shows as "1:30".
            Load("Menu");
            Call("MainMenuUI", "SwitchPanel", "StatisticsPanel");
            var stats = Get<StatisticsPanel>("StatisticsPanel");
            var top = Get<TopPanel>("TopPanel");
            Assert.Equal(new[] { "12345", "1:30", "35%", "3", "1800" }, new[] { stats.lifeTimeSocreValueText.text, stats.TotalTimeSpendText.text, stats.LevelCompletion.text, top.currentLevelText.text, top.nextLevelPointText.text });
            // The fill amount is compared to three decimal places.
            Assert.Equal(0.28f, top.dogTagMeterFillBar.fillAmount, 3);
        }

        [Fact]
        public void SettingsAreSavedReadBackAndResetToTheDefaults()
        {
            Load("Menu");
            // Mode 1 mutes the background music and sets the listener volume to 0; the settings
            // are then read back after a reload.
            Call("MusicController", "UpdateMusicMode", 1);
            Call("MusicController", "UpdateSoundMode", 1);
            Call("SettingUIPanel", "GameplayUILeft");
            Call("SettingUIPanel", "InputJoyStick");
            Load("Menu");
            Assert.True(Get<MusicController>("MusicController").backGroundMusic.mute && AudioListener.volume == 0f);
            Assert.True(Saved("GameplayUI") == "left" && PlayerPrefs.GetInt("InputType") == 1);
            Call("SettingUIPanel", "ResetButton");
            Yes();
            // Reset confirmed with Yes brings back "right", deletes the InputType key and unmutes
            // the music.
            Assert.True(Saved("GameplayUI") == "right" && !PlayerPrefs.HasKey("InputType") && !Get<MusicController>("MusicController").backGroundMusic.mute);
        }

        [Fact]
        public void RewardedVideoGivesThreeHundredMedalsAndItsButtonShowsOnlyWhileOneIsCached()
        {
            // Initialised before the Menu loads, so a video is cached and the watch button is
            // shown at once.
            AdManager.Instance.Init();
            Load("Menu");
            Assert.True(Menu.WatchVideoButton.activeSelf);
            Call("MainMenuUI", "WatchVideo");
            Assert.Equal("300", Saved("TotalMedals"));
            // Pressed again before the next video has loaded: nothing, and the next video pays once.
            Call("MainMenuUI", "WatchVideo", null, 2f);
            Call("MainMenuUI", "WatchVideo");
            Assert.Equal("600", Saved("TotalMedals"));
            // Loads fail for three seconds, so no video is cached and the button hides. The flag
            // is cleared before the assertion, so a failure does not carry over to other tests.
            MobileAds.FailLoads = true;
            Engine.RunFor(3f);
            MobileAds.FailLoads = false;
            Assert.False(Menu.WatchVideoButton.activeSelf);
        }

        [Fact]
        public void LeaderboardAndSharesOpenAfterSigningIn()
        {
            Load("Menu");
            // Compared relative to the current count, so earlier leaderboard openings do not
            // matter.
            int shown = Social.LeaderboardsShown;
            Call("MainMenuUI", "ShowLeaderBoard");
            Assert.Equal(shown + 1, Social.LeaderboardsShown);
            // The store link is percent-encoded, with its ':', '/', '?' and '=' escaped, before it
            // goes into either share URL.
            string gameLink = Uri.EscapeDataString("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
            SocialManager.Instance.CheckNCallFunction(SocialManager.ActionType.FaceBookShare);
            Assert.Equal("https://www.facebook.com/sharer/sharer.php?u=" + gameLink, Application.LastOpenedURL);
            SocialManager.Instance.CheckNCallFunction(SocialManager.ActionType.GooglePlusShare);
            Assert.Equal("https://plus.google.com/share?url=" + gameLink, Application.LastOpenedURL);
        }

        [Fact]
        public void DebugPanelsSetMedalsLevelsAndDogTagAndStartTheMission()
        {
            Load("Menu");
            var mission = Get<StartMission>("StartMission");
            // Each debug control's input is set first, then its handler saves it; the FPS text
            // uses two decimals.
            mission.levelUnlock.value = 12;
            Call("StartMission", "ValueUpdate");
            Get<AddGold>("AddGold").medalField.text = "777";
            Call("AddGold", "MoreGold");
            Get<AddExp>("AddExp").inputField.text = "4";
            Call("AddExp", "SetLevel");
            Get<SetDogtagValue>("SetDogtagValue").inp.text = "90";
            Call("SetDogtagValue", "SetDogValue");
            Assert.Equal(new[] { "12", "777", "4", "90", "60.00 FPS" }, new[] { Saved("LevelUnlocked"), Saved("TotalMedals"), Saved("DogTagLevel"), Saved("DogTagValue"), Get<HUDFPS>("HUDFPS").easyText.text });
            // With no time run, the loading panel must already be shown.
            Call("StartMission", "StartButton", null, 0f);
            Assert.True(Shown("LoadingPanel"));
        }
    }
}
