/*
 * Level-end trigger. It hides itself on load, and when a Player-tagged collider enters, it reports
 * completion and hides again.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour
{
    private void Awake()
    {
        // The trigger starts inactive, so another script must enable it.
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger entered");
        if (other.gameObject.tag == "Player")
        {
            Debug.Log("Level Complete YAY!");
            LevelManager.Instance.LevelComplete();
            // Turning off again stops it reporting more than once per activation.
            gameObject.SetActive(false);
        }
    }
}
