/*
 * Draws a wire cube of the chosen size and colour at this object's position.
 */
using UnityEngine;

public class ShowBox : MonoBehaviour
{
    public Vector3 size;

    public Color color;

    void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawWireCube(transform.position, size);
    }
}
