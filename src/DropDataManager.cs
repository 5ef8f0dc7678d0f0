using System.Collections.Generic;
using Outset;

/// <summary>
/// 单个掉落物数据
/// </summary>
public class DropItemData
{
    public int itemType;
    public int itemId;
    public int itemRevId;
    public int itemWeight;

    public DropItemData()
    {

    }
}

/// <summary>
/// 一次掉落包掉落数据
/// </summary>
public class ChallengeDrop
{
    /// <summary>
    /// 配置Cfg id
    /// </summary>
    public int id;
    /// <summary>
    /// 这个掉落包掉落的几率
    /// </summary>
    public float probability;
    /// <summary>
    /// 需要掉落几个
    /// </summary>
    public int dropTypeNum;
    /// <summary>
    /// 所掉落的蛋包子寒冷掉落物的id
    /// </summary>
    public List<DropItemData> itemDatas = new List<DropItemData>();

    public ChallengeDrop()
    {

    }

}


/// <summary>
/// 挑战模式下的掉落物数据管理
/// 负责是将挑战模式为的掉落物数据独立出来.
/// </summary>
public class DropDataManager : FrameWork.Singleton<DropDataManager>
{
    private Dictionary<int, ChallengeDrop> _challengeDropCfgDict = new Dictionary<int, ChallengeDrop>();

    private List<int> dropIDs = new List<int>();

    public DropDataManager()
    {

    }

    /// <summary>
    /// 该方法如果返回null 表示玩家没有杀死敌人 所以没必要生成掉落物
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllBeKilledAiPkgId()
    {
        // Drains the list: it returns a copy and clears the original. With no kills recorded it
        // returns null, never an empty list, so callers must check for null.
        if (dropIDs.Count > 0)
        {
            List<int> result = new List<int>();
            for (int i = 0; i < dropIDs.Count; i++)
            {
                result.Add(dropIDs[i]);
            }
            dropIDs.Clear();
            return result;
        }
        return null;
    }

    /// <summary>
    /// 增加杀死Ai的杀死次数
    /// </summary>
    public void AddDropID(int id)
    {
        // One entry per kill; the same package id is added again for each kill.
        dropIDs.Add(id);
    }

    public void ClearDropIDs()
    {
        if (dropIDs.Count > 0)
        {
            dropIDs.Clear();
        }
    }

    /// <summary>
    /// 初始化掉落物数据
    /// </summary>
    /// <returns></returns>
    public bool Init()
    {
        // Loads nothing; it always returns true.
        return true;
    }
}
