/*
 * Marker drawn in the editor as a gray sphere of radius 0.3.
 */
using UnityEngine;

public class RetreatPoint : MonoBehaviour
{
	protected void OnDrawGizmos()
	{
		Gizmos.color = Color.gray;
		Gizmos.DrawSphere(transform.position,0.3f);
	}
}
