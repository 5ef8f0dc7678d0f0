/*
 * Holds a login response and its player list, built by turning a LitJson node back into text and
 * mapping that text onto the public fields by name.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using LitJson;
using FrameWork;

/// <summary>
/// 用户服务器数据
/// </summary>
public class PlayerPart
{
    public int id;
    public string name;
    public int level;
    public int gid;

    public PlayerPart()
    {

    }
}

public class AccountLoginSrvData
{
	public string token;
	public int type;
	public string fb_id;
	public string gc_id;
    public string gp_id;
	public int pid;
	public PlayerPart[] players;

	public AccountLoginSrvData()
	{

	}

	public static AccountLoginSrvData CreateWithSrvJsonData(JsonData data)
	{
        // The round trip through ToJson lets an already parsed node reuse the typed mapper.
        AccountLoginSrvData account_data = JsonMapper.ToObject<AccountLoginSrvData>(data.ToJson());
		return account_data;
	}
}
