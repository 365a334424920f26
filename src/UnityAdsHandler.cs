/*
 * Shows rewarded video ads and passes the outcome to levelManager as a code: 0 for finished, 1 for
 * skipped, 2 for failed. Advertisement.Initialize runs here only when initializeManually is set.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHandler : MonoBehaviour {
    public bool initializeManually;
    public LevelManager levelManager;
    public string gameId;
    void Start() {
        if (initializeManually) {
            Advertisement.Initialize(gameId);
        }
    }
    public void ShowRewardedVideo() {
        ShowOptions options = new ShowOptions();
        // The outcome is reported through this callback rather than returned by Show.
        options.resultCallback = HandleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }
    public void HandleShowResult(ShowResult result) {
        if (result == ShowResult.Finished) {
            Debug.Log("Video completed - Offer a reward to the player");
            if (levelManager != null) {
                // Each branch skips the reward call when levelManager is unset, but its log line
                // still runs.
                levelManager.RewardPlayer(0);
            }
        } else if (result == ShowResult.Skipped) {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            if (levelManager != null) {
                levelManager.RewardPlayer(1);
            }
        } else if (result == ShowResult.Failed) {
            Debug.LogError("Video failed to show");
            if (levelManager != null) {
                levelManager.RewardPlayer(2);
            }
        }
    }
    public void RateUs(string storeId) {
        Application.OpenURL("market://details?id=" + storeId);
    }
}
