/*
 * Draws the level path in the editor when this object is selected.
 */
using UnityEngine;

public class LevelGizmos : MonoBehaviour
{
    private void OnDrawGizmosSelected()
    {
        // The array includes this transform first, followed by its descendants in depth-first
        // order.
        Transform[] allChildren = GetComponentsInChildren<Transform>();

        for (int i = 0; i < allChildren.Length; i++)
        {
            if (allChildren[i] == this.transform)
                continue;
            // Index 1 is the first child and is drawn in red. With a single child it is also the
            // last one, and red takes precedence.
            if (i == 1)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawSphere(allChildren[i].position, 1f);
            }
            else if (i == allChildren.Length - 1)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(allChildren[i].position, 1f);
            }

            // Links each node to the next. With three children, lines run from 1 to 2 and from 2
            // to 3.
            if (i < allChildren.Length - 1)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawLine(allChildren[i].position, allChildren[i + 1].position);
            }
        }
         
    }
}
