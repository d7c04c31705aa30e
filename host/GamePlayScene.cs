/*
 * Builds the play scene in code: GamePlay uses SceneBuilder's Root, Child, Prefab, Add, Many and
 * Under to make objects, components and prefabs, then calls Finish once to fill whatever
 * serialized references are still empty. It lays out the shared explosion prefab, the player ship,
 * the camera with its trigger edges, the GameController with its pools and boss, the B-17, and the
 * scrolling World tiles. It then hands the player and bomber to GameUI, which wires the HUD and
 * panels to them. The small helpers (Trigger, Timer, Bullet, EnemyPlane, Turret and the rest) each
 * return or attach one configured part. Given must be filled before Finish, which reads and then
 * clears it; any reference set here by hand survives Finish, since Finish only fills empty ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

/// <summary>
/// The play scene: the player, the camera with the screen's edges, the pools and level runner on
/// GameController, the scrolling World and BGSetUp, and GameUIController with its HUD and panels.
/// The camera looks at x -3..3, y -5..5; enemies come from y 7 and the player starts at y -3.
/// </summary>
public static partial class Scenes
{
    static void GamePlay()
    {
        Persistent();
        // Its tables stay filled from the Menu; a copy here lets the scene start on its own.
        Add<BalanceChanger>(Root("BalanceChanger"));
        Add<MusicController>(Root("MusicController"));
        // One explosion prefab is registered in Given under four field names, so Finish sets any
        // still-empty GameObject field with one of these names to this prefab instead of making a
        // child named after the field.
        var explosion = Prefab("Explosion");
        Add<ExplosionDestroy>(explosion);
        foreach (string name in new[] { "Explosion", "LaserGreenHit", "explosion", "explosionPrefab" })
        {
            Given[name] = explosion;
        }

        var ship = Root("PlayerShip");
        ship.tag = "Player";
        ship.transform.position = new Vector3(0f, -3f, 0f);
        // A 1 x 1 trigger box; Trigger returns the object so calls can be chained.
        Trigger(ship, 1f, 1f);
        Add<Rigidbody2D>(ship);
        var player = Add<PlayerController>(ship);
        // Setting this by hand before Finish means Fill skips it, because Fill leaves non-Unity
        // values that are not null alone; the single spawn point survives.
        player.bulletSpawns = new ShootSpawnPositions { positions = new[] { Child("bulletSpawn", ship).transform } };
        // Many makes missileSpawn0 and missileSpawn1, which are then pushed half a unit to either
        // side.
        player.missileSpawns = new ShootSpawnPositions { positions = Many<Transform>("missileSpawn", ship, 2) };
        player.missileSpawns.positions[0].localPosition = new Vector3(-0.5f, 0f, 0f);
        player.missileSpawns.positions[1].localPosition = new Vector3(0.5f, 0f, 0f);
        // These children start inactive, as Child's false argument makes them.
        player.playerTouchObject = Child("playerTouchObject", ship, false);
        player.smoke = Child("smoke", ship, false);
        player.bigSmoke = Child("bigSmoke", ship, false);
        // Child<TargetGun> returns the component, so .gameObject is taken for the GameObject
        // field.
        player.targetGun = Child<TargetGun>("TargetGun", ship, false).gameObject;

        // The edges move with the camera; its Rigidbody2D lets them meet objects that have none.
        var camera = Root("Main Camera");
        // Camera.main, which the host's touch command uses to turn a world point into a screen
        // point, finds the camera by this tag.
        camera.tag = "MainCamera";
        // At z -10 the camera sits behind the z 0 plane the objects use; B17Spawn below relies on
        // this offset.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Add<Camera>(camera);
        Add<Rigidbody2D>(camera);
        var follow = Add<FollowCamera>(camera);
        // An 8 x 14 box centred on the camera, wider and taller than the 6 x 10 view.
        Add<PlayerBulletLimit>(Trigger(Child("BulletLimit", camera), 8f, 14f));
        // An 8 x 1 strip at local y 5, on the view's top edge.
        Trigger(Child("DestroyByBoundary", camera), 8f, 1f).transform.localPosition = new Vector3(0f, 5f, 0f);
        // A 10 x 1 strip at local y -7, two units below the view's bottom edge at -5.
        Add<ReturnBulletBack>(Trigger(Child("ReturnBullets", camera), 10f, 1f)).transform.localPosition = new Vector3(0f, -7f, 0f);
        var restart = Trigger(Child("RestartWorld", camera), 10f, 1f);
        restart.tag = "RestartWorld";
        // Low enough that a target shown on a tile times out (TargetEnd) before the tile goes round.
        restart.transform.localPosition = new Vector3(0f, -32f, 0f);

        // The pools, level runner and power-ups share this one object.
        var controller = Root("GameController");
        // Apart from the ship, which game over switches off, so the power-ups' time runs on.
        var manager = Add<PlayerManager>(controller);
        // Shield and squadron are children of the ship, although PlayerManager on the controller
        // owns them.
        manager.shield = Child("shield", ship, false);
        manager.squadron = Child("squadron", ship, false);
        Add<DiveBomb>(manager.squadron);
        // The squadron's trigger is 6 x 10, the size of the camera's view.
        Trigger(manager.squadron, 6f, 10f);
        var bullets = Add<BulletPoolManager>(controller);
        // Player shots get positive speeds and fly up; the enemy shots below get negative speeds
        // and fly down.
        bullets.playerBulletPrefab = Bullet("PlayerBullet", "PlayerLaser", 12f);
        bullets.playerLongBulletPrefab = Bullet("PlayerLongBullet", "PlayerLaser", 12f);
        bullets.playerMissilePrefab = Bullet("PlayerMissile", "PlayerMissile", 8f);
        bullets.playerTargetMissilePrefab = Bullet("PlayerTargetMissile", "PlayerTargetMissile", 8f);
        bullets.enemyBulletPrefab = Bullet("EnemyBullet", "EnemyBullet", -5f);
        bullets.missileTyp1Prefab = Bullet("MissileType1", "MissileType1", -4f);
        bullets.missileTyp2Prefab = Bullet("MissileType2", "MissileType2", -4f);
        bullets.missileTyp3Prefab = Bullet("MissileType3", "MissileType3", -4f);
        bullets.circleBulletType1Prefab = Bullet("CircleBulletType1", "CircleBulletType1", -4f);
        bullets.circleBulletType2Prefab = Bullet("CircleBulletType2", "CircleBulletType2", -4f);
        // This prefab reuses the EnemyBullet tag rather than a tag of its own.
        bullets.circleBulletPrefab = Bullet("CircleBullet", "EnemyBullet", -4f);

        var pool = Add<GameObjectPooling>(controller);
        pool.enemyType1.enemyType1Prefab = EnemyPlane("Enemy1");
        pool.enemyType2.enemyType2Prefab = EnemyPlane("Enemy2");
        pool.enemyType3.enemyType3Prefab = EnemyPlane("Enemy3");
        pool.enemyType4.enemyType4Prefab = EnemyPlane("Enemy4");
        // Three spawn points, all at y 7, two units above the view's top edge.
        pool.spawnPoints = Many<Transform>("spawnPoint", controller, 3);
        for (int i = 0; i < 3; i++)
        {
            // x = 2i - 2 gives -2, 0 and 2 for i = 0, 1, 2.
            pool.spawnPoints[i].position = new Vector3(2f * i - 2f, 7f, 0f);
        }
        // Two null slots, so the array has length 2; because it is set before Finish, Fill does
        // not replace it with an empty array.
        pool.planeSkinPool = new Sprite[2];
        pool.medalPrefab = Prefab("Medal", "Medal");
        Trigger(pool.medalPrefab, 0.5f, 0.5f);
        Add<PowerUpMovement>(pool.medalPrefab).movementToPlayerEnabled = true;
        pool.resourcePrefab = Prefab("ResourceBox");
        Add<SpriteRenderer>(pool.resourcePrefab);
        Add<PowerUpMovement>(pool.resourcePrefab).movementToPlayerEnabled = true;
        var box = Add<ResourceBox>(pool.resourcePrefab);
        // Fill has not run yet, so the list is still null here and must be made before the
        // resources are added to it.
        box.resources = new List<GameObject>();
        foreach (string kind in new[] { "Oil", "Food", "Water" })
        {
            // Each resource is an inactive 0.5 x 0.5 trigger under the box.
            var resource = Trigger(Child(kind, pool.resourcePrefab, false), 0.5f, 0.5f);
            // Each resource is tagged with its own kind.
            resource.tag = kind;
            box.resources.Add(resource);
        }
        pool.targetPrefab = Target();
        pool.groundEnemyPrefabs.Add(AntiAircraftGun());
        pool.boss = Boss(controller);
        var spline = Child<BezierSpline>("Spline", controller);
        // The path runs from (-3, 7), above the view, to (3, -8), below it.
        spline.points = new[] { new Vector3(-3f, 7f), new Vector3(-3f, 2f), new Vector3(3f, 0f), new Vector3(3f, -8f) };
        // The pattern object starts inactive.
        var flight = Child<FlightPathPlacer>("FlightPath", controller, false);
        flight.noOfPlanes = 3;
        flight.planeGap = 0.5f;
        // The copies go under the placer's own transform.
        flight.planeHolder = flight.transform;
        flight.plane = new List<GameObject> { EnemyPlane("PatternEnemy") };
        // The one pattern plane walks the spline in 6 s.
        var walker = Add<SplineWalker>(flight.plane[0]);
        walker.spline = spline;
        walker.duration = 6f;
        walker.mode = SplineWalkerMode.Once;
        // CreateGap turns the copies on one by one.
        flight.plane[0].SetActive(false);
        pool.patterns.Add(flight.gameObject);

        var power = Add<PowerUpManager>(controller);
        // Three inactive audio children, alarm0..alarm2.
        power.alarmSounds = Many<AudioSource>("alarm", controller, 3, false);
        // The bomber root starts inactive.
        var b17 = Root("B-17", false);
        b17.tag = "B-17";
        Trigger(b17, 2f, 2f);
        Add<Rigidbody2D>(b17);
        var bomber = Add<B17>(b17);
        bomber.speed = 3f;
        // B17Spawn is a child of the camera, so it moves with the view.
        bomber.spwanPoint = Child("B17Spawn", camera).transform;
        // Local z 10 cancels the camera's z -10, so the spawn lies at world z 0; local y -7 is two
        // units below the view.
        bomber.spwanPoint.localPosition = new Vector3(0f, -7f, 10f);
        bomber.GunParent = Child("GunParent", b17);
        // Many makes Gun0 and Gun1; these turrets skip Turret's defaults and only get the rate
        // below.
        bomber.gunsB17 = new List<GunTurret>(Many<GunTurret>("Gun", bomber.GunParent, 2));
        foreach (var gun in bomber.gunsB17)
        {
            gun.rateOfFire = 0.3f;
        }
        power.bSeventeen = b17;

        var world = Root("World");
        // The opening animation is not played: its two events start the camera and the world.
        var opening = Add<StartFollowCamera>(camera);
        opening.fc = follow;
        opening.moveWorld = Add<MoveWorld>(world);
        opening.anim = Add<Animator>(camera);
        // These two calls run during the build, before Finish and before any script wakes.
        opening.CameraFollowStart();
        opening.StartWorldMove();
        // The BGSetUp object gets a BGSetUpData component.
        Add<BGSetUpData>(Root("BGSetUp"));
        // Fixed, as RestartWorld is: a tile that reaches RestartWorld goes two tiles up.
        var top = Root("TopSpawn").transform;
        top.position = new Vector3(0f, 18.5f, 0f);
        // A tile hides its holder in Start and shows it again with its bgObj; then its placer, off
        // until then, fills the empty holder. EnableGroundOnce fills the ground under the start.
        for (int i = 0; i < 2; i++)
        {
            // Two 10 x 20 tiles: Ground0 centred at local y 0 and Ground1 at 20, so each spans 20
            // units and they meet edge to edge.
            var tile = Trigger(Child("Ground" + i, world), 10f, 20f);
            tile.transform.localPosition = new Vector3(0f, 20f * i, 0f);
            var scroll = Add<BagroundScroll>(tile);
            // The tiles get sequence numbers 1 and 2.
            scroll.sequenceNo = i + 1;
            scroll.topBgSpwanPostion = top;
            scroll.worldChildGamObject = Child("Holder", tile);
            // The holder is the only entry in the tile's bgObj list.
            scroll.bgObj = new List<GameObject> { scroll.worldChildGamObject };
            var placer = Add<GroundPlacer>(scroll.worldChildGamObject);
            placer.enabled = false;
            // The spots are children of the tile, not of the holder, so they exist while the
            // holder is hidden.
            placer.spots = new List<Transform>(Many<Transform>("spot", tile, 3));
            for (int j = 0; j < 3; j++)
            {
                // The spots fall to (-2, 9), (0, 6) and (2, 3) for j = 0, 1, 2.
                placer.spots[j].localPosition = new Vector3(2f * j - 2f, 9f - 3f * j, 0f);
            }
        }
        // The ship and the tower stand only on Ground0, found by name through SceneBuilder.Find.
        Ship(Find("Ground0"));
        Tower(Find("Ground0"));
        var ground = Add<GroundPlacer>(Child("GroundHolder", world));
        ground.enabled = false;
        // The ground spots are children of World itself.
        ground.spots = new List<Transform>(Many<Transform>("spot", world, 3));
        for (int j = 0; j < 3; j++)
        {
            // These spots rise to (-2, 6), (0, 10) and (2, 14).
            ground.spots[j].localPosition = new Vector3(2f * j - 2f, 4f * j + 6f, 0f);
        }
        Add<EnableGroundOnce>(ground.gameObject).gp = ground;

        // GameUI runs before Finish, so its components are filled in the same pass.
        GameUI(player, bomber);
        Finish();
    }

    /// <summary>
    /// Takes the player and the bomber so the health slider and the B-17 button can be wired to
    /// them.
    /// </summary>
    static void GameUI(PlayerController player, B17 bomber)
    {
        var ui = Root("GameUI");
        // The same raycaster is given to both GameUIController and ReviveNPlay.
        var raycaster = Add<GraphicRaycaster>(ui);
        var game = Add<GameUIController>(ui);
        game.raycaster = raycaster;
        var hud = Child("HUD", ui);
        // Under makes each named field a child of the HUD, holding a component of the field's
        // type, or a plain GameObject when the field is a GameObject.
        Under(game, hud, "scoreText", "medalCountText", "oilResourceBar", "foodResourceBar", "waterResourceBar", "distanceIndicator",
              "divebombBTN", "agmBTN", "b17BTN", "bSeventeenText", "agmText", "diveBombText", "moneyTextFade", "scoreTextFade",
              "targetCounterValue", "pilotImage", "bossImage", "warningStrip", "abilityActivationText", "TargetMissedText");
        // Under leaves its children active, so this one is hidden by hand.
        game.TargetMissedText.SetActive(false);
        // The caption is a Text child of the hidden object.
        Child<Text>("Text", game.TargetMissedText).text = "Target missed!";
        bomber.bSvntnActiveButton = game.b17BTN;
        // Each Timer is an inactive child of the HUD that is tied to its button.
        game.diveBombTimer = Timer("diveBombTimer", hud, game.divebombBTN);
        game.agmTimer = Timer("agmTimer", hud, game.agmBTN);
        game.b17Timer = Timer("b17Timer", hud, game.b17BTN);
        // Set goes through reflection and also reaches non-public fields.
        Set(game, "moneyIcon", Child<Image>("moneyIcon", hud).gameObject);
        // The Text sits under an inactive LevelStrip parent.
        game.levelNoStrip = Child<Text>("levelNoStrip", Child("LevelStrip", hud, false));
        game.TargetUIs = new List<GameObject>(Many("TargetUI", hud, 3, false));
        // Only the length of new int[5] is used: five handlers, each with four empty sprite slots.
        game.PilotSprites = Array.ConvertAll(new int[5], i => new PilotSpritesHandler { pilotSprites = new Sprite[4] });
        game.BossSprites = new List<Sprite>(new Sprite[4]);
        player.healthSlider = Child<Slider>("healthSlider", hud);
        Child<GamePlayUIPlacement>("GamePlayUIPlacement", hud);
        // The chained assignment gives UIGamePlay and GameUIController the same PauseMenu
        // transform.
        Add<UIGamePlay>(ui).pausePanel = game.pausePanel = Child("PauseMenu", ui, false).transform;

        var pause = Add<PauseMenu>(game.pausePanel.gameObject);
        pause.settingPanel = Child("settingPanel", pause.gameObject, false);
        Under(game, pause.gameObject, "levelText", "locationText");
        // Five inactive description objects under the pause menu.
        game.LevelDescription = new List<GameObject>(Many("LevelDescription", pause.gameObject, 5, false));

        game.winPanel = Child("WinPanel", ui, false);
        var win = Add<WinPanel>(game.winPanel);
        Under(game, game.winPanel, "WinPanelscoreText", "WinPanelhighScoreText", "WinPanelenemyCountText", "WinPanelmedalCountText", "LineToCrossMedalsWin", "newHighScore");
        game.x2MedalsTextWon = Child<Text>("x2MedalsTextWon", game.winPanel).gameObject;
        game.BossRewardNumber = Child<Text>("BossRewardNumber", game.winPanel).gameObject;
        game.gameOverPanel = Child("GameOverPanel", ui, false);
        Under(game, game.gameOverPanel, "GameOverReasonText", "GameOverPanelScoreText", "GameOverPanelHighScoreText", "GameOverPanelEnemyCountText", "GameOverPanelMedalCountText", "LineToCrossMedalsLose");
        game.x2MedalsTextLost = Child<Text>("x2MedalsTextLost", game.gameOverPanel).gameObject;
        // One double-medals button per panel; Add also gives each button an Image.
        game.ObjectsToDisableAfterVideoAd = new[] { Child<Button>("DoubleMedalsWin", game.winPanel).gameObject, Child<Button>("DoubleMedalsLose", game.gameOverPanel).gameObject };

        // GameUIController's topBar and the win panel's fullDogtag share one TopPanel.
        game.topBar = win.fullDogtag = Child<TopPanel>("TopPanel", ui, false);
        game.popups = Child<PopupPanel>("PopupPanel", ui, false);
        // ReviveNPlay hides the panel, then starts its immortality timer: it stays active beside it.
        game.reviveAndPlayPanel = Child("ReviveAndPlayPanel", ui, false);
        // ReviveNPlay is a sibling of the panel, not a child, and it starts active.
        var revive = Child<ReviveNPlay>("ReviveNPlay", ui);
        Under(revive, game.reviveAndPlayPanel, "reviveCostText");
        revive.gameOverPanel = game.gameOverPanel;
        revive.topBar = game.topBar;
        revive.reviveAndPlayPanel = game.reviveAndPlayPanel;
        revive.raycaster = raycaster;
        revive.progressHelthBar = player.healthSlider;
        // A Button is added next to WatchAdCounter on the same child.
        Add<Button>(Child<WatchAdCounter>("WatchAdCounter", game.reviveAndPlayPanel).gameObject);

        // The pause menu and the game UI share one loading panel.
        game.loadingPanel = pause.LoadingProgressPanel = Child("LoadingPanel", ui, false);
        Loading(game.loadingPanel);
        // The tutorial and both of its panels start inactive.
        var tutorial = Child<GameTutorial>("GameTutorial", ui, false);
        tutorial.panelPowerUp = Child("panelPowerUp", tutorial.gameObject, false);
        tutorial.panelResources = Child("panelResources", tutorial.gameObject, false);
        game.tutorialPanle = tutorial.gameObject;
        var background = Child<BackgroundPause>("BackgroundPause", ui);
        background.GameTutorialController = tutorial;
        // The prompt at the start ends with ShowLevelNo's unpause; the one a target raises needs 2.
        background.BombingTutorialFirst = Child<BombingIndicator>("BombingIndicator", ui, false);
        background.BombingTutorialSecond = Child<BombingIndicator>("BombingTutorial", ui, false);
        // The game UI reaches the two prompts through their GameObjects.
        game.bombingIndicatorShowPanel = background.BombingTutorialFirst.gameObject;
        game.bombingTutorilaPanel = background.BombingTutorialSecond.gameObject;
    }

    /// <summary>
    /// A trigger box on the object, size w x h.
    /// </summary>
    static GameObject Trigger(GameObject go, float w, float h)
    {
        // The box is always a trigger, sized w x h around the object's centre.
        var box = Add<BoxCollider2D>(go);
        box.isTrigger = true;
        box.size = new Vector2(w, h);
        return go;
    }

    static PowerUpTimer Timer(string name, GameObject parent, Button button)
    {
        var timer = Child<PowerUpTimer>(name, parent, false);
        timer.enableBTN = button;
        // Every power-up timer gets the same cooldown speed.
        timer.coolDownSpeed = 0.01f;
        return timer;
    }

    /// <summary>
    /// A pooled shot that flies along its up at speed (negative: down).
    /// </summary>
    static GameObject Bullet(string name, string tag, float speed)
    {
        // Bullets are prefabs, so building one again under the same name replaces the old one.
        var bullet = Prefab(name, tag);
        Trigger(bullet, 0.2f, 0.4f);
        Add<Rigidbody2D>(bullet);
        // The sign of the speed picks the direction: positive is up, negative is down.
        Add<BulletController>(bullet).speed = speed;
        return bullet;
    }

    /// <summary>
    /// An enemy plane that flies down and shoots at the player when above it.
    /// </summary>
    static GameObject EnemyPlane(string name)
    {
        var plane = Prefab(name, "Enemy");
        Trigger(plane, 1f, 1f);
        Add<Rigidbody2D>(plane);
        Add<AudioSource>(plane);
        var enemy = Add<Enemy>(plane);
        // myCollider is the box that Trigger added just above.
        enemy.myCollider = plane.GetComponent<BoxCollider2D>();
        enemy.health = 2;
        enemy.ScoreValue = 100;
        enemy.speed = 2f;
        enemy.feedbackDisplayDuration = 0.5f;
        enemy.canShoot = true;
        enemy.shootingType = EnemyBase.ShootingType.EnemyBullet;
        enemy.fireRate = 2f;
        enemy.Glow = Child("Glow", plane, false);
        enemy.shotSpawn = Child("shotSpawn", plane).transform;
        // Shots leave one unit below the plane's centre.
        enemy.shotSpawn.localPosition = Vector3.down;
        enemy.myFeedbackText = Child<Text>("feedback", plane);
        // The host's texts command lists only enabled Text components, so this one stays out of
        // the list until it is enabled.
        enemy.myFeedbackText.enabled = false;
        return plane;
    }

    static GameObject AntiAircraftGun()
    {
        var prefab = Prefab("AntiAircraft", "GroundEnemy");
        Trigger(prefab, 1f, 1f);
        var gun = Add<AntiAircraft>(prefab);
        gun.myCollider = prefab.GetComponent<BoxCollider2D>();
        gun.baseImages = new Sprite[4];
        gun.headImages = new Sprite[4];
        gun.health = 3;
        gun.scoreValue = 200;
        // The gun has one turret that fires enemy bullets.
        gun.myGun = new[] { Turret("Gun", prefab, BulletPoolManager.BulletType.EnemyBullet) };
        gun.feedbackText = Child<Text>("feedback", prefab);
        gun.feedbackText.enabled = false;
        return prefab;
    }

    /// <summary>
    /// A tower standing on a tile's ground (its sprite follows the map), riding with it until it
    /// falls into the ground-enemy pool; its gun starts at the top edge (DestroyByBoundary).
    /// </summary>
    static void Tower(GameObject tile)
    {
        // The tower stands at (1, 9) on the tile and moves with it.
        var go = Trigger(Child("Tower", tile), 1f, 1f);
        go.tag = "GroundEnemy";
        go.transform.localPosition = new Vector3(1f, 9f, 0f);
        var tower = Add<StartTowerFiring>(go);
        tower.towerSprite = Add<SpriteRenderer>(go);
        tower.towerSprites = new List<Sprite>(new Sprite[2]);
        tower.health = 3;
        tower.ScoreValue = 300;
        tower.towerGuns = Turret("Gun", go, BulletPoolManager.BulletType.EnemyBullet);
    }

    /// <summary>
    /// A ship on the sea of a tile, riding with it (it has no pool). Its guns, shot one by one,
    /// must fall before it takes hits; its Left sensor on the shore turns it away.
    /// </summary>
    static void Ship(GameObject tile)
    {
        // A 1.5 x 3 trigger at (-1, 7) on the tile.
        var ship = Trigger(Child("Ship", tile), 1.5f, 3f);
        ship.tag = "Ship";
        ship.transform.localPosition = new Vector3(-1f, 7f, 0f);
        Add<Rigidbody2D>(ship);
        var firing = Add<StartShipFiring>(ship);
        firing.health = 3f;
        firing.fireOnShip = Child("fireOnShip", ship, false);
        firing.shipGuns = new List<GunTurret>();
        for (int i = 0; i < 2; i++)
        {
            var gun = Turret("ShipGun" + i, ship, BulletPoolManager.BulletType.EnemyBullet);
            // The guns' x offsets are i - 0.5, giving -0.5 and 0.5.
            Trigger(gun.gameObject, 0.5f, 0.5f).transform.localPosition = new Vector3(i - 0.5f, 0f, 0f);
            // Each ship gun takes one hit, overriding Turret's default health of 3.
            gun.health = 1f;
            firing.shipGuns.Add(gun);
        }
        var left = Trigger(Child("Left", ship), 0.5f, 0.5f);
        left.transform.localPosition = new Vector3(-1f, 1f, 0f);
        var sensor = Add<ShipsObstacles>(left);
        sensor.Ship = ship.transform;
        sensor.myCollider = left.GetComponent<BoxCollider2D>();
        // Land is a 2 x 2 trigger on the tile, up and to the left of the ship.
        var land = Trigger(Child("Land", tile), 2f, 2f);
        land.tag = "Land";
        land.transform.localPosition = new Vector3(-2.5f, 9.2f, 0f);
    }

    /// <summary>
    /// Sets the defaults of 1.5 for rate of fire and 3 for health; callers may overwrite them.
    /// </summary>
    static GunTurret Turret(string name, GameObject parent, BulletPoolManager.BulletType type)
    {
        var gun = Child<GunTurret>(name, parent);
        gun.bulletType = type;
        gun.rateOfFire = 1.5f;
        gun.health = 3f;
        return gun;
    }

    /// <summary>
    /// A bombing target: shown once it reaches the top edge, bombed when the player flies over it
    /// while its Target collider is on (TargetSet, an animation event in the game).
    /// </summary>
    static GameObject Target()
    {
        var prefab = Prefab("Target", "Target");
        Trigger(prefab, 1f, 1f);
        Add<AudioSource>(prefab);
        var target = Add<TargetScript>(prefab);
        target.targetCollider = prefab.GetComponent<BoxCollider2D>();
        // Target's collider starts off.
        target.targetCollider.enabled = false;
        target.targetSprites = new List<Sprite>(new Sprite[8]);
        var post = Trigger(Child("BombingCheckPost", prefab), 1f, 1f);
        // The check-post collider starts off.
        post.GetComponent<BoxCollider2D>().enabled = false;
        var check = Add<TargetCheckPost>(post);
        check.checkPostParent = prefab;
        check.checkPostCollider = post.GetComponent<BoxCollider2D>();
        // One turret is shared by the check post and the target.
        check.gun = target.gunShootBack = Turret("gunShootBack", prefab, BulletPoolManager.BulletType.EnemyBullet);
        target.post = post.transform;
        var enabler = Trigger(Child("TargetChildCollider", prefab), 1f, 1f);
        target.targetChildCollider = enabler.GetComponent<BoxCollider2D>();
        Add<TargetEnabler>(enabler).target = target;
        Add<GroundTargetIndicator>(prefab).arrow = Child<SpriteRenderer>("arrow", prefab, false).transform;
        return prefab;
    }

    /// <summary>
    /// The boss (its turrets' grandparent must be named BOSS) and the gun patterns that
    /// CSVManager.GetBossPattern loads by the level table's pattern_1..3 names.
    /// </summary>
    static GameObject Boss(GameObject parent)
    {
        // The boss starts inactive at world y 8, above the view, and BossPosition is set to y 3.
        var boss = Trigger(Child("BOSS", parent, false), 3f, 2f);
        boss.tag = "Boss";
        boss.transform.position = new Vector3(0f, 8f, 0f);
        var fighter = Add<BossFighter>(boss);
        fighter.bossPosition = Child("BossPosition", parent).transform;
        fighter.bossPosition.position = new Vector3(0f, 3f, 0f);
        // The patterns fire in order: Pattern1 fires EnemyBullet, Pattern2 fires MissileType2 and
        // Pattern3 fires CircleBulletType1.
        var types = new[] { BulletPoolManager.BulletType.EnemyBullet, BulletPoolManager.BulletType.MissileType2, BulletPoolManager.BulletType.CircleBulletType1 };
        for (int i = 0; i < 3; i++)
        {
            var pattern = Prefab("Pattern" + (i + 1));
            // Fill never creates a BossPatternScriptableMaker for an empty reference, so the
            // patterns' settings are attached here by hand.
            var settings = Add<BossPatternScriptableMaker>(pattern);
            settings.bulletType = types[i];
            settings.health = 10f;
            // Both guns of a pattern share one settings object.
            foreach (var gun in Many<GunTurret>("Gun", pattern, 2))
            {
                gun.OverrideSettings = settings;
                gun.rateOfFire = 1f;
                gun.gunTrigger = true;
            }
            // Each pattern is registered under the path Guns Patterns/Pattern1 through Guns
            // Patterns/Pattern3.
            Resources.RegisterPrefab("Guns Patterns/" + pattern.name, pattern);
        }
        return boss;
    }
}
