using UnityEngine;

public class TakeDamage : MonoBehaviour
{
	[Range (0f, 25f)]
	public float damageFactor = 15f;
	// the higher = the more damage taken from collision.

	void  OnCollisionEnter (Collision other)
	{
		// Touching the ground never costs damage; any other collision does.
		if (other.gameObject.tag != "Ground") {
			if (LevelManager.Instance != null) {
				LevelManager.Instance.TakeDamage ();
			}
			// for traffic cars
			if (other.gameObject.tag == "TrafficCar" && Stage2Manager.Instance != null) {
				Stage2Manager.Instance.TakeDamage ();
			}
		}
	}

	void  OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Boundary") {
			// Teleport cars after reaching boundary to make it seem like they're moving forever. 
			if (TrafficController.Instance != null) {
				TrafficController.Instance.TelePortAll (other.transform.position);
			}
		} else if (other.gameObject.tag == "CheckPoint") {
			if (TrafficController.Instance != null) {
				TrafficController.Instance.UpdateCars ();
			}
		} else {
			if (Stage2Manager.Instance != null) {
				Stage2Manager.Instance.OvertakeScore ();
			}
		}
	}
}
