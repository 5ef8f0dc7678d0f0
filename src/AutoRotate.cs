using UnityEngine;

/// <summary>
/// Spins its object around an axis while enabled (wheels, rotors, a thrown car).
/// </summary>
public class AutoRotate : MonoBehaviour
{
    public Vector3 axis = Vector3.up;

    // Degrees per second.
    public float speed = 360f;

    void Update()
    {
        transform.Rotate(axis * speed * Time.deltaTime);
    }
}
