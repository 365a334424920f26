/*
 * Advances to the next level waypoint and plays a click when a collider tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            LevelManager.Instance.NextWaypoint();
            AudioManager.Instance.Play("Click");
        }
    }
}
