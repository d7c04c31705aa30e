/*
 * Builds each scene in code through SceneBuilder and registers it under the name the scripts load
 * it by. Every scene first adds the shared singletons from Persistent, so any scene can start on
 * its own. Splash adds a loading screen and the privacy policy. Menu builds the main menu UI,
 * wires each panel's fields to the objects created for it, and collects the panels in the menu
 * controller's list. Finish is called before the debug sliders get their ranges.
 */
using System;
using System.Collections.Generic;
using MIVEFEN.Notifications.Implementation;
using MIVEFEN.Other.Info;
using MIVEFEN.Rater.Implementation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneBuilder;

/// <summary>
/// The game's scenes, built in code with the project's scripts and named as the scripts look them
/// up. Index 0 is SplashScreen, which the reset and reload buttons load.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Each name maps to the method that builds that scene, so renaming one means changing it
    /// wherever that scene is loaded.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene("SplashScreen", Splash);
        SceneManager.RegisterScene("Menu", Menu);
        SceneManager.RegisterScene("GamePlay", GamePlay);
        SceneManager.RegisterScene("DriveTool", DriveToolScene.Build);
    }

    /// <summary>
    /// The singletons that keep themselves across scenes. Every scene holds a copy so that it
    /// starts on its own; a copy that finds one already kept destroys itself.
    /// </summary>
    static void Persistent()
    {
        Add<DatabaseManager>(Root("DatabaseManager"));
        // CSVManager gets the same DataLists/LevelTable asset that BalanceChanger parses for
        // itself, so the two read one table.
        Set(Add<CSVManager>(Root("CSVManager")), "_gameDataCSV", Resources.Load("DataLists/LevelTable"));
        var rater = Add<RaterManager>(Root("RaterManager"));
        // Both windows are children of the rater's own object, so they come and go with it.
        rater.raterWindow = Child("RaterWindow", rater.gameObject, false);
        Add<RaterWindowBack>(rater.raterWindow);
        Child<Text>("RaterText", rater.raterWindow).text = "Enjoying the game? Rate it!";
        rater.thanksWindow = Child("ThanksWindow", rater.gameObject, false);
        Add<RaterThanksBack>(rater.thanksWindow);
        Child<Text>("ThanksText", rater.thanksWindow).text = "Thank you!";
    }

    /// <summary>
    /// The loading screen on an object tagged LoadingBar; it loads the next scene when enabled.
    /// </summary>
    static void Loading(GameObject go)
    {
        // AdManager.Init is called by every loading screen when it wakes. The splash screen's
        // loader is the first call and sets the ads up; the menu's loading panel makes a later
        // call, which marks the splash loader finished.
        go.tag = "LoadingBar";
        var loading = Add<LoadingProgressBar>(go);
        loading.allTips = new List<string> { "Collect resources to keep flying.", "Power-ups are bought with medals." };
        loading.locaitonTexts = new List<GameObject>(Many("location", go, 5, false));
    }

    static void Splash()
    {
        Persistent();
        // Notifications is added only to the splash scene, not through Persistent.
        Add<Notifications>(Root("Notifications"));
        // The loader subscribes to the policy's close event in Awake, so it wakes first.
        Loading(Root("LoadingProgressBar"));
        var policy = Add<PrivacyPolicy>(Root("PrivacyPolicy"));
        policy.paragraphPrefab = Prefab("Paragraph");
        // The paragraph prefab carries a Text.
        Add<Text>(policy.paragraphPrefab);
        policy.contentRect = Child<RectTransform>("Content", policy.gameObject, false);
        policy.scroll = Child<Scrollbar>("Scroll", policy.gameObject, false);
        policy.progressBar = Child<Scrollbar>("Progress", policy.gameObject, false);
        policy.errorTextObject = Child<Text>("Error", policy.gameObject, false);
        Finish();
    }

    static void Menu()
    {
        Persistent();
        // BalanceChanger and EnemyPlaneBalance keep their numbers in static fields, so GamePlay
        // still reads them after this menu is gone.
        var balance = Add<BalanceChanger>(Root("BalanceChanger"));
        Add<EnemyPlaneBalance>(Root("EnemyPlaneBalance"));
        Add<MusicController>(Root("MusicController"));
        var iap = Add<IAP>(Root("IAP"));
        var ui = Root("MainMenuUI");
        Add<CanvasScaler>(ui);
        var menu = Add<MainMenuUIController>(ui);
        menu.raycaster = Add<GraphicRaycaster>(ui);

        var top = Child<TopPanel>("TopPanel", ui);
        // The menu controller and the top panel share one Text object, so setting it from either
        // one updates the other.
        menu.medalText = top.madelCountText = Child<Text>("madelCountText", top.gameObject);
        var main = Child("MainPanel", ui);

        var map = Child("MAPPanel", ui, false);
        var mapPanel = Add<MapPanelController>(map);
        Child<Text>("Text", Child("Title", Child("Buttons", map)));
        mapPanel.highlighter = Many("highlighter", map, 4);
        mapPanel.maps = Many("map", Child("Maps", map), 4);
        // There are 40 level buttons, which is also the debug sliders' maximum below.
        // EnemyPlaneBalance's ten levels to a tier turn these into tiers 0 to 3.
        mapPanel.levelSelectionButtons = new List<Button>(Many<Button>("level", map, 40));
        mapPanel.buttonImages = new Sprite[2];
        mapPanel.loctionsDescriptions = new List<GameObject>(Array.ConvertAll(Many<Text>("Region", map, 4, false), t => t.gameObject));
        mapPanel.balanceChanger = balance;

        var pilots = Child("SelectPilotPanel", ui, false);
        var pilot = Add<SelectPilot>(pilots);
        // ConvertAll runs the lambda once for each of the five elements, so every pilot gets its
        // own handler with its own four-sprite array.
        pilot.pilotSprites = Array.ConvertAll(new int[5], i => new PilotSpritesHandler { pilotSprites = new Sprite[4] });
        pilot.pilotButtons = Many<Button>("pilot", pilots, 5);
        pilot.pilotLocks = Many("pilotLock", pilots, 5);
        pilot.txt_pilotLvlReq = Many<Text>("pilotLvlReqText", pilots, 5);
        pilot.btn_pilotLvlReq = Many<Button>("pilotLvlReq", pilots, 5);
        pilot.lvlMoneyButtons = Many<Button>("lvlMoney", pilots, 2);
        // The images are taken from the buttons themselves, so lvlMoneyImages[i] always belongs to
        // lvlMoneyButtons[i].
        pilot.lvlMoneyImages = Array.ConvertAll(pilot.lvlMoneyButtons, b => b.image);
        pilot.lvlMoneyTexts = Many<Text>("lvlMoneyText", pilots, 2);
        pilot.lvlMoneySprites = new Sprite[2];
        pilot.upgradeImages = new Sprite[2];
        pilot.heroNames = new List<string> { "Pilot 1", "Pilot 2", "Pilot 3", "Pilot 4", "Pilot 5" };
        pilot.heroAbilities = new List<string> { "Steady aim", "Fast reload", "Tough hull", "Sharp eye", "Ace" };
        pilot.mapDescriptions = new List<string> { "Map 1", "Map 2", "Map 3", "Map 4" };
        pilot.planeImages = new List<Sprite>(new Sprite[4]);

        var store = Child("StorePanel", ui, false);
        // The store's medal count is the top panel's, which every panel shows.
        Add<StorePanelController>(store).medalText = menu.medalText;
        var tabs = Add<ButtonSwitch>(store);
        tabs.buttons = Many<Image>("tab", store, 3);
        tabs.selected = new Sprite[3];
        tabs.nonSelected = new Sprite[3];
        // The IAP object is given the store panel built just above.
        iap.storePanel = store;

        var chests = Child("ChestPanel", ui, false);
        var chest = Add<ChestPanel>(chests);
        // The chests are tappable only while the day's reward is ready.
        menu.everyDayButton = Child("everyDayButton", chests);
        chest.chests = Many<Button>("chest", menu.everyDayButton, 4);
        chest.chestImages = new Sprite[2];
        chest.stars = Many<ParticleSystem>("star", chests, 4);
        // The chest panel keeps a reference to the main panel.
        chest.mainMenuPanel = main;

        var settings = Child("SettingUIPanel", ui, false);
        var setting = Add<SettingUIPanel>(settings);
        setting.leftSprites = new Sprite[2];
        setting.rightSprites = new Sprite[2];
        Add<InputControllType>(settings);

        var popup = Child("PopupPanel", ui, false);
        menu.popupPanel = Add<PopupPanel>(popup);
        // This list holds nine panels, with the main panel first. StatisticsPanel and
        // PowerUpsPopup are created only inside this list.
        menu.UIPanelGameObject = new List<GameObject> { main, map, pilots, store, chests, Child<StatisticsPanel>("StatisticsPanel", ui, false).gameObject, settings, popup, Child("PowerUpsPopup", ui, false) };

        var loading = Child("LoadingPanel", ui, false);
        // One loading panel serves both the pilot screen and StartMission, and Loading gives it
        // the LoadingBar tag.
        pilot.loadingBarPanel = loading;
        Loading(loading);

        // Unlike the hidden panels, the debug panel is created without the false argument.
        var debug = Child("DebugPanel", ui);
        Child<AddGold>("AddGold", debug);
        Child<AddExp>("AddExp", debug);
        Child<SetDogtagValue>("SetDogtagValue", debug);
        var mission = Child<StartMission>("StartMission", debug);
        mission.loadingLevelbar = loading.transform;
        Child<HUDFPS>("HUDFPS", debug);
        Child<EndGameController>("EndGameController", ui);
        Finish();
        // The debug sliders run over the levels and dog-tag levels.
        mission.levelUnlock.minValue = mission.dogtagLevel.minValue = 1;
        mission.levelUnlock.maxValue = mission.dogtagLevel.maxValue = 40;
    }
}
