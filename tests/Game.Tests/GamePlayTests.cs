/*
 * Drives the GamePlay scene one Engine frame at a time and checks what a player would see and what
 * DatabaseManager saves: levels won, lost, revived, paused and left for the menu. Each test begins
 * from the empty world and its own save folder that GameTest gives it. Play saves values first and
 * then loads the scene, so the values are already in place when the scene starts. The other
 * helpers stand in for the player: they press a touch or a key, or they put a pooled bullet or
 * medal on the plane and then run a frame. Ad tests call AdManager.Instance.Init before playing
 * and count the InterstitialClosedEvent calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GamePlayTests : GameTest
    {
        /// <summary>
        /// The property is read again on each use, so it always gives the controller of the scene
        /// loaded last, for example after NextLevel or a replay.
        /// </summary>
        static GameUIController UI => GameUIController.Instance;

        /// <summary>
        /// Saved data as the menu leaves it, then GamePlay past its "Level N" strip (or into the tutorial).
        /// </summary>
        static void Play(params string[] saved)
        {
            Save(saved);
            // The default of 3.5 s covers the "Level N" strip before play begins.
            Load("GamePlay", 3.5f);
        }

        /// <summary>
        /// Frames in which the player holds a touch under the lowest enemy still ahead of the plane.
        /// </summary>
        static void Fly(float seconds)
        {
            Transform player = PlayerController.Instance.transform;
            // Fly(5f) runs 300 steps.
            for (int i = 0; i < seconds * 60; i++)
            {
                Enemy next = null;
                foreach (Enemy e in Object.FindObjectsOfType<Enemy>())
                {
                    // Only enemies above the plane with an enabled collider count. Of these, the
                    // lowest is chosen: with enemies at y 2 and y 6 over a plane at y 0, the one
                    // at y 2 is chosen.
                    if (e.myCollider.enabled && e.transform.position.y > player.position.y && (next == null || e.transform.position.y < next.transform.position.y))
                    {
                        next = e;
                    }
                }
                // With no enemy ahead, nothing is pressed, but the frame still runs.
                if (next != null)
                {
                    // The touch goes at the enemy's x and the plane's own y, turned into screen
                    // pixels, so it lies straight across from the plane.
                    Input.PressMouse(Camera.main.WorldToScreenPoint(new Vector3(next.transform.position.x, player.position.y, 0f)));
                }
                Engine.Step();
            }
        }

        /// <summary>
        /// Enemy bullets meet the player until it is down; the game-over panel comes a second later.
        /// </summary>
        static void ShootDown()
        {
            // One bullet is placed on the plane each frame until its health is zero or below.
            while (PlayerController.Instance.playerHelth > 0)
            {
                GameObject shot = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.EnemyBullet);
                shot.transform.position = PlayerController.Instance.transform.position;
                shot.SetActive(true);
                Engine.Step();
            }
            // The 1.5 s covers the second before the game-over panel appears.
            Engine.RunFor(1.5f);
        }

        /// <summary>
        /// A medal from the pool dropped onto the player.
        /// </summary>
        static void PickUpMedal()
        {
            GameObject medal = GameObjectPooling.Instance.GetObject(GameObjectPooling.ObjectType.Medal);
            medal.transform.position = PlayerController.Instance.transform.position;
            medal.SetActive(true);
            // The frame lets the medal and the plane meet.
            Engine.Step();
        }

        static void Key(KeyCode key)
        {
            Input.PressKey(key);
            // The press must be followed by a frame so the scene can read it.
            Engine.Step();
        }

        [Fact]
        public void StartingAMissionWithoutPowerUpsAsksFirstThenLoadsTheLevelWithItsTutorial()
        {
            Load("Menu");
            // This goes through the menu's own panels in order. With no power-ups saved, the pilot
            // panel asks before it loads anything.
            Call("MainMenuUI", "SwitchPanel", "MAPPanel");
            Call("MAPPanel", "SelectLevel", 1);
            Call("MainMenuUI", "SwitchPanel", "SelectPilotPanel");
            Call("SelectPilotPanel", "EnableLoadingBarWithPowerUpsCheck");
            Assert.Equal("You ran out of power-ups, would you like to get more?", SceneBuilder.Find("PopupPanel/popupMessage").GetComponent<Text>().text);

            // Choosing "no" goes on without power-ups and shows the loading panel. One second
            // later GamePlay is the active scene.
            SceneBuilder.Find("PopupPanel/noButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(SceneBuilder.Find("LoadingPanel").activeSelf);
            Engine.RunFor(1f);
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal("Level 1", UI.levelNoStrip.text);
            Assert.True(UI.tutorialPanle.activeSelf);
            // The first play of a level opens the tutorial with time stopped, and it saves
            // ShowTutorial as "1". The other tests save that value so they play without the
            // tutorial.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("1", Saved("ShowTutorial"));
        }

        [Fact]
        public void ANormalLevelsEnemiesFireAndFallItsResourcesDrainAndRefillAndItEndsInAWin()
        {
            Play("ShowTutorial", "1");
            // After 5 s the water bar is already below full.
            Fly(5f);
            Assert.True(UI.waterResourceBar.fillAmount < 1f);
            // By 31 s in all, the plane has been hit, enemies have fallen, and the medals and
            // score texts match their counts. A refill has been saved and brought water back above
            // 90, and the level has ended in a win.
            Fly(26f);
            Assert.True(PlayerController.Instance.playerHelth < PlayerController.Instance.healthSlider.maxValue);
            Assert.True(GameObjectPooling.Instance.enemyDestroyed > 0);
            Assert.Equal(UI.totalScore.ToString(), UI.scoreText.text);
            Assert.True(UI.medalCount > 0);
            Assert.Equal(UI.medalCount.ToString(), UI.medalCountText.text);
            Assert.Equal("1", Saved("TotalResourceCollected"));
            Assert.True(PowerUpManager.Instance.waterResource > 90f);
            Assert.True(UI.winPanel.activeSelf);
        }

        [Fact]
        public void WinningSavesTheResultsOnceUnlocksTheNextLevelAndNextLoadsIt()
        {
            // DogTagValue 1400 plus a score over 100 passes 1500, so the tag rises to level 2 and
            // keeps the rest. For example, a score of 300 saves level "2" and value "200".
            Play("ShowTutorial", "1", "DogTagValue", "1400", "TotalMedals", "5");
            Fly(8f);
            PickUpMedal();
            // The win is called directly once medals and score exist, and 4.5 s run for the win
            // panel and the saving.
            Call("GameUI", "PlayerGameWin", null, 4.5f);
            int score = UI.totalScore;
            Assert.True(score > 100 && UI.medalCount > 0);
            Assert.Equal(score.ToString(), UI.WinPanelscoreText.text);
            Assert.Equal(score.ToString(), Saved("TotalHighScore"));
            // Entry 0 of LevelHighScore holds level 1's best.
            Assert.Equal(score.ToString(), ((System.Collections.IList)DatabaseManager.Instance.playerDataDictionary["LevelHighScore"])[0]);
            Assert.Equal((5 + UI.medalCount).ToString(), Saved("TotalMedals"));
            Assert.Equal("2", Saved("DogTagLevel"));
            Assert.Equal((1400 + score - 1500).ToString(), Saved("DogTagValue"));
            Assert.Equal(GameObjectPooling.Instance.enemyDestroyed.ToString(), Saved("TotalEnemyDestroyed"));
            Assert.NotEqual("0", Saved("TotalTimeSpent"));
            Assert.Equal("2", Saved("LevelUnlocked"));

            // NextLevel loads the next level and saves it as the selected one.
            Call("GameUI", "NextLevel", null, 1f);
            Assert.Equal("Level 2", UI.levelNoStrip.text);
            Assert.Equal("2", Saved("SelectedLevel"));

            // The game has 40 levels: a win of level 10 goes on to 11.
            Play("SelectedLevel", "10", "LevelUnlocked", "10");
            // Play reuses the loaded DatabaseManager, so the save still holds the earlier keys.
            Call("GameUI", "PlayerGameWin", null, 4.5f);
            Call("GameUI", "NextLevel", null, 1f);
            Assert.Equal("Level 11", UI.levelNoStrip.text);
        }

        [Fact]
        public void LosingShowsWhyThenTheResultDoublesMedalsForAVideoOnceAndBackGoesToTheMenuAfterAnInGameAd()
        {
            // As the splash's and the menu's loading screens do: the second asks for the in-game ad.
            AdManager.Instance.Init();
            AdManager.Instance.Init();
            Play("ShowTutorial", "1");
            // On a fresh save, one pooled medal shows and saves as 10.
            PickUpMedal();
            ShootDown();
            Assert.True(UI.reviveAndPlayPanel.activeSelf);
            Assert.Equal("You were killed by the enemy force!", UI.GameOverReasonText.text);

            Call("GameUI", "GameOverShowResult");
            Assert.True(UI.gameOverPanel.activeSelf);
            Assert.Equal("10", UI.GameOverPanelMedalCountText.text);
            Assert.Equal("10", Saved("TotalMedals"));
            // The second call changes nothing: the total goes 10 to 20, not to 40.
            Call("GameUI", "DoubleMedalsOnce", false, 2f);
            Call("GameUI", "DoubleMedalsOnce", false, 2f);
            Assert.True(UI.x2MedalsTextLost.activeSelf);
            Assert.Equal("20", Saved("TotalMedals"));
            // The game-over panel stays in GamePlay with time stopped until Escape is pressed.
            Assert.True(GameObject.Find("GameController") != null);
            Assert.Equal(0f, Time.timeScale);

            int ads = 0;
            System.Action closed = () => ads++;
            AdManager.InterstitialClosedEvent += closed;
            // Escape leaves for the menu. One second is enough for the in-game ad to close once
            // and for Menu to load.
            Key(KeyCode.Escape);
            Engine.RunFor(1f);
            AdManager.InterstitialClosedEvent -= closed;
            Assert.True(SceneManager.GetActiveScene().name == "Menu" && ads == 1);
        }

        [Fact]
        public void TheInGameAdIsShownAgainTwoGamesAfterTheFirst()
        {
            AdManager.Instance.Init();
            AdManager.Instance.Init();
            int ads = 0;
            System.Action closed = () => ads++;
            AdManager.InterstitialClosedEvent += closed;
            for (int games = 1; games <= 2; games++)
            {
                // The inner loop starts the scene again without quitting, so three games start in
                // all and two end by quitting to the menu. With ads == 2, the quit after the third
                // game shows the ad again.
                for (int i = 0; i < games; i++)
                {
                    Play("ShowTutorial", "1");
                }
                Call("GameUI", "PauseGame");
                // Pause option 3 quits to the menu. The 5 s cover the ad and the load.
                Call("PauseMenu", "PauseMenuSelection", 3, 5f);
            }
            AdManager.InterstitialClosedEvent -= closed;
            Assert.True(SceneManager.GetActiveScene().name == "Menu" && ads == 2);
        }

        [Fact]
        public void ReviveIsRefusedWhenMedalsAreShortAndCostsMedalsOrAVideoWhateverEndedTheGame()
        {
            AdManager.Instance.Init();
            Play("ShowTutorial", "1", "TotalMedals", "400", "AGMCount", "1");
            // With 400 medals the revive is refused and the downed plane stays inactive.
            ShootDown();
            Call("ReviveNPlay", "ReviveBtnClk");
            Assert.Equal("You don't have enough medals.", UI.popups.popupMessage.text);
            Assert.False(PlayerController.Instance.gameObject.activeSelf);

            Save("TotalMedals", "600");
            // At 600 medals the revive costs 500, leaving 100 and counting 500 as spent. The plane
            // comes back active and immortal.
            Call("ReviveNPlay", "ReviveBtnClk");
            Assert.True(PlayerController.Instance.gameObject.activeSelf && PlayerController.Instance.isPlayerImmortal);
            Assert.Equal("100", Saved("TotalMedals"));
            Assert.Equal("500", Saved("TotalMedalsSpent"));

            // A shield that is on when the game ends runs out after the revive.
            Call("GameUI", "OnPwrUpAGMButton");
            // With the shield on and water nearly empty, the game ends for lack of resources
            // within 2 s and shows the video offer.
            PowerUpManager.Instance.waterResource = 0.5f;
            Engine.RunFor(2f);
            Assert.Equal("You ran out of Resources !!!", UI.GameOverReasonText.text);
            GameObject watchAd = SceneBuilder.Find("WatchAdCounter");
            Assert.True(watchAd.activeSelf);
            // The offer's own object is passed as the argument. The video revive refills water and
            // costs no medals.
            SceneBuilder.Find("ReviveNPlay").SendMessage("ShowAdToReviveDestroyCaller", watchAd);
            Engine.RunFor(0.5f);
            Assert.False(UI.isGameOver);
            Assert.True(PowerUpManager.Instance.waterResource > 99f);
            Assert.Equal("100", Saved("TotalMedals"));
            // Ten seconds later, the shield that was on before the game ended has gone.
            Engine.RunFor(10f);
            Assert.False(PlayerManager.Instance.shield.activeSelf || PowerUpManager.Instance.isAGMonline);
        }

        [Fact]
        public void AReviveVideoThatCouldNotShowIsNotPlayedByALaterVideo()
        {
            Play("ShowTutorial", "1");
            ShootDown();
            // No video has loaded yet: the offer does nothing.
            Call("ReviveNPlay", "ShowAdToReviveDestroyCaller", SceneBuilder.Find("WatchAdCounter"));
            // Only after Init does a video load. That video doubles the medals, and the earlier
            // revive offer does not come back: the game stays over.
            AdManager.Instance.Init();
            Call("GameUI", "GameOverShowResult");
            Call("GameUI", "DoubleMedalsOnce", false, 2f);
            Assert.True(UI.x2MedalsTextLost.activeSelf && UI.gameOverPanel.activeSelf && UI.isGameOver);
        }

        [Fact]
        public void TheTutorialPagesThenPauseResumeBackgroundPauseAndReplay()
        {
            // No ShowTutorial is saved, so the tutorial opens on level 4.
            Play("SelectedLevel", "4", "LevelUnlocked", "4");
            var tutorial = SceneBuilder.Find("GameTutorial").GetComponent<GameTutorial>();
            // Escape leaves the power-up page showing, nextButton 3 moves to the resources page,
            // and a second Escape closes the tutorial.
            Key(KeyCode.Escape);
            Assert.True(tutorial.panelPowerUp.activeSelf);
            Call("GameTutorial", "nextButton", 3);
            Assert.True(tutorial.panelResources.activeSelf);
            Key(KeyCode.Escape);
            Assert.False(tutorial.gameObject.activeSelf);
            // After the 3.5 s strip, the game runs unpaused.
            Engine.RunFor(3.5f);
            Assert.False(UI.isGamePause);

            Call("GameUI", "PauseGame");
            Assert.True(UI.pausePanel.gameObject.activeSelf && Time.timeScale == 0f);
            // Option 1 resumes the game.
            Call("PauseMenu", "PauseMenuSelection", 1);
            Assert.False(UI.pausePanel.gameObject.activeSelf || UI.isGamePause);
            // Escape toggles the pause. With the settings popup open, the first Escape closes only
            // the popup and the game stays paused.
            Key(KeyCode.Escape);
            Assert.True(UI.pausePanel.gameObject.activeSelf && UI.isGamePause);
            Call("PauseMenu", "PopUpSettings");
            Key(KeyCode.Escape);
            Assert.True(UI.isGamePause);
            Key(KeyCode.Escape);
            Assert.False(UI.isGamePause || UI.pausePanel.gameObject.activeSelf);
            // The app sent to the background pauses it.
            Call("BackgroundPause", "OnApplicationPause");
            Assert.True(UI.pausePanel.gameObject.activeSelf && UI.isGamePause);
            Call("PauseMenu", "PauseMenuSelection", 1);

            // Option 4 reloads the game after 1 s. A game started with SelectedLevel "4" comes
            // back as level 3 in the save and on the strip, and it is a bombing level.
            Call("PauseMenu", "PauseMenuSelection", 4, 1f);
            Assert.Equal("3", Saved("SelectedLevel"));
            Assert.Equal("Level 3", UI.levelNoStrip.text);
            Assert.Equal(GameObjectPooling.LevelType.BombingLevel, GameObjectPooling.Instance.levelType);
        }
    }
}
