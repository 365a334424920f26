/*
 * Runs a level-based driving mode: Start loads saved progress from PlayerPrefs, shows level
 * select, disables the player car's control and builds per-level data and buttons. GoToLevel then
 * starts a run by enabling one level, placing the car at that level's start child and sampling
 * waypoints from the level's LineRenderer. NextWaypoint moves a single marker along those samples
 * and, after the last one, reveals the level's end child. LevelComplete and LevelFail end the run;
 * canDamage is true only between GoToLevel and either of them. Progress is one int,
 * levelsCompleted, which is the highest unlocked level index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    [HideInInspector] public static LevelManager Instance;

    [Header("Level info")]
    public GameObject[] levels;
    public int currentLevel;
    public GameObject waypt;
    public Text waypointTxt;
    public Animation waypointPanel;
    public float startHeight = 1;
    public int waypointInterval = 5;
    [SerializeField]
    private int levelsCompleted;

    [Header("LevelButtons")]
    public LevelButton levelButtonPrefab;
    public Transform levelButtonParent;
    public Sprite locked;
    public Sprite unLocked;

    [Header("GUI")]
    public Text levelText;
    public Text coinText;
    public Text rewardText;
    public GameObject levelFailGUI;
    public GameObject rewardGUI;
    public GameObject gamePlayGUI;
    public GameObject levelSelectGUI;
    public GameObject levelUnlockedGUI;
    public GameObject stageCompleteGUI;

    private LevelButton[] levelButtons;
    private LineRenderer[] lineRenderer;
    private Transform[] start;
    private Transform[] end;
    private bool[] levelUnlocked;
    private bool[] isComplete;
    private Vector3[] waypoints;
    private bool waypointsSet;
    private int currentWaypoint;
    private int collectedWaypoints;

    private Transform player;
    private RCC_CarControllerV3 playerController;

    private bool canDamage = false;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        LoadLevelProgress();

        levelButtons = new LevelButton[levels.Length];
        levelSelectGUI.SetActive(true);
        gamePlayGUI.SetActive(false);

        if(levels != null)
        {
            player = FindObjectOfType<RCC_Camera>().playerCar;
            playerController = player.GetComponent<RCC_CarControllerV3>();
            PlayerControls(false);
            CreateLevelData();
        }

        UpdateWaypoints();

    }

 
    private void UpdateWaypoints()
    {
        // Takes every waypointInterval-th line point using integer division, e.g. 23 points with
        // interval 5 gives 4 waypoints at points 0, 5, 10 and 15.
        waypoints = new Vector3[lineRenderer[currentLevel].positionCount / waypointInterval];

        for (int i = 0; i <= waypoints.Length - 1; i++)
        {
            waypoints[i] = lineRenderer[currentLevel].GetPosition(i * waypointInterval);
        }

        // The marker sits 1 unit above the line point, as in NextWaypoint.
        waypt.transform.position = waypoints[currentWaypoint] + 1 * Vector3.up;
        waypt.SetActive(true);
    }

    public void NextWaypoint()
    {
        // With 4 waypoints, indexes 0 to 2 advance the marker; a call at index 3 instead shows the
        // end object and hides the marker, leaving collectedWaypoints unchanged.
        if (currentWaypoint < waypoints.Length - 1)
        {
            currentWaypoint++;
            collectedWaypoints++;

            waypt.SetActive(false);
            waypt.transform.position = waypoints[currentWaypoint] + 1 * Vector3.up;
            waypt.SetActive(true);
        }
        else
        {                   
            end[currentLevel].gameObject.SetActive(true);
            waypt.SetActive(false);
        }

        if(coinText != null)
        {
            // The divisor is one less than the waypoint count because waypoint 0 is placed on
            // arrival and never counted, so 4 waypoints read "3/3" at the last one.
            coinText.text = collectedWaypoints + "/" + (waypoints.Length - 1);
        }

        if(waypointPanel != null)
        {
            waypointPanel.gameObject.SetActive(true);
            waypointPanel.Play("WaypointTxt");
        }

        if(waypointTxt != null)
        {
            waypointTxt.text = "WAYPOINT " + collectedWaypoints;
        }
    }

    /// <summary>
    /// result 0 grants the reward, 1 and 2 only show a message; any other value leaves the reward
    /// panel open with its previous text.
    /// </summary>
    public void RewardPlayer(int result)
    {
        rewardGUI.SetActive(true);

        if (result == 0)
        {
            // A level behind the saved frontier moves to the next already unlocked level; at the
            // frontier one more level is unlocked, clamped so it never passes the last index (5
            // levels with levelsCompleted 4 stays 4).
            if (currentLevel < levelsCompleted)
            {
                currentLevel++;
            }
            else
            {
                // This change is not saved here; only LevelComplete calls SaveLevelProgress.
                levelsCompleted = Mathf.Clamp(levelsCompleted + 1, levelsCompleted, levels.Length - 1);
                currentLevel = levelsCompleted;
            }

            rewardText.text = "LEVEL " + (currentLevel + 1) + " UNLOCKED!";
            rewardText.color = Color.green;
        }
        else if (result == 1)
        {
            rewardText.text = "AD WAS SKIPPED!";
            rewardText.color = Color.magenta;
        }
        else if (result == 2)
        {
            rewardText.text = "AD FAILED TO LOAD!";
            rewardText.color = new Color(0, 0.5f, 0.95f) * 0.5f;
        }
    }

    public void Clutch(int input)
    {
        // 1 switches the car to manual clutch fully engaged; any other value hands the clutch back
        // to automatic.
        if (input == 1)
        {
            playerController.automaticClutch = false;
            playerController.clutchInput = input;
        }
        else
        {
            playerController.automaticClutch = true;
        }
    }

    /// <summary>
    /// Must run once before UpdateLevelData, GoToLevel or UpdateWaypoints, since it allocates the
    /// arrays they index. Each level object needs child 0 as start, child 1 as end and a
    /// LineRenderer on itself.
    /// </summary>
    private void CreateLevelData()
    {
        start = new Transform[levels.Length];
        end = new Transform[levels.Length];
        levelUnlocked = new bool[levels.Length];
        isComplete = new bool[levels.Length];
        lineRenderer = new LineRenderer[levels.Length];

        for (int i = 0; i < levels.Length; i++)
        {
            // Level 0 is always playable; others unlock when their index is at most
            // levelsCompleted, so a saved value of 2 unlocks levels 0 to 2.
            if(i != 0)
            {
                levelUnlocked[i] = i <= levelsCompleted;
            }
            else
            {
                levelUnlocked[i] = true;
            }

            start[i] = levels[i].transform.GetChild(0);
            end[i] = levels[i].transform.GetChild(1);
            end[i].gameObject.SetActive(false);
            lineRenderer[i] = levels[i].GetComponent<LineRenderer>();
            levels[i].SetActive(i == currentLevel);

            Sprite _sprite = (levelUnlocked[i]) ? unLocked : locked;

            // Buttons are created only here; later refreshes reuse these instances.
            levelButtons[i] = Instantiate(levelButtonPrefab, levelButtonParent.transform);
            levelButtons[i].SetLevelButton(i , _sprite, levelUnlocked[i]);
        }
    }

    private void UpdateLevelData()
    {
        // Unlike CreateLevelData this uses the same rule for level 0, which holds because
        // levelsCompleted is never below 0 here.
        for (int i = 0; i < levels.Length; i++)
        {
            levelUnlocked[i] = i <= levelsCompleted;
            levels[i].SetActive(i == currentLevel);

            Sprite _sprite = (levelUnlocked[i]) ? unLocked : locked;
               
            levelButtons[i].SetLevelButton(i, _sprite, levelUnlocked[i]);
        }
    }


    private void SetPlayerPosition()
    {
        // The car is lifted startHeight above the start point, and its velocity is cleared so it
        // does not carry speed from the previous run.
        player.position = start[currentLevel].position + new Vector3(0, startHeight, 0);
        player.rotation = start[currentLevel].rotation;

        PlayerControls(true);
        // Resume restores time scale 1, which a restart from the fail or pause screen needs.
        Settings.Instance.Resume();

        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    public void PlayerControls(bool canControl)
    {
        playerController.canControl = canControl;
    }

    public void UpdateLevelText()
    {
        if (levelText != null)
        {
            levelText.text = "Lv" + (currentLevel + 1);
        }
    }

    private void ReverseArray(Vector3[] array)
    {
        Debug.Log("Array: " + array);

        // Swaps ends inward in place; for length 5 it swaps 0 with 4 and 1 with 3 and leaves index
        // 2.
        for (int i = 0; i < array.Length / 2; i++)
        {
            Vector3 temp = array[i];
            array[i] = array[array.Length - (i + 1)];
            array[(array.Length - (i + 1))] = temp;
        }

        Debug.Log("Reversed: " + array);

    }

    public void LevelComplete()
    {
        canDamage = false;
        waypointsSet = false;

        // Any level but the last goes to the unlocked panel; the last shows the stage complete
        // panel. Progress is saved in every case.
        if (currentLevel < levels.Length - 1)
        {
            Debug.Log("Complete01");

            // Only the first clear of the frontier level raises levelsCompleted; replays of
            // earlier levels just show the panel.
            if (currentLevel >= levelsCompleted)
            {
                // currentLevel + 2 is the 1-based number of the next level.
                Debug.Log("Level " + (currentLevel + 2) + " unlocked");

                levelsCompleted += 1;
                levelsCompleted = Mathf.Clamp(levelsCompleted, 0, levels.Length - 1);
                isComplete[currentLevel] = true;
                currentLevel = levelsCompleted;

                UpdateLevelData();

                levelUnlockedGUI.SetActive(true);
                PlayerControls(false);
            }
            else
            {
                Debug.Log("Level " + currentLevel + " complete");
                levelUnlockedGUI.SetActive(true);
                PlayerControls(false);
            }
        }
        else
        {
            stageCompleteGUI.SetActive(true);
            PlayerControls(false);
        }

        SaveLevelProgress();
    }

    public void LevelFail()
    {
        canDamage = false;
        AudioManager.Instance.Play("Crash");
        // Pause is called by name after 0.5 s, so renaming Settings.Pause breaks it without a
        // compile error.
        Settings.Instance.Invoke("Pause", 0.5f);

        gamePlayGUI.SetActive(false);
        levelFailGUI.SetActive(true);
        PlayerControls(false);
    }

    private void LevelUp()
    {
        GoToLevel(currentLevel);
    }

    public void GoToLevel(int index)
    {
        canDamage = true;
        // The index is not checked against unlocked levels; callers such as level buttons decide
        // what is allowed.
        currentLevel = index;
        UpdateLevelText();

        levelSelectGUI.SetActive(false);
        gamePlayGUI.SetActive(true);

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(i == currentLevel);
            end[i].gameObject.SetActive(false);
            isComplete[currentLevel] = false;
        }

        // The car is placed before waypoints are sampled, and currentWaypoint is reset before
        // UpdateWaypoints since it uses that index to place the marker.
        SetPlayerPosition();

        waypointsSet = true;
        currentWaypoint = 0;
        collectedWaypoints = 0;

        UpdateWaypoints();
    }

    public void RestartLevel()
    {
        GoToLevel(currentLevel);
    }

    /// <summary>
    /// Crashes are ignored outside a run. canDamage is set by GoToLevel and cleared by
    /// LevelComplete and LevelFail.
    /// </summary>
    public void TakeDamage()
    {
        if (!canDamage)
        {
            return;
        }
        
        LevelFail();
    }

    private void LoadLevelProgress()
    {
        // Defaults to 0 when nothing is saved, so only level 0 is unlocked; changing this key
        // drops existing saved progress.
        levelsCompleted = PlayerPrefs.GetInt("LevelProgress02", 0);
    }

    private void SaveLevelProgress()
    {
        PlayerPrefs.SetInt("LevelProgress02", levelsCompleted);    
    }
}
