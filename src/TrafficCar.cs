/*
 * Moves a traffic car forward and spins its wheels. TrafficController respawns the car at start,
 * when it enters a TrafficBoundary trigger, or when it has gone too far along z.
 */
using UnityEngine;


public class TrafficCar : MonoBehaviour
{
	
	public float speed;
	public Transform[] wheels;
	public float maxDistFromCenter = 2000f;
	public float refreshInterval = 30f;


	void  Start ()
	{
		TrafficController.Instance.Respawn(transform); 
	}

	void  Update ()
	{
		MoveCar ();
		// Distance is checked only every refreshInterval frames, so with 30 it runs on frames 30,
		// 60, 90 and so on.
		if(Time.frameCount % refreshInterval == 0){
			float dist = Mathf.Abs(transform.position.z);
			if(dist > maxDistFromCenter){
				TrafficController.Instance.Respawn(transform);
			}
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "TrafficBoundary")
		{
			TrafficController.Instance.Respawn(transform);
		}
	}

	void  MoveCar ()
	{
		transform.Translate(Vector3.forward * speed * 5/18 * Time.deltaTime);
		for (int i = 0; i <= wheels.Length - 1; i++) {
			wheels[i].Rotate(new Vector3(speed,0f,0f));
		}
	}


}
