/*
 * Tests stage two's endless run. TrafficController keeps its cars in lanes 150 to 200 units ahead
 * of the player and sends them ahead again after a distance check, a boundary trigger or a
 * checkpoint. Stage2Manager scores overtakes and ends the run only on a crash into traffic. The
 * boundary shifts the player and the cars together, and Restart puts both back at the start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stage2Tests : SceneTest
{
    static TrafficController Traffic => TrafficController.Instance;
    static Stage2Manager Stage => Stage2Manager.Instance;

    /// <summary>
    /// The trigger message goes to the player, carrying the other object's collider.
    /// </summary>
    static void Enter(GameObject trigger) => Player.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
    static void Crash(GameObject other) => Player.SendMessage("OnCollisionEnter", new Collision(other));
    /// <summary>
    /// A traffic car's third child is its overtake trigger.
    /// </summary>
    static GameObject OvertakeTrigger(int car) => Traffic.cars[car].transform.GetChild(2).gameObject;

    // In a lane, 150 to 200 units ahead of the player, give or take the few frames it has driven since.
    static void Ahead(Transform car)
    {
        // The upper bound of 210 allows 10 units for driving since placement.
        Assert.InRange(car.position.z - Player.transform.position.z, 150f, 210f);
        Assert.Contains(car.position.x, Traffic.lanes.Select(lane => lane.position.x));
    }

    [Fact]
    public void TrafficDrivesAheadAndIsSentAheadAgain()
    {
        Load(Stage2);
        foreach (TrafficCar car in Traffic.cars)
            Ahead(car.transform);

        TrafficCar first = Traffic.cars[0];
        float z = first.transform.position.z;
        Quaternion wheel = first.wheels[0].localRotation;
        // One 0.5 s frame moves a car by speed / 3.6 * 0.5, a km/h to m/s conversion; at 72 that
        // is 20 m/s, or 10 units. The wheels must also turn.
        Engine.RunFrames(1, 0.5f);
        Assert.Equal(z + first.speed / 3.6f * 0.5f, first.transform.position.z, 2);
        Assert.NotEqual(wheel, first.wheels[0].localRotation);

        // A car beyond maxDistFromCenter is sent ahead within refreshInterval frames.
        first.transform.position = new Vector3(0f, 0f, first.maxDistFromCenter + 1f);
        Engine.RunFrames((int)first.refreshInterval);
        Ahead(first.transform);

        var boundary = new GameObject("TrafficBoundary") { tag = "TrafficBoundary" };
        boundary.AddComponent<Collider>();
        Traffic.cars[1].transform.position = new Vector3(0f, 0f, -50f);
        // A TrafficBoundary collider hitting a car's trigger sends it ahead, even from behind the
        // player.
        Traffic.cars[1].gameObject.SendMessage("OnTriggerEnter", boundary.GetComponent<Collider>());
        Ahead(Traffic.cars[1].transform);
    }

    [Fact]
    public void CheckpointSendsOnlyFarCarsAhead()
    {
        Load(Stage2);
        Traffic.cars[0].transform.position = new Vector3(0f, 0f, 900f);
        Traffic.cars[1].transform.position = new Vector3(0f, 0f, 100f);
        // The checkpoint sends the far car at 900 ahead, leaves the car at 100 in place and does
        // not touch the score.
        Enter(GameObject.FindWithTag("CheckPoint"));
        Ahead(Traffic.cars[0].transform);
        Assert.Equal(100f, Traffic.cars[1].transform.position.z);
        Assert.Equal("", Stage.gameplayScore.text);
    }

    [Fact]
    public void OvertakesAddToTheScore()
    {
        Load(Stage2);
        // Each overtake adds 15 and shows its popup, so two make 30.
        Enter(OvertakeTrigger(0));
        Enter(OvertakeTrigger(1));
        Assert.Equal("OVERTAKE 15+", Stage.scoreDisplayText.text);
        Assert.Equal("30", Stage.gameplayScore.text);
        Assert.True(Stage.scoreDisplay.gameObject.activeSelf);
    }

    [Fact]
    public void OnlyACrashIntoTrafficEndsTheRun()
    {
        Load(Stage2);
        Enter(OvertakeTrigger(0));
        // A crash into anything but traffic leaves the run going.
        Crash(new GameObject("Barrier"));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Stage.levelCompleteGUI.activeSelf);

        Enter(OvertakeTrigger(1));
        // The crash sound is stopped first, so the later check proves that the traffic crash
        // started it.
        AudioManager.Instance.Stop("Crash");
        Crash(Traffic.cars[2].gameObject);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Playing("Crash"));
        Assert.True(Stage.levelCompleteGUI.activeSelf);
        // The final panel shows the score reached, 30.
        Assert.Equal("30", Stage.scoreText.text);

        Enter(OvertakeTrigger(0));
        // An overtake after the crash shows 15, so the running total starts again from zero.
        Assert.Equal("15", Stage.gameplayScore.text);
    }

    [Fact]
    public void BoundaryMirrorsThePlayerAndKeepsTheCarsAroundIt()
    {
        Load(Stage2);
        Player.transform.position = new Vector3(0f, 1.5f, 990f);
        float[] offsets = { 160f, -30f, 5f };
        for (int i = 0; i < offsets.Length; i++)
            Traffic.cars[i].transform.position = new Vector3(0f, 0f, 990f + offsets[i]);

        // From z 990 the player is moved to -980, 1970 units back. Each car keeps its offset of
        // 160, -30 and 5 to two decimal places.
        Enter(GameObject.FindWithTag("Boundary"));

        Assert.Equal(-980f, Player.transform.position.z);
        for (int i = 0; i < offsets.Length; i++)
            Assert.Equal(offsets[i], Traffic.cars[i].transform.position.z - Player.transform.position.z, 2);
    }

    [Fact]
    public void RestartPutsThePlayerBackAtTheStart()
    {
        Load(Stage2);
        Player.transform.position = new Vector3(9f, 4f, 700f);
        Player.transform.eulerAngles = new Vector3(0f, 90f, 10f);
        Player.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, -20f);

        // Restart puts the player at z 0, at startHeight, in a lane, with no velocity or rotation,
        // and sends every car ahead.
        Traffic.Restart();

        Assert.Equal(0f, Player.transform.position.z);
        Assert.Equal(Traffic.startHeight, Player.transform.position.y);
        Assert.Contains(Player.transform.position.x, Traffic.lanes.Select(lane => lane.position.x));
        Near(new Vector3(0f, 0f, 0f), Player.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(0f, 0f, 0f), Player.transform.eulerAngles);
        foreach (TrafficCar car in Traffic.cars)
            Ahead(car.transform);
    }
}
