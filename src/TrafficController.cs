/*
 * Keeps a pool of traffic cars near the player by moving them onto random lanes ahead of or behind
 * it. Every lane pick indexes lanes, so at least one lane must be set. Respawn and Restart also
 * need a Rigidbody on the player.
 */
using UnityEngine;

public class TrafficController : MonoBehaviour {
    public static TrafficController Instance;
    public Transform player;
    public TrafficCar[] cars;
    public Transform[] lanes;
    public float minDist = 150f;
    public float maxDist = 200f;
    public float startHeight = 1.5f;
    void Awake() {
        Instance = this;
    }
    void Start() {
        if (player != null) {
            player.position = new Vector3(lanes[Random.Range(0, lanes.Length)].position.x, player.position.y, 0f);
        }
    }
    public void UpdateCars() {
        for (int i = 0; i <= cars.Length - 1; i++) {
            // Distance is measured in 3D, so height and lateral offset count as well as z.
            float dist = Vector3.Distance(player.position, cars[i].transform.position);
            if (dist > maxDist) {
                Respawn(cars[i].transform);
            }
        }
    }
    public void Respawn(Transform car) {
        int lane = Random.Range(0, lanes.Length);
        // Mathf.Sign returns 1 for zero speed, so a stopped player gets cars ahead of it. A draw
        // of 170 with negative z velocity at player z 500 gives 330.
        float zPos = (Random.Range(minDist, maxDist) * Mathf.Sign(player.GetComponent<Rigidbody>().velocity.z)) + player.position.z;
        car.position = new Vector3(lanes[lane].position.x, car.position.y, zPos);
    }
    public void TelePort(Transform tr, Vector3 boundary) {
        // For boundary.z 1000 this gives z -980, which is 20 units inside the opposite edge.
        tr.position = new Vector3(tr.position.x, tr.position.y, -boundary.z + Mathf.Sign(boundary.z) * 20f);
    }
    public void TelePortAll(Vector3 boundary) {
        Vector3 playerPos = player.position;
        player.position = new Vector3(player.position.x, player.position.y, -boundary.z + Mathf.Sign(boundary.z) * 20f);
        for (int i = 0; i <= cars.Length - 1; i++) {
            int lane = Random.Range(0, lanes.Length);
            // Keeps each car's z offset from the player: a car 100 ahead of a player crossing at
            // 1000 lands at -880, though its lane is redrawn.
            float z = cars[i].transform.position.z - playerPos.z;
            z += -boundary.z + Mathf.Sign(boundary.z) * 20f;
            cars[i].transform.position = new Vector3(lanes[lane].position.x, cars[i].transform.position.y, z);
        }
    }
    public void Restart() {
        int lane = Random.Range(0, lanes.Length);
        player.position = new Vector3(lanes[lane].position.x, startHeight, 0f);
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        player.eulerAngles = Vector3.zero;
        for (int i = 0; i <= cars.Length - 1; i++) {
            Respawn(cars[i].transform);
        }
    }
}
