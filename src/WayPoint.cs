/*
 * Scene marker that supplies a position, a rotation, a per-point Y rotation offset and an attack
 * target code. In the editor it draws a 0.3-unit sphere gizmo, yellow when isCyan is set and black
 * otherwise. OnReached is an empty virtual.
 */
using UnityEngine;
using FrameWork;

/// <summary>
/// 关卡触发点
/// </summary>
public class WayPoint : MonoBehaviour
{
    [Tooltip("在该位置上角色绕Y轴旋转角度")]
    public float RotateOffsetY;

    [Tooltip("攻击目标 1玩家 2友军 3平民")]
    public int AttackTarget;


    public bool isCyan;

    public virtual Color GetPointColor()
    {
        if
            (isCyan) return Color.yellow;
        else return Color.black;
    }
    protected void OnDrawGizmos()
    {
        Gizmos.color = GetPointColor();
        Gizmos.DrawSphere(this.transform.position, 0.3f);
    }

    public virtual Vector3 GetPosition()
    {
        return this.transform.position;
    }

    public virtual Quaternion GetRotation()
    {
        return this.transform.rotation;
    }

    public virtual void OnReached(GameObject sender)
    {
    }

}
