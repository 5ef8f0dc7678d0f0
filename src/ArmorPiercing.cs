using UnityEngine;
using DG.Tweening;

/// <summary>
/// 全息传送技能 - 装甲击穿
/// </summary>
public class ArmorPiercing : HSkillRoutine
{
    private int SkillCount;
    private ActionController ac;
    private EquipSkill skill;
    private Scan scan;
    protected override void DoCast()
    {
        base.DoCast();
        scan = Scan.Open;
        PVEUIManager.Instance.crosshairMng.CS.OpenOrCloseRedImage(true);
    }

    /// <summary>
    /// Can only be cast while the scan is closed; casting opens it and turns the crosshair red
    /// until the skill finishes.
    /// </summary>
    public override bool CanUse()
    {
        return base.CanUse() && scan == Scan.Close;
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        scan = Scan.Close;
        PVEUIManager.Instance.crosshairMng.CS.OpenOrCloseRedImage(false);
    }
}
