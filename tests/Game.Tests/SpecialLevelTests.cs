using System.Collections.Generic;
using System.Globalization;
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

            // A two-plane formation used again holds one pair of planes.
            var formation = new GameObject("Formation");
            formation.SetActive(false);
            var dual = formation.AddComponent<DualAircraftcontroller>();
            dual.zone = formation.AddComponent<Zone>();
            dual.zone.points = new List<Transform> { formation.transform, formation.transform, formation.transform, formation.transform };
            dual.planePositions = new List<Transform> { formation.transform, formation.transform };
            dual.plane = new GameObject("Plane");
            for (int i = 0; i < 2; i++)
            {
                formation.SetActive(true);
                Engine.Step();
                formation.SetActive(false);
            }
            Assert.Equal(2, formation.transform.childCount);

            // A pattern enemy loses one health a shot, each shot going back to its pool, and falls
            // and scores at none.
            var pattern = new GameObject("PatternEnemy").AddComponent<PatternEnemyController>();
            pattern.transform.position = new Vector3(2.5f, 3f, 0f);
            pattern.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            pattern.LaserGreenHit = pattern.Explosion = dual.plane;
            pattern.health = 2;
            pattern.ScoreValue = 100;
            int score = GameUIController.Instance.totalScore;
            Assert.False(Shoot(pattern.gameObject).activeSelf);
            Assert.True(pattern != null && score == GameUIController.Instance.totalScore);
            Assert.False(Shoot(pattern.gameObject).activeSelf);
            Assert.True(pattern == null && score < GameUIController.Instance.totalScore);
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
            TargetScript first = System.Array.Find(Object.FindObjectsOfType<TargetScript>(), t => t.anim.enabled);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("2", Saved("ShowTutorial"));
            // The next target shows without it.
            Call("BombingTutorial", "TapTpContinueButton", 2, 4f);
            Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<TargetScript>(), t => t.anim.enabled).Length);
            Assert.False(ui.isGamePause);
            Assert.Equal(1f, Time.timeScale);

            // Locked just before it times out, the first is missed and counts once among the
            // targets left.
            int left = GameObjectPooling.Instance.totalTargets;
            Engine.RunFor(5.5f);
            first.TargetSet();
            PlayerController.Instance.transform.position = first.transform.position;
            Engine.RunFor(1f);
            Assert.True(ui.TargetMissedText.activeSelf && ui.targetCounter == 0);
            Assert.Equal(left - 1, GameObjectPooling.Instance.totalTargets);
        }

        [Fact]
        public void ABossChangesPatternAsItsHealthFallsAndItsDeathSavesTheKillAndPaysItsCash()
        {
            Play("5");
            // The level table's rates of fire read the same where the decimal separator is a comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(new[] { 1f, 3f }, new[] { CSVManager.Instance.GetROF(), CSVManager.Instance.GetROFMissles() });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            var boss = SceneBuilder.Find("BOSS").GetComponent<BossFighter>();
            // Beside the patterns' line of fire, still shooting at the boss.
            PlayerController.Instance.transform.position = new Vector3(1.4f, -3f, 0f);
            var patterns = new List<string>();
            bool upward = false;
            for (int i = 0; i < 50 && !GameUIController.Instance.winPanel.activeSelf; i++)
            {
                Engine.RunFor(1f);
                // Its guns' shots fly down at the speed of the bullet type their pattern sets.
                upward |= System.Array.Exists(Object.FindObjectsOfType<BulletController>(), b => !b.tag.StartsWith("Player") && b.GetComponent<Rigidbody2D>().velocity.y > 0f);
                foreach (Transform child in boss.transform)
                {
                    if (child.name.StartsWith("Pattern") && !patterns.Contains(child.name))
                    {
                        patterns.Add(child.name);
                    }
                }
            }
            Assert.Equal(new[] { "Pattern1(Clone)", "Pattern2(Clone)", "Pattern3(Clone)" }, patterns);
            Assert.False(upward);
            Assert.False(boss.gameObject.activeSelf);
            Assert.True(GameUIController.Instance.winPanel.activeSelf);
            Assert.Equal("1", Saved("TotalBossKilled"));
            Assert.Equal("200", Saved("TotalMedals"));
            Assert.Equal("200", GameUIController.Instance.BossRewardNumber.GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void EachPowerUpSpendsOneCoolsItsButtonDownAndIsRefusedWhenNoneIsLeft()
        {
            Play("1", "B-17Count", "1", "AGMCount", "1", "DBCount", "1", "SelectedPilot", "5");
            var ui = GameUIController.Instance;
            var b17 = SceneBuilder.Find("B-17");
            var player = PlayerManager.Instance;
            float drained = 0f;
            for (int round = 0; round < 2; round++)
            {
                Call("GameUI", "OnPwrUpBSvtnButton", null, 0f);
                Call("GameUI", "OnPwrUpAGMButton", null, 0f);
                Call("GameUI", "OnPwrUpDiveBombButton", null, 1f);
                // The second round has none left: nothing starts.
                bool on = round == 0;
                drained = on ? ui.b17Timer.visibleTimer.fillAmount : drained;
                Assert.Equal(on, b17.activeSelf && player.shield.activeSelf && player.squadron.activeSelf && PowerUpManager.Instance.isAGMonline);
                Assert.Equal(!on, ui.b17BTN.interactable && ui.agmBTN.interactable && ui.divebombBTN.interactable);
                Assert.Equal("0|0|0|x0|3", Saved("B-17Count") + "|" + Saved("AGMCount") + "|" + Saved("DBCount") + "|" + ui.bSeventeenText.text + "|" + Saved("TotalPowerUpUsed"));
                Engine.RunFor(11f);
                Assert.False(b17.activeSelf || player.shield.activeSelf || player.squadron.activeSelf || PowerUpManager.Instance.isAGMonline);
                Assert.True(ui.b17BTN.interactable && ui.agmBTN.interactable && ui.divebombBTN.interactable);
                Assert.False(ui.b17Timer.gameObject.activeSelf || ui.agmTimer.gameObject.activeSelf || ui.diveBombTimer.gameObject.activeSelf);
            }
            // The pilot's cool-down boost scales the timer's own step each time: a later use drains
            // it as fast as the first.
            Save("B-17Count", "1");
            Call("GameUI", "OnPwrUpBSvtnButton", null, 1f);
            Assert.InRange(ui.b17Timer.visibleTimer.fillAmount, drained - 0.006f, drained + 0.006f);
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

            // Taken from the pool again, the tower and a ground gun are whole; every shot that hits
            // them goes back to its pool, the one that fells them too.
            player.transform.position = new Vector3(-2.5f, -3f, 0f);
            Engine.RunFor(0.5f);
            tower.gameObject.SetActive(true);
            var gun = Object.Instantiate(GameObjectPooling.Instance.groundEnemyPrefabs[0], new Vector3(0f, 3f, 0f), Quaternion.identity).GetComponent<AntiAircraft>();
            for (int i = 0; i < 3; i++)
            {
                Assert.True(tower.gameObject.activeSelf && gun.myCollider.enabled);
                Assert.False(Shoot(tower.gameObject).activeSelf || Shoot(gun.gameObject).activeSelf);
            }
            Assert.False(tower.gameObject.activeSelf || gun.myCollider.enabled);
            Engine.RunFor(1.5f);
            gun.gameObject.SetActive(true);
            Shoot(gun.gameObject);
            Assert.True(gun.myCollider.enabled);

            // An enemy shot that meets the object named ReturnObject goes back to its pool.
            var edge = new GameObject("ReturnObject").AddComponent<BoxCollider2D>();
            edge.isTrigger = true;
            GameObject shot = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.EnemyBullet);
            shot.SetActive(true);
            Engine.Step();
            Assert.False(shot.activeSelf);
            Assert.True(edge.gameObject.activeSelf && BulletPoolManager.Instance.enemyBulletPool.Contains(shot));
        }

        /// <summary>
        /// A player laser from its pool put on the object for one frame.
        /// </summary>
        static GameObject Shoot(GameObject target)
        {
            GameObject laser = BulletPoolManager.Instance.GetObject(BulletPoolManager.BulletType.PlayerBullet);
            laser.transform.position = target.transform.position;
            laser.SetActive(true);
            Engine.Step();
            return laser;
        }
    }
}
