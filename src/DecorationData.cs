using System.Collections.Generic;
using Outset;
using UnityEngine;

public class DecorationData
{
    /// <summary>
    /// 玩家id
    /// </summary>
    public int player_id;
    /// <summary>
    /// 物品ID
    /// </summary>
    public int props_id;
    /// <summary>
    /// 物品图标
    /// </summary>
    public string icon;
    /// <summary>
    /// 数量
    /// </summary>
    public int count;
    /// <summary>
    /// 子物品类型
    /// </summary>
    public DecorationType type;
    /// <summary>
    /// 道具名词
    /// </summary>
    public string name;

    public DecorationData()
    {

    }
    /// <summary>
    /// The direct (int) casts unbox, so each value must already be a boxed int. A long or a string
    /// in the dictionary throws InvalidCastException. The source key is prop_id, not props_id.
    /// </summary>
    public void init(Dictionary<string, object> data)
    {
        this.player_id = (int) data["player_id"];
        this.props_id = (int) data["prop_id"];
        this.count = (int) data["count"];
        // If no Props row matches, type and icon keep their defaults.
        Props props = DAO<Props>.GetById(this.props_id);
        if (null != props)
        {
            this.type = (DecorationType) props.sub_type;
            this.icon = props.icon;
        }
    }
}
