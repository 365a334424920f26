/*
 * Tests stage one's level flow through the LevelManager singleton, with triggers and collisions
 * sent by SendMessage as physics would send them. Saved progress under "LevelProgress02" decides
 * which level buttons open. Opening a level places the car and the waypoint at its start.
 * Collecting waypoints along the level's LineRenderer route reveals the end trigger. Finishing,
 * crashing, restarting and rewarded ads then change the GUI panels, saved progress, car control
 * and time scale.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class Stage1Tests : SceneTest
{
    /// <summary>
    /// Both are looked up on every use because each Load replaces the scene objects.
    /// </summary>
    static LevelManager Levels => LevelManager.Instance;
    static RCC_CarControllerV3 Car => Player.GetComponent<RCC_CarControllerV3>();

    static void StartStage(int progress)
    {
        // Progress must be saved before Load so the level buttons read it. 0 leaves only level 1
        // open, and 1 also opens level 2.
        PlayerPrefs.SetInt("LevelProgress02", progress);
        Load(Stage1);
    }

    static void Open(int level)
    {
        // Calls the button's OpenLevel as a click would, then advances the engine before anything
        // is asserted.
        Buttons[level].OpenLevel();
        Engine.RunFrames();
    }

    /// <summary>
    /// A level's second child is its end trigger; its first child is the start point used by the
    /// placement checks.
    /// </summary>
    static GameObject End(int level) => Levels.levels[level].transform.GetChild(1).gameObject;

    static void Enter(GameObject trigger, GameObject other) => trigger.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    static void CollectWaypoints()
    {
        // The single waypoint is moved along the route on each collection and is deactivated after
        // the last one, so the loop runs until it goes inactive.
        while (Levels.waypt.activeSelf)
            Enter(Levels.waypt, Player);
    }

    static void Finish(int level)
    {
        CollectWaypoints();
        Enter(End(level), Player);
    }

    /// <summary>
    /// Builds a collision with a fresh object carrying the given tag. The default "Untagged" counts
    /// as a crash, and "Ground" does not.
    /// </summary>
    static void Crash(string tag = "Untagged") => Player.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall") { tag = tag }));

    [Fact]
    public void LevelSelectShowsSavedProgress()
    {
        StartStage(0);
        // Stage one has two levels; buttons come back in child order.
        Assert.Equal(2, Buttons.Length);
        Assert.True(Buttons[0].GetComponent<Button>().interactable);
        Assert.Equal("1", Buttons[0].levelText.text);
        Assert.Same(Levels.unLocked, Buttons[0].image.sprite);
        Assert.False(Buttons[1].GetComponent<Button>().interactable);
        Assert.False(Buttons[1].levelText.gameObject.activeSelf);
        Assert.Same(Levels.locked, Buttons[1].image.sprite);
        // The car cannot be driven until a level is opened.
        Assert.False(Car.canControl);

        StartStage(1);
        Assert.True(Buttons[1].GetComponent<Button>().interactable);
        Assert.True(Buttons[1].levelText.gameObject.activeSelf);
        Assert.Equal("2", Buttons[1].levelText.text);
    }

    [Fact]
    public void OpeningALevelPlacesTheCarAtItsStart()
    {
        StartStage(1);
        // A nonzero velocity and a stopped clock are set first, to prove that opening a level
        // resets both.
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 9f);
        Time.timeScale = 0f;

        Open(1);

        Assert.Equal("Lv2", Levels.levelText.text);
        Assert.False(Levels.levels[0].activeSelf);
        Assert.True(Levels.levels[1].activeSelf);
        Assert.False(Levels.levelSelectGUI.activeSelf);
        Assert.True(Levels.gamePlayGUI.activeSelf);
        // The car is placed startHeight above the level's first child.
        Near(Levels.levels[1].transform.GetChild(0).position + new Vector3(0f, Levels.startHeight, 0f), Player.transform.position);
        Near(new Vector3(0f, 0f, 0f), Player.GetComponent<Rigidbody>().velocity);
        Assert.True(Car.canControl);
        Assert.Equal(1f, Time.timeScale);
        Vector3 first = Levels.levels[1].GetComponent<LineRenderer>().GetPosition(0);
        // The waypoint takes x and z from the route's first point but keeps its own height.
        Near(new Vector3(first.x, Levels.waypt.transform.position.y, first.z), Levels.waypt.transform.position);
    }

    [Fact]
    public void WaypointsAreCollectedInOrderByThePlayerOnly()
    {
        StartStage(0);
        Open(0);
        LineRenderer route = Levels.levels[0].GetComponent<LineRenderer>();

        var traffic = new GameObject("Traffic") { tag = "TrafficCar" };
        traffic.AddComponent<Collider>();
        // A car tagged TrafficCar passing the waypoint is not counted, so the counter text stays
        // empty.
        Enter(Levels.waypt, traffic);
        Assert.Equal("", Levels.coinText.text);

        Enter(Levels.waypt, Player);
        Assert.Equal("1/2", Levels.coinText.text);
        Assert.Equal("WAYPOINT 1", Levels.waypointTxt.text);
        Assert.True(Playing("Click"));
        // Each collection moves the waypoint waypointInterval points along the route.
        Assert.Equal(route.GetPosition(Levels.waypointInterval).z, Levels.waypt.transform.position.z);

        Enter(Levels.waypt, Player);
        Assert.Equal("2/2", Levels.coinText.text);
        Assert.False(End(0).activeSelf);

        // After both waypoints, one more entry reveals the end trigger and hides the waypoint.
        Enter(Levels.waypt, Player);
        Assert.True(End(0).activeSelf);
        Assert.False(Levels.waypt.activeSelf);
    }

    [Fact]
    public void FinishingTheFurthestLevelUnlocksTheNext()
    {
        StartStage(0);
        Open(0);
        Finish(0);

        // Finishing the furthest open level shows the unlocked panel, opens button 2, saves
        // progress 1 and takes control away. Stage complete stays hidden because this is not the
        // last level.
        Assert.True(Levels.levelUnlockedGUI.activeSelf);
        Assert.True(Buttons[1].GetComponent<Button>().interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelProgress02", 0));
        Assert.False(Car.canControl);
        Assert.False(Levels.stageCompleteGUI.activeSelf);
    }

    [Fact]
    public void FinishingAnEarlierOrTheLastLevelUnlocksNothing()
    {
        StartStage(1);
        Open(0);
        Finish(0);
        // With progress already 1, the unlocked panel still shows after level 1, but saved
        // progress stays 1.
        Assert.True(Levels.levelUnlockedGUI.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelProgress02", 0));
        Assert.False(Levels.stageCompleteGUI.activeSelf);

        Open(1);
        Finish(1);
        // Finishing the last level shows stage complete and leaves progress at 1 rather than 2.
        Assert.True(Levels.stageCompleteGUI.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("LevelProgress02", 0));
    }

    [Fact]
    public void CrashDuringARunFailsTheLevelAndPauses()
    {
        StartStage(0);
        Open(0);

        // A collision with a "Ground" object is ignored.
        Crash("Ground");
        Assert.False(Levels.levelFailGUI.activeSelf);

        Crash();
        Assert.True(Levels.levelFailGUI.activeSelf);
        Assert.False(Levels.gamePlayGUI.activeSelf);
        Assert.True(Playing("Crash"));
        Assert.False(Car.canControl);
        // Time keeps running at 0.4 s (24 frames) and has stopped by 0.6 s (36 frames), so the
        // pause comes after a delay between the two, and GameIsPaused is set.
        Seconds(0.4f);
        Assert.Equal(1f, Time.timeScale);
        Seconds(0.2f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Settings.GameIsPaused);
    }

    [Fact]
    public void CrashBeforeARunOrAfterTheFinishDoesNothing()
    {
        StartStage(0);
        // With no level open, a crash does nothing.
        Crash();
        Assert.False(Levels.levelFailGUI.activeSelf);

        Open(0);
        Finish(0);
        // After the finish, a crash is ignored even a second later, and time keeps running.
        Crash();
        Seconds(1f);
        Assert.False(Levels.levelFailGUI.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RestartPutsTheCarBackAtTheStart()
    {
        StartStage(0);
        Open(0);
        CollectWaypoints();
        Player.transform.position = new Vector3(7f, 0f, 70f);
        Levels.RestartLevel();
        Near(Levels.levels[0].transform.GetChild(0).position + new Vector3(0f, Levels.startHeight, 0f), Player.transform.position);
        // For level 0 the waypoint returns to (0, 1, 0), and the end trigger is hidden again.
        Near(new Vector3(0f, 1f, 0f), Levels.waypt.transform.position);
        Assert.False(End(0).activeSelf);

        Crash();
        Seconds(1f);
        Assert.Equal(0f, Time.timeScale);
        // From the paused fail state, the Settings restart restarts the clock, clears the pause
        // flag and gives back control.
        Settings.Instance.RestartLevel();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Settings.GameIsPaused);
        Assert.True(Car.canControl);
    }

    [Fact]
    public void WatchedAdUnlocksOrMovesOnButNotPastTheLastLevel()
    {
        StartStage(0);
        var ads = Find<UnityAdsHandler>();
        // At progress 0 a watched ad unlocks level 2 and says so.
        ads.ShowRewardedVideo();
        Assert.True(Levels.rewardGUI.activeSelf);
        Assert.Equal("LEVEL 2 UNLOCKED!", Levels.rewardText.text);

        // Level 2 is the last level, so later ads repeat the same message, and a restart starts
        // level 2.
        ads.ShowRewardedVideo();
        Assert.Equal("LEVEL 2 UNLOCKED!", Levels.rewardText.text);
        Levels.RestartLevel();
        Assert.Equal("Lv2", Levels.levelText.text);

        // Even after reopening level 1, the ad reports level 2 and the restart goes to level 2.
        Open(0);
        ads.ShowRewardedVideo();
        Assert.Equal("LEVEL 2 UNLOCKED!", Levels.rewardText.text);
        Levels.RestartLevel();
        Assert.Equal("Lv2", Levels.levelText.text);
    }

    [Fact]
    public void SkippedOrFailedAdsOnlyShowTheirMessage()
    {
        StartStage(0);
        var ads = Find<UnityAdsHandler>();
        // A skipped result only sets its message.
        ads.HandleShowResult(ShowResult.Skipped);
        Assert.Equal("AD WAS SKIPPED!", Levels.rewardText.text);

        // After Advertisement is initialized with null, ShowRewardedVideo reports a load failure
        // and nothing is unlocked, so a restart stays on level 1.
        Advertisement.Initialize(null);
        ads.ShowRewardedVideo();
        Assert.Equal("AD FAILED TO LOAD!", Levels.rewardText.text);
        Levels.RestartLevel();
        Assert.Equal("Lv1", Levels.levelText.text);

        // RateUs builds a market details URL from the package id it is given.
        ads.RateUs("com.example.drivinggame");
        Assert.Equal("market://details?id=com.example.drivinggame", Application.openedURLs[^1]);
    }

    [Fact]
    public void ClutchButtonsPressOrReleaseTheClutch()
    {
        StartStage(0);
        // Clutch(1) turns off the automatic clutch and presses it fully; Clutch(0) returns to
        // automatic.
        Levels.Clutch(1);
        Assert.False(Car.automaticClutch);
        Assert.Equal(1f, Car.clutchInput);
        Levels.Clutch(0);
        Assert.True(Car.automaticClutch);
    }
}
