using UnityEngine;

/// <summary>
/// An explosive barrel: fired (shot, or set off by a bomber's timer) it blows up where it stands;
/// each unit it kills counts as a barrel kill.
/// </summary>
public class BarrelController : Explosive
{
    public void Fire()
    {
        _isActive = true;
        _boomPosition = transform.position;
        Boom();
    }

    protected override void Boom()
    {
        base.Boom();
        for (int i = 0; i < targets.Count; i++)
        {
            if (!targets[i].IsAlived)
            {
                TaskEventBarrelData data = new TaskEventBarrelData();
                data.victim = targets[i];
                TaskManager.Instance.OnKill(data);
            }
        }
        gameObject.SetActive(false);
    }
}
