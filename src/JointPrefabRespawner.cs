/*
 * Respawns a jointed object after its joint breaks. Start records the spawn pose and finds the
 * spawner parent if none is set. When the joint breaks, a coroutine waits, asks the parent for a
 * fresh copy at that pose, then destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Joint))]
public class JointPrefabRespawner : MonoBehaviour
{
    public float wait = 10f;
    public int index;
    public JointPrefabRespawnerParent parent;

    private Joint joint;
    private Vector3 jointPos;
    private Quaternion jointRot;

    void Start()
    {
        joint = GetComponent<Joint>();

        // The pose is captured at Start, so later movement does not change where the copy appears.
        jointPos = transform.position;
        jointRot = transform.rotation;

        if(parent == null)
        {
            // Falls back to the object tagged GameController, which must exist and carry the
            // parent component.
            parent = GameObject.FindWithTag("GameController").GetComponent<JointPrefabRespawnerParent>();

        }
    }

    private void OnJointBreak()
    {
        StartCoroutine(Respawn());
    }

    IEnumerator Respawn()
    {
       
        
        Debug.Log(joint.name + " joint broken");
        yield return new WaitForSeconds(wait);




        // The object is destroyed even when no parent exists, so nothing replaces it.
        if (parent != null)
        {
            parent.Respawn(index, jointPos, jointRot);
            
        }

        Destroy(gameObject);
    }

}
