/*
 * Marks this object's position with a yellow gizmo sphere of radius 0.5.
 */
using UnityEngine;

public class ShowEnemyPoint : MonoBehaviour {
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
