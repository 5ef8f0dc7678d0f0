using UnityEngine;

/// <summary>
/// The rag-doll of a unit: on death the Animator lets go and the bones fall under physics, pushed
/// from the hit; ResetRagdoll stiffens them again for a reborn.
/// </summary>
public class RagdollAgent : MonoBehaviour
{
    private Rigidbody[] _bodies;

    void Awake()
    {
        _bodies = GetComponentsInChildren<Rigidbody>();
        SetKinematic(true);
    }

    /// <summary>
    /// Drops the body; the bone that was hit (or all of them) is pushed along dir by force.
    /// </summary>
    public void ShowDead(GameObject hitPart, Vector3 dir, float force, Vector3 hitPoint)
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.enabled = false;
        }
        SetKinematic(false);
        Vector3 push = dir.normalized * force;
        for (int i = 0; i < _bodies.Length; i++)
        {
            if (hitPart == null || _bodies[i].gameObject == hitPart)
            {
                _bodies[i].velocity = push;
            }
        }
    }

    public void ResetRagdoll()
    {
        SetKinematic(true);
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.enabled = true;
        }
    }

    private void SetKinematic(bool kinematic)
    {
        for (int i = 0; i < _bodies.Length; i++)
        {
            _bodies[i].isKinematic = kinematic;
        }
    }
}
