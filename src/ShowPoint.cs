/*
 * Draws a gizmo sphere of set radius and colour at this object and reports its world position
 * through the game event sender interface.
 */
using UnityEngine;

public class ShowPoint : MonoBehaviour, PVEGameEvents.GameEventSender
{
    public float radius = 0.5f;
    public Color color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

    public Vector3 GetPosition()
    {
        return this.transform.position;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = color;

        Gizmos.DrawSphere(transform.position, radius);
    }
}
