using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, as the scene files would hold them: built from the project's own components,
/// with only the objects and fields that those components use. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Clearing first keeps a second call from listing the scenes twice. The add order is each
    /// scene's place in the list, with Menu first.
    /// </summary>
    public static void Register()
    {
        SceneManager.buildList.Clear();
        SceneManager.buildList.Add(Menu);
        SceneManager.buildList.Add(Stage1);
        SceneManager.buildList.Add(Stage2);
    }

    static void Menu()
    {
        var stages = Add<StageManager>("StageManager");
        stages.stage02Button = Add<Button>("Stage02Button");
        stages.lockDisplay = Add<Image>("LockDisplay");
        stages.locked = new Sprite { name = "Locked" };
        stages.unLocked = new Sprite { name = "Unlocked" };
        stages.unlockLevelBtn = Add<Button>("UnlockButton");
        stages.unlockLevelBtn.gameObject.AddComponent<CanvasGroup>();
        stages.openLevelBtn = Add<Button>("OpenButton");
        stages.priceTxt = Obj("PriceText");
        stages.unlockedTxt = Obj("UnlockedText");

        Add<PurchaseFail>("PurchaseFail").failText = Add<Text>("FailText");
        Add<OpenLinks>("OpenLinks").links = new[]
        {
            new Link { identifierName = "RateUs", url = "market://details?id=com.example.drivinggame" },
            new Link { identifierName = "Privacy", url = "https://example.com/privacy" }
        };
        Add<Quit>("Quit");

        Add<RCC_CameraOrbit>("MenuCamera").target = Obj("ShowCar").transform;
        Add<TouchOrbitCamera>("OrbitPanel");
        // Only the music loops. The click plays once per use.
        Audio(Sound("Music", true), Sound("Click"));
    }

    static void Stage1()
    {
        GameObject car = Car();
        GameObject gamePlayGUI = Obj("GamePlayGUI");

        GameObject cameraObject = Obj("MainCamera");
        var camera = cameraObject.AddComponent<Camera>();
        var rccCamera = cameraObject.AddComponent<RCC_Camera>();
        rccCamera.playerCar = car.transform;
        rccCamera.pivot = Obj("Pivot", cameraObject.transform);
        cameraObject.AddComponent<LookSideways>().lookSidewaysGUI = Add<CanvasGroup>("LookSidewaysGUI", gamePlayGUI.transform);
        var snapshotCamera = Add<SnapshotCamera>("SnapshotCamera");
        snapshotCamera.gameplayCamera = camera;

        // Templates sit under this inactive parent, so they are never active in the scene
        // themselves. FindObjectOfType and FindWithTag skip them, while copies made under an
        // active parent are active.
        GameObject prefabs = Hidden("Prefabs");
        GameObject buttonObject = Obj("LevelButton", prefabs.transform);
        var levelButton = buttonObject.AddComponent<LevelButton>();
        buttonObject.AddComponent<Button>();
        levelButton.image = buttonObject.AddComponent<Image>();
        levelButton.levelText = Add<Text>("Number", buttonObject.transform);

        var manager = Add<LevelManager>("LevelManager");
        // Level2's route runs parallel to Level1's, 50 units along x.
        manager.levels = new[] { Level("Level1", 0f), Level("Level2", 50f) };
        manager.waypt = Obj("WaypointMarker");
        manager.waypt.AddComponent<Waypoint>();
        manager.waypt.AddComponent<Collider>();
        manager.waypt.transform.position = new Vector3(0f, 1f, 0f);
        manager.waypointPanel = Hidden("WaypointPanel", gamePlayGUI.transform).AddComponent<Animation>();
        manager.waypointTxt = Add<Text>("WaypointText", manager.waypointPanel.transform);
        manager.levelButtonPrefab = levelButton;
        manager.levelSelectGUI = Obj("LevelSelectGUI");
        manager.levelButtonParent = Obj("LevelButtons", manager.levelSelectGUI.transform).transform;
        manager.locked = new Sprite { name = "Locked" };
        manager.unLocked = new Sprite { name = "Unlocked" };
        manager.gamePlayGUI = gamePlayGUI;
        manager.levelText = Add<Text>("LevelText", gamePlayGUI.transform);
        manager.coinText = Add<Text>("WaypointCount", gamePlayGUI.transform);
        manager.rewardGUI = Hidden("RewardGUI");
        manager.rewardText = Add<Text>("RewardText", manager.rewardGUI.transform);
        manager.levelFailGUI = Hidden("LevelFailGUI");
        manager.levelUnlockedGUI = Hidden("LevelUnlockedGUI");
        manager.stageCompleteGUI = Hidden("StageCompleteGUI");

        SettingsAndAudio(gamePlayGUI);

        // Tagged so that it can be found with FindWithTag.
        GameObject gameControllerObject = Obj("GameController", null, "GameController");
        var gameController = gameControllerObject.AddComponent<GameController>();
        gameController.snapCam = snapshotCamera;
        gameController.screenshotGUI = Hidden("ScreenshotGUI");
        gameController.screenshotImage = Add<Image>("ScreenshotImage", gameController.screenshotGUI.transform);
        gameController.folder = Application.persistentDataPath + "/Screenshots";

        var respawner = gameControllerObject.AddComponent<JointPrefabRespawnerParent>();
        respawner.container = Obj("Props").transform;
        // The template lives under the hidden Prefabs. The live barrier below sits in Props at (3,
        // 0, 60).
        respawner.spawnPrefabs = new[] { Obj("Barrier", prefabs.transform).AddComponent<JointPrefabRespawner>() };
        var barrier = Add<JointPrefabRespawner>("Barrier", respawner.container);
        barrier.transform.position = new Vector3(3f, 0f, 60f);

        var ads = Add<UnityAdsHandler>("UnityAdsHandler");
        ads.initializeManually = true;
        ads.gameId = "1234567";
        ads.levelManager = manager;

        var lights = Add<TransmissionLights>("TransmissionLights", gamePlayGUI.transform);
        lights.drive = Add<Image>("Drive", lights.transform);
        lights.reverse = Add<Image>("Reverse", lights.transform);

        var gate = Add<OpenCloseGate>("TollGate");
        Obj("GateMesh", gate.transform).AddComponent<Renderer>();
        Add<RCC_ResetScene>("ResetScene");
    }

    static void Stage2()
    {
        GameObject car = Car();
        // Raised 1.5 units, the height of the car's body bounds, so it starts clear of the ground.
        car.transform.position = new Vector3(0f, 1.5f, 0f);

        var traffic = Add<TrafficController>("TrafficController");
        traffic.player = car.transform;
        // Three lanes 4 units apart, at x = -4, 0 and 4.
        traffic.lanes = new[] { -4f, 0f, 4f }.Select(x =>
        {
            Transform lane = Obj("Lane").transform;
            lane.position = new Vector3(x, 0f, 0f);
            return lane;
        }).ToArray();
        // Named TrafficCar1 to TrafficCar3, each at speed 60 with its own trigger.
        traffic.cars = Enumerable.Range(1, 3).Select(i => TrafficCar("TrafficCar" + i)).ToArray();

        // The tags let a collision with the boundary (z = 1000) be told apart from one with the
        // checkpoint (z = 500).
        Obj("Boundary", null, "Boundary").AddComponent<Collider>().transform.position = new Vector3(0f, 0f, 1000f);
        Obj("CheckPoint", null, "CheckPoint").AddComponent<Collider>().transform.position = new Vector3(0f, 0f, 500f);

        GameObject gamePlayGUI = Obj("GamePlayGUI");
        var stage = Add<Stage2Manager>("Stage2Manager");
        stage.levelCompleteGUI = Hidden("LevelCompleteGUI");
        stage.scoreText = Add<Text>("ScoreText", stage.levelCompleteGUI.transform);
        stage.scoreDisplay = Hidden("ScoreDisplay", gamePlayGUI.transform).AddComponent<Animation>();
        stage.scoreDisplayText = Add<Text>("ScoreDisplayText", stage.scoreDisplay.transform);
        stage.gameplayScore = Add<Text>("GameplayScore", gamePlayGUI.transform);
        SettingsAndAudio(gamePlayGUI);
    }

    // The player car: its brake light is a child, and a skid trail is one of its renderers.
    static GameObject Car()
    {
        // Tagged Player so that it can be found with FindWithTag.
        GameObject car = Obj("PlayerCar", null, "Player");
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<TakeDamage>();
        // Centre y 0.75 and height 1.5 put the body between y = 0 and 1.5. Length 4.5 runs from z
        // = -2.25 to 2.25.
        car.AddComponent<Renderer>().bounds = new Bounds(new Vector3(0f, 0.75f, 0f), new Vector3(2f, 1.5f, 4.5f));
        // The trail's bounds run from z = -40 to 0, entirely behind the car.
        car.AddComponent<TrailRenderer>().bounds = new Bounds(new Vector3(0f, 0f, -20f), new Vector3(2f, 0.1f, 40f));
        car.AddComponent<RCC_CameraConfig>();

        GameObject brakeLight = Obj("BrakeLight", car.transform);
        var emission = brakeLight.AddComponent<BrakeLightEmission>();
        emission.lightRenderer = brakeLight.AddComponent<Renderer>();
        emission.lightRenderer.materials = new[] { new Material { name = "BrakeLight" } };
        // Depth 0.1 around z = -2.2 spans -2.25 to -2.15, so the light sits flush with the rear of
        // the body bounds.
        emission.lightRenderer.bounds = new Bounds(new Vector3(0f, 0.8f, -2.2f), new Vector3(1.6f, 0.2f, 0.1f));
        return car;
    }

    // A route of 15 points, 10 units apart and climbing 0.5 a point. Its start is child 0 and its
    // end child 1.
    static GameObject Level(string name, float x)
    {
        GameObject level = Obj(name);
        level.AddComponent<LevelGizmos>();
        var route = level.AddComponent<LineRenderer>();
        // SetPositions copies no more points than positionCount holds, so the count is set first.
        route.positionCount = 15;
        // Point i is (x, 0.5·i, 10·i). The last point, i = 14, is at height 7 and z = 140, so the
        // End at z = 150 lies one step past the route.
        route.SetPositions(Enumerable.Range(0, 15).Select(i => new Vector3(x, i * 0.5f, i * 10f)).ToArray());
        Obj("Start", level.transform).transform.position = new Vector3(x, 0f, 0f);
        // Made after Start so that it is child 1.
        GameObject end = Obj("End", level.transform);
        end.transform.position = new Vector3(x, 0f, 150f);
        end.AddComponent<LevelComplete>();
        end.AddComponent<Collider>();
        return level;
    }

    static TrafficCar TrafficCar(string name)
    {
        GameObject body = Obj(name, null, "TrafficCar");
        body.AddComponent<Collider>();
        var car = body.AddComponent<TrafficCar>();
        car.speed = 60f;
        // Front wheels come first and rear wheels second.
        car.wheels = new[] { Obj("FrontWheels", body.transform).transform, Obj("RearWheels", body.transform).transform };
        Obj("OvertakeTrigger", body.transform).AddComponent<Collider>();
        return car;
    }

    /// <summary>
    /// Each stage scene gets its own AudioManager, with the crash and click sounds.
    /// </summary>
    static void SettingsAndAudio(GameObject gamePlayGUI)
    {
        var settings = Add<Settings>("Settings");
        settings.pauseMenu = Hidden("PauseMenu");
        settings.gamePlayMenu = gamePlayGUI;
        settings.quitGameMenu = Hidden("QuitGameMenu");
        settings.master = new AudioMixer();
        settings.muteOn = new Sprite { name = "MuteOn" };
        settings.muteOff = new Sprite { name = "MuteOff" };
        settings.connectedInfoTxt = Add<Text>("ConnectedInfo");
        settings.qualityLabel = Add<Text>("QualityLabel", settings.pauseMenu.transform);
        // Music is absent here. Only the menu's audio manager has it.
        settings.audioManager = Audio(Sound("Crash"), Sound("Click"));
    }

    static AudioManager Audio(params Sound[] sounds)
    {
        var manager = Add<AudioManager>("AudioManager");
        manager.sounds = sounds;
        return manager;
    }

    static Sound Sound(string name, bool loop = false) => new Sound { name = name, clip = new AudioClip { name = name }, loop = loop };

    static GameObject Obj(string name, Transform parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        // Set through the parent property, which keeps the world pose. A new object is at the
        // origin, and positions assigned later through transform.position are world positions.
        o.transform.parent = parent;
        return o;
    }

    static GameObject Hidden(string name, Transform parent = null)
    {
        // Deactivated after creation. Children added later are inactive in the hierarchy even
        // though their own active flag stays true.
        GameObject o = Obj(name, parent);
        o.SetActive(false);
        return o;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();
}
