using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and loads example/'s scenes, then drives them as a player
/// and the physics would: keys through Input, contacts through SendMessage.
/// </summary>
public abstract class SceneTest
{
    protected const int Menu = 0, Stage1 = 1, Stage2 = 2;

    protected SceneTest()
    {
        Engine.Reset();
        Settings.GameIsPaused = false;
        Scenes.Register();
    }

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.RunFrames();
    }

    protected static void Seconds(float seconds) => Engine.RunFrames(Mathf.RoundToInt(seconds * 60f));

    protected static void Press(KeyCode key, float frameSeconds = 1f / 60f)
    {
        Input.PressKey(key);
        Engine.RunFrames(1, frameSeconds);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GameObject Player => GameObject.FindWithTag("Player");

    protected static LevelButton[] Buttons => LevelManager.Instance.levelButtonParent.GetComponentsInChildren<LevelButton>();

    protected static bool Playing(string sound) => AudioManager.Instance.sounds.First(s => s.name == sound).source.isPlaying;

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");
}
