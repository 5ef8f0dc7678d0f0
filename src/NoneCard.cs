/*
 * Represents the no-VIP baseline: neutral multipliers, the normal energy cap, no product ID, and a
 * Subscribe that does nothing.
 */
using FrameWork;
using Outset;
using FrameWork.Commercialization;

public class NoneCard : VipCardBase
{
    public NoneCard(VipType type) : base(type)
    {
        goldPromote = 1f;
        energyPromote = 1f;
        energyMax = StaticValueManager.Instance.GetStaticValue(StaticType.EnergyMax);
        skuID = string.Empty;
    }

    public override void Subscribe()
    {
    }

}
