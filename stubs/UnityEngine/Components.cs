// Stand-in for the game engine's (Unity's) audio, animation, physics and UI-group components.
// Nothing is heard, animated or simulated here: each keeps the state that src/ sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, playOnAwake = true, ignoreListenerPause;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class Animator : Behaviour
    {
        // How long a change of a bool or a trigger keeps the animator in transition.
        const float TransitionSeconds = 0.25f;
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        float transitionEnd = float.MinValue;

        public void SetTrigger(string name) => SetBool(name, true);

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value)
                transitionEnd = Time.time + TransitionSeconds;
            parameters[name] = value;
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void Play(string stateName) => transitionEnd = float.MinValue;
        public bool IsInTransition(int layerIndex) => Time.time < transitionEnd;
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class Joint : Component { }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) => gameObject = other;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
