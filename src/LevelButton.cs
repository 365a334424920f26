/*
 * Level-select button. It shows a 1-based number and tints itself for unlocked levels. When
 * clicked, it sends its stored index to the LevelManager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public int level;
    public Text levelText;
    public Image image;
    public Color unlockedColor = new Color(1f, 0.75f, 0f);

    private Button button;

    private void Awake()
    {
        // SetLevelButton relies on this, so Awake must run before it is called.
        button = GetComponent<Button>();
    }

    public void OpenLevel()
    {
        Debug.Log("Starting Level " + level);
        LevelManager.Instance.GoToLevel(level);
    }


    public void SetLevelButton(int levelIndex, Sprite sprite, bool interactable)
    {
        level = levelIndex;
        image.sprite = sprite;
        // Locked levels get a white tint, a hidden number and a disabled button.
        image.color = interactable ? unlockedColor : Color.white;
        // Index 0 is shown as "1".
        levelText.text = (level + 1).ToString();
        levelText.gameObject.SetActive(interactable);
        button.interactable = interactable;
    }

}
