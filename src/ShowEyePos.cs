/*
 * Marks this object's position with a white gizmo sphere of radius 0.5.
 */
using UnityEngine;

public class ShowEyePos : MonoBehaviour {

    void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
