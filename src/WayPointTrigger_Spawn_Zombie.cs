/*
 * Spawns one object per entry in spawnItems through TaskLevel.Instance.Spawn each time the point
 * is triggered, whatever object arrives. A green wire cube marks the point in the editor.
 */
using UnityEngine;
using FrameWork;
using Outset;

/// <summary>
/// 有目的的出怪 用于指挥官任务，特定点出怪
/// </summary>
public class WayPointTrigger_Spawn_Zombie : WayPointTrigger
{
    public SpawnItem[] spawnItems;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        SpawnZombie();
        return true;
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }

    void SpawnZombie()
    {
        foreach (SpawnItem item in spawnItems)
        {
            GameObject zombie = TaskLevel.Instance.Spawn(item);
        }
    }
}
