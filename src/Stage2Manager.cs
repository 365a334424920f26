/*
 * Tracks an overtaking score as a singleton: each OvertakeScore adds overtakeScore and shows a
 * popup, and TakeDamage pauses the game, shows the total on the completion panel and resets the
 * score to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage2Manager : MonoBehaviour
{
    public static Stage2Manager Instance;

    public GameObject levelCompleteGUI;
    public Text scoreText;

    public int overtakeScore = 15;
    private int score = 0;

    public Animation scoreDisplay;
    public Text scoreDisplayText;
    public Text gameplayScore;

    private void Awake()
    {
        Instance = this;
    }

    public void TakeDamage()
    {
        Settings.Instance.Pause();

        AudioManager.Instance.Play("Crash");

        scoreText.text = score.ToString();
        levelCompleteGUI.SetActive(true);

        score = 0;
        scoreDisplay.gameObject.SetActive(false);
    }

    public void OvertakeScore()
    {
        score += overtakeScore;

        // The score still increases when any display reference is missing; only the popup and
        // sound are skipped.
        if(scoreDisplay && scoreDisplayText && gameplayScore)
        {
            scoreDisplayText.text = "OVERTAKE " + overtakeScore + "+";
            gameplayScore.text = score.ToString();

            scoreDisplay.gameObject.SetActive(true);
            scoreDisplay.Play("WaypointTxt");

            AudioManager.Instance.Play("Crash");
        }
    }
}
