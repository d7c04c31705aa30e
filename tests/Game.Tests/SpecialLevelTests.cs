using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Formations, bombing and boss levels and the power-ups, played in the host's GamePlay scene.
    /// </summary>
    public class SpecialLevelTests : GameTest
    {
        /// <summary>
        /// Starts a level as the Menu does, tutorials already seen, with the given saved values.
        /// </summary>
        static void Play(string level, params string[] saved)
        {
            Save("SelectedLevel", level, "ShowTutorial", "2");
            Save(saved).GetLevelDetails();
            Random.InitState(6);
            Load("GamePlay", 0.1f);
        }

        [Fact]
        public void AFormationFliesItsCurveAndClearsThePatternFlagWhenItsPlanesAreGone()
        {
            Play("1");
            var flight = SceneBuilder.Find("FlightPath").GetComponent<FlightPathPlacer>();
            for (int i = 0; i < 60 && !GameObjectPooling.Instance.isPatternActive; i++)
            {
                Engine.RunFor(0.5f);
            }
            // Its planes start planeGap apart.
            Assert.True(flight.gameObject.activeSelf);
            Assert.InRange(flight.allPlanes.Count, 2, 3);
            Assert.False(flight.allPlanes[flight.allPlanes.Count - 1].activeSelf);
            Engine.RunFor(1.5f);
            var walker = flight.allPlanes[0].GetComponent<SplineWalker>();
            Assert.True(walker.progress > 0f);
            Assert.Equal(walker.spline.GetPoint(walker.progress).x, walker.transform.position.x, 1);
            Engine.RunFor(8f);
            Assert.False(flight.gameObject.activeSelf);
            Assert.False(GameObjectPooling.Instance.isPatternActive);
        }

        [Fact]
        public void ABombingLevelIsWonByHittingTheRequiredTargetsAndAMissedTargetShowsItsMessage()
        {
            Play("3");
            var ui = GameUIController.Instance;
            TargetScript letGo = null;
            bool missed = false;
            for (int i = 0; i < 200 && !ui.winPanel.activeSelf; i++)
            {
                Engine.RunFor(0.5f);
                missed |= ui.TargetMissedText.activeSelf;
                foreach (var target in Object.FindObjectsOfType<TargetScript>())
                {
                    // A shown target: the first is let go, the others get their animation event and
                    // the plane flies over them.
                    if (!target.anim.enabled || target.targetCollider.enabled || target == letGo && !missed)
                    {
                        continue;
                    }
                    if (!missed && letGo == null)
                    {
                        letGo = target;
                        continue;
                    }
                    target.TargetSet();
                    PlayerController.Instance.transform.position = target.transform.position;
                }
            }
            Assert.True(missed);
            Assert.True(ui.winPanel.activeSelf);
            Assert.Equal("3/3", ui.targetCounterValue.text);
            Assert.Equal(0, GameObjectPooling.Instance.totalTargets);
        }

        [Fact]
        public void TheBombingPromptsPauseTheLevelOnceEach()
        {
            Play("3", "ShowTutorial", "1");
            var ui = GameUIController.Instance;
            Assert.True(ui.bombingIndicatorShowPanel.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Call("BombingIndicator", "TapTpContinueButton", 1, 8f);
            // The first target to show raises the second prompt.
            Assert.True(ui.bombingTutorilaPanel.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("2", Saved("ShowTutorial"));
            // The next target shows without it.
            Call("BombingTutorial", "TapTpContinueButton", 2, 4f);
            Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<TargetScript>(), t => t.anim.enabled).Length);
            Assert.False(ui.isGamePause);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ABossChangesPatternAsItsHealthFallsAndItsDeathSavesTheKillAndPaysItsCash()
        {
            Play("5");
            var boss = SceneBuilder.Find("BOSS").GetComponent<BossFighter>();
            // Beside the patterns' line of fire, still shooting at the boss.
            PlayerController.Instance.transform.position = new Vector3(1.4f, -3f, 0f);
            var patterns = new List<string>();
            for (int i = 0; i < 50 && !GameUIController.Instance.winPanel.activeSelf; i++)
            {
                Engine.RunFor(1f);
                foreach (Transform child in boss.transform)
                {
                    if (child.name.StartsWith("Pattern") && !patterns.Contains(child.name))
                    {
                        patterns.Add(child.name);
                    }
                }
            }
            Assert.Equal(new[] { "Pattern1(Clone)", "Pattern2(Clone)", "Pattern3(Clone)" }, patterns);
            Assert.False(boss.gameObject.activeSelf);
            Assert.True(GameUIController.Instance.winPanel.activeSelf);
            Assert.Equal("1", Saved("TotalBossKilled"));
            Assert.Equal("200", Saved("TotalMedals"));
            Assert.Equal("200", GameUIController.Instance.BossRewardNumber.GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void EachPowerUpSpendsOneCoolsItsButtonDownAndIsRefusedWhenNoneIsLeft()
        {
            Play("1", "B-17Count", "1", "AGMCount", "1", "DBCount", "1");
            var ui = GameUIController.Instance;
            var b17 = SceneBuilder.Find("B-17");
            var player = PlayerManager.Instance;
            for (int round = 0; round < 2; round++)
            {
                Call("GameUI", "OnPwrUpBSvtnButton", null, 0f);
                Call("GameUI", "OnPwrUpAGMButton", null, 0f);
                Call("GameUI", "OnPwrUpDiveBombButton", null, 1f);
                // The second round has none left: nothing starts.
                bool on = round == 0;
                Assert.Equal(on, b17.activeSelf && player.shield.activeSelf && player.squadron.activeSelf && PowerUpManager.Instance.isAGMonline);
                Assert.Equal(!on, ui.b17BTN.interactable && ui.agmBTN.interactable && ui.divebombBTN.interactable);
                Assert.Equal("0|0|0|x0|3", Saved("B-17Count") + "|" + Saved("AGMCount") + "|" + Saved("DBCount") + "|" + ui.bSeventeenText.text + "|" + Saved("TotalPowerUpUsed"));
                Engine.RunFor(11f);
                Assert.False(b17.activeSelf || player.shield.activeSelf || player.squadron.activeSelf || PowerUpManager.Instance.isAGMonline);
                Assert.True(ui.b17BTN.interactable && ui.agmBTN.interactable && ui.divebombBTN.interactable);
                Assert.False(ui.b17Timer.gameObject.activeSelf || ui.agmTimer.gameObject.activeSelf || ui.diveBombTimer.gameObject.activeSelf);
            }
        }

        [Fact]
        public void ASplineOfTwoCurvesGivesPointsAndDirectionsAlongEachInTurn()
        {
            var spline = new GameObject("Spline").AddComponent<BezierSpline>();
            spline.transform.position = new Vector3(1f, 0f, 0f);
            spline.points = new[] { Vector3.zero, new Vector3(0f, 1f), new Vector3(0f, 2f), new Vector3(0f, 3f), new Vector3(1f, 3f), new Vector3(2f, 3f), new Vector3(3f, 3f) };
            Assert.Equal(new Vector3(1f, 0f, 0f), spline.GetPoint(-1f));
            Assert.Equal(new Vector3(1f, 1.5f, 0f), spline.GetPoint(0.25f));
            Assert.Equal(new Vector3(2.5f, 3f, 0f), spline.GetPoint(0.75f));
            Assert.Equal(new Vector3(4f, 3f, 0f), spline.GetPoint(2f));
            Assert.Equal(Vector2.up, spline.GetDirection(0.25f));
            Assert.Equal(new Vector2(1f, 0f), spline.GetDirection(1f));
        }

        [Fact]
        public void AShipAndAGroundTowerFireOnThePlayerAndFallToItsShots()
        {
            Play("1");
            var player = PlayerController.Instance;
            var ship = SceneBuilder.Find("Ship").GetComponent<StartShipFiring>();
            var tower = SceneBuilder.Find("Tower").GetComponent<StartTowerFiring>();
            // Aside: the ship's guns start within 10 units, the tower's at the top edge.
            player.transform.position = new Vector3(-2.5f, -3f, 0f);
            Engine.RunFor(3.5f);
            Assert.True(ship.shipGuns.TrueForAll(g => g.gunTrigger) && tower.towerGuns.gunTrigger);
            // Its Left sensor on the shore turned it away.
            Assert.InRange(ship.transform.eulerAngles.z, 1f, 10f);
            // Under the ship: its guns hit the plane and fall to its missiles, then its shots sink it.
            player.transform.position = new Vector3(-1f, -3f, 0f);
            float health = player.playerHelth;
            bool towerFired = false;
            for (int i = 0; i < 300; i++)
            {
                Engine.Step();
                towerFired |= System.Array.Exists(Object.FindObjectsOfType<BulletController>(), b => b.CompareTag("EnemyBullet") && System.Math.Abs(b.transform.position.x - 1f) < 0.01f);
            }
            Assert.True(player.playerHelth < health);
            Assert.False(ship.shipGuns.Exists(g => g.gameObject.activeSelf));
            Assert.True(ship.fireOnShip.activeSelf);
            Assert.True(towerFired);
            // Under the tower: three hits send it to the ground-enemy pool.
            player.transform.position = new Vector3(1f, -3f, 0f);
            Engine.RunFor(1f);
            Assert.False(tower.gameObject.activeSelf);
            Assert.Same(GameObjectPooling.Instance.transform, tower.transform.parent);
        }
    }
}
