using System;

using UnityEngine;

/// <summary>
/// 玩家信息
/// </summary>
[Serializable]
public class PlayerDBData
{
};
/// <summary>
/// 玩家数据
/// </summary>
[Serializable]
public class PlayerTable
{
    /// <summary>
    /// Serializable data with public fields. Field names must stay as they are to match the
    /// serialized data.
    /// </summary>
    public int id;                  // 角色编号
    public int uid;                 // Account UID
    public int gid;                 // 登录的Gate ID
    public int ot;                  // 主游戏所在Server ID
    public string name;             // 昵称
    public int skin;                // 皮肤编号
    public int level;               // 等级
    public int exp;                 // 经验
    public int ep;                  // 体力
    public int ep_update;           // 体力最后更新时间
    public int vip;                 // VIP等级
    public int diamond_acc;         // 累计充值钻石
    public int create_time;          // 创建时间
    /// <summary>
    /// Only 0 (normal) and 1 (frozen) are listed.
    /// </summary>
    public int status;              // 角色状态, 0-正常, 1-冻结
    public string token;            // 会话Token
    public int blocked;             // 屏蔽区号
    public int last_login;          // 最后登陆时间
};

/// <summary>
/// 角色模块状态信息
/// </summary>
[Serializable]
public class PlayerModuleStatus
{
    /// <summary>
    /// The meaning of int1 to int6 depends on type and is not defined here.
    /// </summary>
    public int type;
    public int int1;
    public int int2;
    public int int3;
    public int int4;
    public int int5;
    public int int6;
};
