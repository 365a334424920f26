/*
 * Instantiates a respawner prefab by index at a given pose and wires the new copy back to this
 * spawner.
 */
using UnityEngine;

public class JointPrefabRespawnerParent : MonoBehaviour
{

    public JointPrefabRespawner[] spawnPrefabs;
    public Transform container;

    public void Respawn(int i, Vector3 pos, Quaternion rot)
    {
        // `i` must be a valid index into spawnPrefabs.
        JointPrefabRespawner instance = Instantiate(spawnPrefabs[i], pos, rot);

        instance.transform.parent = container;
        // This is set before the copy's Start runs, so the copy skips the tag lookup.
        instance.parent = this;
    }
}
