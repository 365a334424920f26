/*
 * Holds global game settings as a singleton set in Awake: pause and resume through time scale and
 * audio, a Cancel-button menu flow, mute, quality level, sharing and quit. LevelManager and
 * Stage2Manager call Pause and Resume on Instance, and GameIsPaused is static so any script can
 * read the current state. The quality level is saved in PlayerPrefs and reapplied in Start.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    [Header("LevelManager")]
    public static Settings Instance = null;

    [Header("Menus")]
    public GameObject pauseMenu;
    public GameObject gamePlayMenu;
    public GameObject quitGameMenu;
    public static bool GameIsPaused;

    [Header("AudioManager")]
    public AudioManager audioManager;
    public AudioMixer master;
    public Sprite muteOn;
    public Sprite muteOff;
    private bool isMute;

    [Header("Ad/Share")]
    public Text connectedInfoTxt;
    public float pauseDuration = 0.3f;
    public string subject = "Matwana Madness";
    [TextArea]
    public string body = "https://play.google.com/store/apps/details?id=com.example.drivinggame";

    [Header("Quality Settings")]
    public Text qualityLabel;

    private string[] qualityNames;
    private int currentQualityLevel;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {  
        InitializeGraphicsQuality();
    }

    private void InitializeGraphicsQuality()
    {
        qualityNames = QualitySettings.names;
        // Defaults to quality index 0 when nothing is saved.
        currentQualityLevel = PlayerPrefs.GetInt("QualityLevel", 0);

        QualitySettings.SetQualityLevel(currentQualityLevel, true);

        qualityLabel.text = qualityNames[currentQualityLevel];
    }

    public void IncreaseQualityLevel()
    {
        if(currentQualityLevel > qualityNames.Length - 1)
        {
            return;
        }

        // The level is read back from QualitySettings instead of adding one locally, so the label
        // and saved value always match what Unity applied.
        QualitySettings.IncreaseLevel();
        currentQualityLevel = QualitySettings.GetQualityLevel();
        qualityLabel.text = qualityNames[currentQualityLevel];

        PlayerPrefs.SetInt("QualityLevel", currentQualityLevel);
    }

    public void DecreaseQualityLevel()
    {
        // Index 0 is the lowest quality level, so no decrease is attempted there.
        if (currentQualityLevel <= 0)
        {
            return;
        }

        QualitySettings.DecreaseLevel();
        currentQualityLevel = QualitySettings.GetQualityLevel();
        qualityLabel.text = qualityNames[currentQualityLevel];

        PlayerPrefs.SetInt("QualityLevel", currentQualityLevel);
    }

    // Update is called once per frame
    void Update()
    {
        // Cancel while playing opens the pause menu; while paused it opens the quit menu, and a
        // second Cancel with the quit menu showing quits.
        if (!GameIsPaused)
        {
            if (Input.GetButtonDown("Cancel"))
            {
                pauseMenu.SetActive(true);
                gamePlayMenu.SetActive(false);
                Pause();
            }
        }
        else
        {
            if (Input.GetButtonDown("Cancel"))
            {
                if (quitGameMenu.activeSelf)
                {
                    Quit();
                }
                else
                {
                    quitGameMenu.SetActive(true);
                    pauseMenu.SetActive(false);
                    Pause();
                }
            }
        }
    }

    public void Pause()
    {
        // A time scale of 0 stops physics and scaled timers, and AudioListener.pause halts playing
        // audio, until Resume sets both back.
        Time.timeScale = 0;
        AudioListener.pause = true;
        GameIsPaused = true;
    }

    public void Resume()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        GameIsPaused = false;
    }

    public void MuteAudio(Image muteImage)
    {
        // isMute starts false and is not saved, so each launch begins unmuted; volume is set on
        // the listener, not on the mixer.
        isMute = !isMute;
        muteImage.sprite = (isMute) ? muteOn : muteOff;
        AudioListener.volume = (isMute) ? 0 : 1;
    }

    public void RestartLevel()
    {
        LevelManager.Instance.RestartLevel();
        Resume();
    }

    public void PlayAudio(string audioName)
    {
        audioManager.Play(audioName);
    }

    public void Share()
    {
        // Builds an Android ACTION_SEND text intent carrying subject and body and starts it from
        // the current Unity activity; these Java classes exist only in an Android player.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    public void CheckInternetConn()
    {
        if(connectedInfoTxt != null)
            connectedInfoTxt.gameObject.SetActive(Application.internetReachability != NetworkReachability.NotReachable);
    }

    public void Quit()
    {
        Debug.Log("QUITTING GAME!");
        Application.Quit();
    }
}
