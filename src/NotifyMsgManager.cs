/*
 * Singleton holding the pending PvP and GvE team invitations for the player. The file also holds
 * the LitJson-mapped data classes for invite and add-friend notifications and the numeric message
 * type codes. The lists are exposed directly, so callers add entries themselves; this class only
 * removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class NotifyMsgManager : FrameWork.Singleton<NotifyMsgManager>
{
	List<PvpInviteFriendNotifyData> _inviteFriendNotifyList = new List<PvpInviteFriendNotifyData>();
    List<GvEInviteFriendNotifyData> _gveInviteFriendNotifyList = new List<GvEInviteFriendNotifyData>();
    public List<PvpInviteFriendNotifyData> InviteFriendNotifyList
    {
        get { return _inviteFriendNotifyList; }
    }

    public List<GvEInviteFriendNotifyData> GvEInviteFriendNotifyList
    {
        get { return _gveInviteFriendNotifyList; }
    }

    public void Init()
	{
		
	}

	void Awake()
	{
	}

	void OnDestroy()
	{
	}

	//-----------------inviteFriendNotify-----------------

	public void RemoveInviteFriendNotify(PvpInviteFriendNotifyData item)
	{
		// PvpInviteFriendNotifyData does not override Equals here, so this removes the first entry
		// that is the same object as item.
		_inviteFriendNotifyList.Remove (item);
	}

    // 移除GvE邀请状态
    public void RemoveGvEInviteFriendNotify(int fromId)
    {
        RemoveGvEInviteFriendNotifyWithFromId(fromId);
    }

    /// <summary>
    /// 根据FromID移除一个GVE邀请状态
    /// </summary>
    /// <param name="fromId"></param>
    private void RemoveGvEInviteFriendNotifyWithFromId(int fromId)
    {
        // Removes only the first invitation whose from_id matches; the break stops the scan, so
        // further entries from the same sender remain.
        for (int i = 0; i < _gveInviteFriendNotifyList.Count; i++)
        {
            if (_gveInviteFriendNotifyList[i].from_id == fromId)
            {
                _gveInviteFriendNotifyList.RemoveAt(i);
                break;
            }
        }
    }
}

//邀请好友好状態の情報
public class PvpInviteFriendNotifyData
{
    /// <summary>
    //// 邀请类型
    /// </summary>
    public int type = 0;

    /// <summary>
    /// 房间号
    /// </summary>
    public int room = 0;

    /// <summary>
    /// 邀请者ID
    /// </summary>
    public int from_id = 0;

    /// <summary>
    /// 关卡ID
    /// </summary>
    public int gid = 0;

    // 数据解析完成
    public static PvpInviteFriendNotifyData CreateWithJson(string json)
    {
        // JsonMapper.ToObject fills the public fields whose names match JSON keys, which is why
        // the fields use snake_case names; a key missing from the JSON leaves its field at 0.
        PvpInviteFriendNotifyData data = JsonMapper.ToObject<PvpInviteFriendNotifyData>(json);
        return data;
    }
}

//添加好友邀请状態の情報
public class AddFriendNotifyData
{
    public int player_id = 0;
    public int friend_id = 0;

    public static AddFriendNotifyData CreateWithJson(string json)
    {
        AddFriendNotifyData data = JsonMapper.ToObject<AddFriendNotifyData>(json);
        return data;
    }
}

// GvE组队邀请
public class GvEInviteFriendNotifyData
{
    /// <summary>
    //// 邀请类型
    /// </summary>
    public int type = 0;

    /// <summary>
    /// 房间号
    /// </summary>
    public int room = 0;

    /// <summary>
    /// 邀请者ID
    /// </summary>
    public int from_id = 0;

    /// <summary>
    /// 关卡ID
    /// </summary>
    public int gid = 0;

    /// <summary>
    /// 关卡页
    /// </summary>
    public int stage = 0;

    /// <summary>
    /// Uses the same mapping as the PvP invite, with the extra stage field read from the JSON when
    /// present.
    /// </summary>
    public static GvEInviteFriendNotifyData CreateWithJson(string json)
    {
        GvEInviteFriendNotifyData data = JsonMapper.ToObject<GvEInviteFriendNotifyData>(json);
        return data;
    }
}

/// <summary>
/// Values are set explicitly and are not contiguous; casting an int gives a named member only for
/// 1, 2, 4 and 10.
/// </summary>
public enum NotifyMsgType : int
{
	 PvpInviteFriend = 1,
	 GvEInviteFriend = 2,
	 SyncData = 4,
	 Chat = 10
}
