/*
 * Loads the first stage and checks several game behaviours: screenshots and snapshots written as
 * PNG files of the chosen size, the frame rate and timed garbage collection, a toll gate's
 * animator flag, replacement of a broken prop, and a scene reload on releasing R. Destroyed
 * objects are checked through Object's bool conversion, which is false once an object is
 * destroyed.
 */
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CaptureTests : SceneTest
{
    /// <summary>
    /// A PNG starts with an 8-byte signature, then the IHDR chunk's 4-byte length and 4-byte type.
    /// So the width is at bytes 16 to 19 and the height at 20 to 23, both big-endian.
    /// </summary>
    static (int, int) PngSize(string path)
    {
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
        return (BinaryPrimitives.ReadInt32BigEndian(png[16..20]), BinaryPrimitives.ReadInt32BigEndian(png[20..24]));
    }

    [Fact]
    public void TabWritesAScreenshotAtTwiceTheScreenSize()
    {
        Load(Stage1);
        var game = Find<GameController>();
        game.folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        Press(KeyCode.Tab);

        string shot = Assert.Single(Directory.GetFiles(game.folder, "*.png"));
        // Twice a 1280 by 720 screen is 2560 by 1440. The take counter in PlayerPrefs must reach
        // 1.
        Assert.Equal((Screen.width * 2, Screen.height * 2), PngSize(shot));
        Assert.Equal(1, PlayerPrefs.GetInt("Take", 0));
    }

    [Fact]
    public void SnapshotIsSavedAndShownAtTheChosenSize()
    {
        Load(Stage1);
        var game = Find<GameController>();
        string folder = Path.Combine(Application.persistentDataPath, game.snapCam.folder);
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
        game.SetSuperSize(1.5f);

        game.CaptureScreen();

        (int, int) size = (Screen.width * 3 / 2, Screen.height * 3 / 2);
        // A size of 1.5 gives 1920 by 1080, so the single file in the emptied folder must be named
        // Snap_1920x1080_ and then anything.
        Assert.Equal(size, PngSize(Assert.Single(Directory.GetFiles(folder, $"Snap_{size.Item1}x{size.Item2}_*.png"))));
        Texture2D picture = game.screenshotImage.sprite.texture;
        Assert.Equal(size, (picture.width, picture.height));
        // The stub camera fills with 0.5, 0.6, 0.7 and the byte cast truncates: 127.5 gives 127,
        // 153 stays 153 and 178.5 gives 178. Non-blank shown pixels also prove Apply ran.
        Assert.Equal(new byte[] { 127, 153, 178 }, picture.shownPixels[..3]);
        Assert.Equal(Color.white, game.screenshotImage.color);
        Assert.True(game.screenshotGUI.activeSelf);
        Assert.False(game.snapCam.gameObject.activeSelf);
    }

    [Fact]
    public void FrameRateIsSetOnAwakeAndGarbageIsCollectedOnInterval()
    {
        // The field is static and outlives earlier tests, so it is reset first; only then does
        // equality prove the scene set it.
        Application.targetFrameRate = -1;
        Load(Stage1);
        var game = Find<GameController>();
        Assert.Equal(game.targetFramerate, Application.targetFrameRate);

        game.collectGarbage = true;
        game.frameInterval = 2;
        int collections = System.GC.CollectionCount(2);
        Engine.RunFrames(2);
        // A rise in generation-2 collection counts over two frames, with an interval of 2, shows
        // that a full collection ran.
        Assert.True(System.GC.CollectionCount(2) > collections);
    }

    [Fact]
    public void TollGateTogglesWhileVisibleAndJumpsOpenWhenHitInTransition()
    {
        Load(Stage1);
        var gate = Find<OpenCloseGate>();
        var animator = gate.GetComponent<Animator>();
        var hit = new Collision(Player);

        // While visible, the gate opens and closes each interval, and a hit while it is closed
        // opens it at once. A hit half a second past the next toggle leaves it shut, and with its
        // renderer disabled it stops toggling.
        Seconds(gate.interval + 0.1f);
        Assert.True(animator.GetBool("TollOpen"));
        Seconds(gate.interval);
        Assert.False(animator.GetBool("TollOpen"));
        gate.gameObject.SendMessage("OnCollisionEnter", hit);
        Assert.True(animator.GetBool("TollOpen"));

        Seconds(gate.interval + 0.5f);
        Assert.False(animator.GetBool("TollOpen"));
        gate.gameObject.SendMessage("OnCollisionEnter", hit);
        Assert.False(animator.GetBool("TollOpen"));

        gate.GetComponentsInChildren<Renderer>()[0].enabled = false;
        Seconds(gate.interval);
        Assert.False(animator.GetBool("TollOpen"));
    }

    [Fact]
    public void BrokenPropIsReplacedAtItsStartingPoseAfterTheWait()
    {
        Load(Stage1);
        var spawner = Find<JointPrefabRespawnerParent>();
        JointPrefabRespawner prop = spawner.container.GetComponentsInChildren<JointPrefabRespawner>()[0];
        Vector3 pose = prop.transform.position;
        prop.transform.position = pose + new Vector3(5f, 2f, 0f);

        // Half a second before the wait ends the broken prop still exists. A second later it is
        // gone, and one replacement stands near the original pose under the same parent, with a
        // Joint.
        prop.gameObject.SendMessage("OnJointBreak", 900f);
        Seconds(prop.wait - 0.5f);
        Assert.True(prop);
        Seconds(1f);

        Assert.False(prop);
        JointPrefabRespawner replacement = Assert.Single(spawner.container.GetComponentsInChildren<JointPrefabRespawner>());
        Near(pose, replacement.transform.position);
        Assert.Same(spawner, replacement.parent);
        Assert.True(replacement.GetComponent<Joint>());
    }

    [Fact]
    public void ReleasingRReloadsTheActiveScene()
    {
        Load(Stage1);
        LevelManager before = LevelManager.Instance;
        // Pressing R alone does not reload. After the release and two frames the old LevelManager
        // is destroyed, a new one exists, and build index 1 is active.
        Press(KeyCode.R);
        Assert.Same(before, LevelManager.Instance);

        Input.ReleaseKey(KeyCode.R);
        Engine.RunFrames(2);

        Assert.False(before);
        Assert.True(LevelManager.Instance);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
