/*
 * Marks this object's position with a red gizmo sphere of radius 0.5.
 */
using UnityEngine;

public class ShowHeroSyncPoint : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
