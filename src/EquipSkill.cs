/// <summary>
/// 本条目中的技能会影响不同level中技能的开播概率
/// </summary>
public class EquipSkill
{
    /// <summary>
    /// count defaults to 99 and picked to 0. Both used counters start at 0.
    /// </summary>
    public EquipSkill(int st, int sid, int count = 99, int picked = 0)
    {
        skillType = st;
        skillId = sid;
        OriginCount = count;
        PickedCount = picked;
        RealUsedCount = 0;
        UsedCount = 0;
    }

    /// <summary>
    /// Picked stock is spent first, then origin stock. For example, Origin 99 and Picked 2 after
    /// three calls give Picked 0, Origin 98, RealUsed 1, Used 3.
    /// </summary>
    public void Consume() 
    {
        UsedCount++;

        if (PickedCount > 0) PickedCount--;
        else
        {
            OriginCount--;
            RealUsedCount++;
        }
    }

    public void Pick()
    {
        // This raises Count by one without touching OriginCount.
        PickedCount++;
    }

    /// <summary>
    /// 当前等级技能池中的概率，用于产生随机技能.
    /// </summary>
    public int SkillWeight { get; set; }

    /// <summary>
    /// 技能在商店中的数量
    /// </summary>
    public int OriginCount { get; private set; }
    
    /// <summary>
    /// 当前士兵能拥有的数量
    /// </summary>
    public int Count { get { return OriginCount + PickedCount; } }

    /// <summary>
    /// 关卡中已使用的次数
    /// </summary>
    public int UsedCount { get; private set; }

    /// <summary>
    /// 关卡中已使用的次数
    /// </summary>
    public int RealUsedCount { get; private set; }

    /// <summary>
    /// 携带的次数
    /// </summary>
    public int PickedCount { get; private set; }

    /// <summary>
    /// 技能类型
    /// </summary>
    public int skillType;

    /// <summary>
    /// 技能开火图标
    /// </summary>
    public string icon;

    /// <summary>
    /// 技能Id
    /// </summary>
    public int skillId;
}
