/*
 * Marks this object's position with a green gizmo sphere of radius 0.5.
 */
using UnityEngine;

public class ShowRoadPoint : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
