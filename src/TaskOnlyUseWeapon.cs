/*
 * Completes only when exactly one weapon was used and it matches param1.
 */
using Outset;

public class TaskOnlyUseWeapon : TaskUseGun
{
    public override bool IsComplete
    {
        get
        {
            return  usedWeapon.Count == 1 && usedWeapon[0] == data.param1;
        }
    }
}
