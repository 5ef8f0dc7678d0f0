/*
 * Vehicle controller whose hit and death handlers do nothing, so it takes no damage, does not
 * speed up on hits and never crashes.
 */
using Outset;

public class VehicleControllerUnDeath : VehicleController
{
    public override void OnHit(Pawn targ, float damage, UnityEngine.Vector3 hitPoint, UnityEngine.Vector3 hitDir, BodyType type, UnityEngine.GameObject hitPart,bool isCrit = false)
    {

    }

    public override void OnDead()
    {

    }
}
