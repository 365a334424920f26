using UnityEngine;
using UnityEngine.UI;

public class StageManager : MonoBehaviour
{
	public bool stage02Unlocked;
	public Button stage02Button;
	public Image lockDisplay;
	public Sprite locked;
	public Sprite unLocked;

	[Header ("Buttons")]
	public Button unlockLevelBtn;
	public Button openLevelBtn;

	public GameObject priceTxt;
	public GameObject unlockedTxt;

	void  Start ()
	{
		RefreshStages ();
	}

	void  Update ()
	{
		// Backspace clears the saved unlock, relocking stage 2 at once.
		if (Input.GetKeyDown (KeyCode.Backspace)) {
			PlayerPrefs.SetInt ("Stage02Unlocked", 0);
			// revert to default.
			RefreshStages ();
		}
	}

	public void  RefreshStages ()
	{
		// Any saved value other than 1, or no key at all, counts as locked.
		stage02Unlocked = PlayerPrefs.GetInt ("Stage02Unlocked", 0) == 1 ? true : false;
		stage02Button.interactable = stage02Unlocked;
		lockDisplay.sprite = stage02Unlocked ? unLocked : locked;
		// Only fades the button; it stays clickable while the alpha is 0.
		unlockLevelBtn.GetComponent<CanvasGroup> ().alpha = (stage02Unlocked ? 0 : 1);
		openLevelBtn.gameObject.SetActive (stage02Unlocked);
		priceTxt.gameObject.SetActive (!stage02Unlocked);
		unlockedTxt.gameObject.SetActive (stage02Unlocked);
	}

	public void  Unlock ()
	{
		// This is called when you click the "buy" button.
		PlayerPrefs.SetInt ("Stage02Unlocked", 1);
		// The unlock is saved immediately; only the refresh of the UI waits 2 seconds.
		Invoke ("RefreshStages", 2f);
		// small delay for purchase pop up and to play purchase success sound.
	}
}
