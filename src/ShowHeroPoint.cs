/*
 * Marks this object's position with a blue gizmo sphere of radius 0.5.
 */
using UnityEngine;

public class ShowHeroPoint : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
