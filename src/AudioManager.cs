/*
 * Builds one AudioSource per configured Sound and plays or stops it by name. Awake turns each
 * Sound's settings into an AudioSource on this object. Start then keeps the first manager alive
 * across scene loads and destroys any later copy. Play and Stop each do a linear search of
 * `sounds`.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager Instance;

    private void Awake()
    {
        foreach (Sound s in sounds)
        {
            // The created source is stored back on the Sound, so Play and Stop reach it through
            // `s.source`. Until Awake has run, `source` is not set by this class.
            s.source = gameObject.AddComponent<AudioSource>();
            // Lets this source keep playing while AudioListener.pause is set.
            s.source.ignoreListenerPause = true;
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.playOnAwake = false;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Instance is only assigned in Start, so it is still null during other objects' Awake.
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }
    }

    public void Play(string name)
    {
        Sound s = null;

        // Takes the first Sound whose name matches, so with duplicate names the later entries are
        // never played.
        foreach (var sound in sounds)
        {
            if (sound.name == name)
            {
                s = sound;
                break;
            }
        }

        // An unknown name is silently ignored rather than throwing.
        if (s == null)
        {
            return;
        }

        s.source.Play();
    }

    public void Stop(string name)
    {
        Sound s = null;

        foreach (var sound in sounds)
        {
            if (sound.name == name)
            {
                s = sound;
                break;
            }
        }

        if (s == null)
        {
            return;
        }

        s.source.Stop();
    }
}
