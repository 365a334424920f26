// Stand-in for the game engine's (Unity's) services: Time, Input, PlayerPrefs, Application, Debug,
// QualitySettings, the inspector attributes and their enums. There is no window, browser or
// keyboard here: Input is fed by the host's part and the tests, and OpenURL and Quit are logged
// and remembered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum KeyCode { Backspace, Tab, Escape, C, R, UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static float mouseX, mouseY;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Only Cancel, read from Escape, and the two mouse axes exist here, and other names give
        /// false or zero. Unity reads any button or axis set up in its input manager and throws for
        /// an unknown name.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Cancel" && down.Contains(KeyCode.Escape);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0f;

        // Fed by the host's part and the tests; each holds for the next frame only.
        public static void PressKey(KeyCode key) => down.Add(key);
        public static void ReleaseKey(KeyCode key) => up.Add(key);
        public static void MoveMouse(float x, float y) { mouseX = x; mouseY = y; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseX = mouseY = 0f;
        }
    }

    // Values are kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// This is a folder under the temp path, not the per-user application data folder that
        /// Unity picks on each platform.
        /// </summary>
        public static string persistentDataPath { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DrivingGame")).FullName;

        // From the machine's own network state.
        public static NetworkReachability internetReachability =>
            NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        // Remembered, so that they can be read back.
        public static readonly List<string> openedURLs = new List<string>();
        public static int quitCalls;

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
            openedURLs.Add(url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitCalls++;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class QualitySettings
    {
        static int level;

        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
        public static int GetQualityLevel() => level;
        public static void IncreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level + 1);
        public static void DecreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level - 1);
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class TextAreaAttribute : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    // AddComponent adds the required component first when the object has none.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }
}
