/*
 * Sets off the assigned BombController delayTime seconds after any object triggers the point, and
 * does nothing if no bomb is assigned. The editor marks the point with a black wire cube.
 */
using UnityEngine;

/// <summary>
/// 触发炸弹，激活粒子可以激活炸弹粒子
/// </summary>
public class WayPointTrigger_Bomb : WayPointTrigger
{
    public BombController bombObject;
    public float delayTime = 1f;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        Invoke("ActiveParticle", delayTime);
        return true;
    }

    void ActiveParticle()
    {
        if (bombObject != null)
            bombObject.OnTriggerBomb();
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }
}
