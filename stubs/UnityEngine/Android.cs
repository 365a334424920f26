// Stand-in for the game engine's (Unity's) Android bridge. There is no Android device here: each
// object keeps what is called on it, Intent's constants have their Android values, and
// UnityPlayer's currentActivity is one stand-in activity whose startActivity logs the intent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (methodName == "startActivity" && args[0] is AndroidJavaObject intent)
                Debug.Log("startActivity: " + string.Join("; ", intent.calls.Select(c => c.method + " " + string.Join(", ", c.args))));
        }

        // Intent's setters return the intent itself.
        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            return this is T self ? self : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject currentActivity = new AndroidJavaObject("android.app.Activity");

        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            object value = fieldName switch
            {
                "ACTION_SEND" => "android.intent.action.SEND",
                "EXTRA_SUBJECT" => "android.intent.extra.SUBJECT",
                "EXTRA_TEXT" => "android.intent.extra.TEXT",
                "currentActivity" => currentActivity,
                _ => null
            };
            return (T)value;
        }
    }
}
