/*
 * Times weapon part upgrades in real seconds with a list of items owned by a singleton manager.
 * Upgrade finds the part info for the player's next part level, and each item stores its
 * completion time as UTC seconds in TimeManager so InitUpgradeTime can resume it after login. Once
 * Init hooks the manager to the game root's update, Processing items advance by whole seconds and
 * raise a time event each frame, then move to TimeEnd when the stored time is reached.
 * SetCompleteUpgrade finishes an item, clears its stored time and runs its callback; the manager
 * then drops it.
 */
using Outset;
using System;
using System.Collections.Generic;
using FrameWork;
using SDK;
using UnityEngine;

/************************************************************************/
/*	类名：WeaponPartUpgradeManager
/*	功能：升级部件升级管理器
/************************************************************************/
public class PartUpgradeItem
{
    /// <summary>
    /// Part info id divided by 10, so the level digit is dropped; GetInfo matches on this.
    /// </summary>
    public int PartID;
    public WeaponPartInfo weaponPartInfo;

    /// <summary>
    /// 当前计算和的时间
    /// </summary>
    public double CureentCalculateTime;

    /// <summary>
    /// 完成的时间
    /// </summary>
    private int CompleteTime;

    /// <summary>
    /// 升级状态
    /// </summary>
    public UpgradeState upgradeState;
    /// <summary>
    /// Collects unscaled frame time until a whole second has passed.
    /// </summary>
    private float deltaTime = 0;

    private Action CallBack;

    public void Init(WeaponPartInfo weaponPartInfo, Action callback)
    {
        CureentCalculateTime = ToolUtil.getNowUtcSeconds();
        // A stored 0 means no upgrade is running for this part info, so a completion time is
        // written and a push notification is posted with the upgrade duration.
        if (TimeManager.Instance.GetTime(weaponPartInfo.id) == 0)
        {
            CompleteTime = (int)(CureentCalculateTime + weaponPartInfo.time);
            TimeManager.Instance.SetTime(weaponPartInfo.id, CompleteTime);

            long ticks = weaponPartInfo.time;
            SniperSDKMgr.GetInstance().MyOneSignalSDK.PostNotification(Lan.lan_en, Localization.Instance.GetText("push002"), Localization.Instance.GetText("push006"), ticks);
        }
        else
        {
            CompleteTime = TimeManager.Instance.GetTime(weaponPartInfo.id);
            // A stored time more than one full duration away is pulled back: now 1000, time 300
            // and stored 1500 become 1300.
            if (CompleteTime > (int)(CureentCalculateTime + weaponPartInfo.time))
            {
                CompleteTime = (int)(CureentCalculateTime + weaponPartInfo.time);
                TimeManager.Instance.SetTime(weaponPartInfo.id, CompleteTime);
            }
        }

        upgradeState = UpgradeState.Processing;
        CallBack = callback;
        PartID = (int)(weaponPartInfo.id / 10);
        this.weaponPartInfo = weaponPartInfo;
    }

    /// <summary>
    /// 升级部件
    /// </summary>
    public void Update()
    {
        if ((this.upgradeState == UpgradeState.Processing))
        {
            deltaTime += Time.unscaledDeltaTime;
            // Only whole seconds count: frames of 0.6 and 0.6 reach 1.2, which adds 1 and drops
            // the extra 0.2.
            if (deltaTime >= 1f)
            {
                deltaTime = 1f;
                CureentCalculateTime += deltaTime;
                deltaTime = 0;
            }
            // Completion sets TimeEnd, so later frames skip this block; the time event below still
            // goes out on the completing frame.
            if (CureentCalculateTime >= CompleteTime)
            {
                CompleteUpgrade();

            }
            //刷新时间
			EventDispatcher.SendEvent(UIEventKeyDef.UI_Upgrade_Time_Show, this);

        }
    }

    /// <summary>
    /// 获取当前的部件升级状态，主要用于通知
    /// </summary>
    public UpgradeState CureentState()
    {
        return upgradeState;
    }

    /// <summary>
    /// 获取部件升级剩余时间
    /// </summary>
    /// <returns></returns>
    public float CureentTime()
    {
        // Remaining seconds; zero or less means time is up, which the manager's counters test.
        return (float)(CompleteTime - CureentCalculateTime);

    }

    /// <summary>
    /// 获取当前部件所需要消耗钻石
    /// </summary>
    /// <returns></returns>
    public int CureentConsumGem()
    {
        // One gem per 45 seconds of the full duration, rounded, minus one per whole 45 seconds
        // elapsed since the start (CompleteTime - time). Time 300 gives 7; after 100 seconds 2
        // come off, costing 5. The result is at least 1.
        int TotalGem = (int)Math.Round((weaponPartInfo.time / 45.0f), MidpointRounding.AwayFromZero);
        int CalculateGem = TotalGem - (int)(((CureentCalculateTime - (CompleteTime - weaponPartInfo.time))) / 45);
        if (CalculateGem > 0)
            return CalculateGem;
        else
            return 1;
    }

    /// <summary>
    /// 完成升级
    /// </summary>
    public void CompleteUpgrade()
    {
        upgradeState = UpgradeState.TimeEnd;
        EventDispatcher.SendEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, this);
    }

    /// <summary>
    /// 完成升级后收尾工作，写入数据库，重置时间
    /// </summary>
    public void CompeteledUpgrade()
    {
        upgradeState = UpgradeState.CompletedUpgrade;
        // Clearing the stored time keeps InitUpgradeTime from restoring this upgrade at the next
        // login.
        TimeManager.Instance.SetTime(weaponPartInfo.id, 0);
        if (CallBack != null)
            CallBack();
    }

    public void ResetTime()
    {
        // Resyncs the clock to real UTC time; the partial-second accumulator is left as it is.
        CureentCalculateTime = ToolUtil.getNowUtcSeconds();
    }
}

/// <summary>
/// Owns the upgrade list: Upgrade adds items and Update removes them once they reach
/// CompletedUpgrade.
/// </summary>
public class WeaponPartUpgradeManager : Singleton<WeaponPartUpgradeManager>
{
    /// <summary>
    /// 部件升级器列表
    /// </summary>
    public List<PartUpgradeItem> PartUpgradeItemList = new List<PartUpgradeItem>();

    /// <summary>
    /// 是否有部件升级完成
    /// </summary>
    public int IsHaveLevelUp
    {
        // Returns a count, not a flag: items with no time left, including finished ones not yet
        // removed.
        get
        {
            int upTime = 0;
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
                if (PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    upTime++;
                }
            }
            return upTime;
        }
    }

    /// <summary>
    /// 根据weaponID获取是否有部件升级完成
    /// </summary>
    public int IsHaveLevelUpForOneWeapon(int weaponID)
    {
        int upTime = 0;
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            if (PartUpgradeItemList[i].CureentTime() <= 0 && PartUpgradeItemList[i].weaponPartInfo.weapon_id == weaponID)
            {
                upTime++;
            }
        }
        return upTime;
    }


    /// <summary>
    /// A finished item of the primary weapon (id / 100 equal to primary) returns the primary at
    /// once. Otherwise the last finished item of another weapon sets the result, and with none
    /// finished the primary is returned.
    /// </summary>
    public int GetLeveupWeaponId()
    {
        int weaponID = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary;
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            if (PartUpgradeItemList[i].weaponPartInfo.id / 100 == FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary)
            {
                if (PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    weaponID = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primary;
                    break;
                }
            }
            else
            {
                if (PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    weaponID = (int)(PartUpgradeItemList[i].weaponPartInfo.id / 100);
                }
            }

        }
        return weaponID;
    }



    /// <summary>
    /// 部件升级器的初始化作用
    /// </summary>
    public void Init()
    {
        // Each call adds another subscription, so a second call would tick the list twice per
        // frame.
        GameRoot.Instance.onUpdate += Update;
    }


    /// <summary>
    /// 登录后初始化升级时间
    /// </summary>
    public void InitUpgradeTime()
    {
        // Rebuilds the list from every part info row that still has a stored completion time.
        List<WeaponPartInfo> weaponPartInfos = Outset.DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
        for (int i = 0; i < weaponPartInfos.Count; i++)
        {
            if (TimeManager.Instance.GetTime(weaponPartInfos[i].id) == 0)
            {
                continue;
            }
            // Upgrade recomputes the part info id from the player's current level, and the new
            // item reads its stored time under that id.
            Upgrade(weaponPartInfos[i].weapon_id, weaponPartInfos[i].type, weaponPartInfos[i].cost_type, () => { });
        }

    }

    /// <summary>
    /// 部件升级队列中加入部件
    /// </summary>
    /// <param name="WeaponId"></param>
    /// <param name="partId"></param>
    /// <param name="CostType"></param>
    /// <param name="Callback"></param>
    public void Upgrade(int WeaponId, int partId, int CostType, Action Callback)
    {
        UpdgradeDelay(WeaponId, partId, CostType, Callback);
    }

    /// <summary>
    /// 延时执行 . 部件升级状态，通过添加部件数组状态控制 
    /// </summary>
    /// <param name="WeaponId"></param>
    /// <param name="partId">部件ID</param>
    /// <param name="CostType"></param>
    /// <param name="Callback"></param>
    private void UpdgradeDelay(int WeaponId, int partId, int CostType, Action Callback)
    {
        // If no player weapon row is found, curID stays 0.
        T_PlayerWeapon info = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", WeaponId);
        int curID = 0;
        if (info != null)
        {
            // Part info id is weaponId * 100 + part index * 10 + next level: weapon 7, part 2 at
            // ammo level 3 gives 724. Part indexes outside 0 to 5 leave curID at 0.
            switch (partId)
            {
                case 0:
                    curID = info.weaponId * 100 + partId * 10 + info.lvCrit + 1;
                    break;

                case 1:
                    curID = info.weaponId * 100 + partId * 10 + info.lvRof + 1;
                    break;

                case 2:
                    curID = info.weaponId * 100 + partId * 10 + info.lvAmmo + 1;
                    break;

                case 3:
                    curID = info.weaponId * 100 + partId * 10 + info.lvPrecise + 1;
                    break;

                case 4:
                    curID = info.weaponId * 100 + partId * 10 + info.lvPenetrate + 1;
                    break;

                case 5:
                    curID = info.weaponId * 100 + partId * 10 + info.lvRecoil + 1;
                    break;
            }
        }
        WeaponPartInfo WeaponPartInfo = Outset.DAO<WeaponPartInfo>.GetById(curID);
        if (WeaponPartInfo != null)
        {
            PartUpgradeItem PartUpgradeItem = new PartUpgradeItem();
            PartUpgradeItem.Init(WeaponPartInfo, Callback);
            PartUpgradeItemList.Add(PartUpgradeItem);
        }
        else //已经达到最高级别
        {
            // Clears any stored time under the computed id so it is not resumed later.
            TimeManager.Instance.SetTime(curID, 0);
        }
    }

    /// <summary>
    /// 获得部件信息
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public PartUpgradeItem GetInfo(int Id)
    {
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            // Matches on PartID, so the first item for that weapon and part is returned whatever
            // its level.
            if (PartUpgradeItemList[i].PartID == Id)
            {
                return PartUpgradeItemList[i];
            }
        }
        return null;
    }


    /// <summary>
    /// 完成升级
    /// </summary>
    /// <param name="Id"></param>
    public void SetCompleteUpgrade(int Id)
    {
        for (int i = 0; i < PartUpgradeItemList.Count; i++)
        {
            // Matches the full part info id, unlike GetInfo, and completes every matching item.
            if (PartUpgradeItemList[i].weaponPartInfo.id == Id)
            {
                PartUpgradeItemList[i].CompeteledUpgrade();
            }
        }
    }

    /// <summary>
    /// Called each frame through the game root: Processing items tick, TimeEnd items wait for
    /// SetCompleteUpgrade, and CompletedUpgrade items are removed.
    /// </summary>
    private void Update()
    {
        if (PartUpgradeItemList.Count > 0)
        {
            for (int i = 0; i < PartUpgradeItemList.Count; i++)
            {
                if (PartUpgradeItemList[i].CureentState() == UpgradeState.Processing)
                {
                    PartUpgradeItemList[i].Update();
                }
                else if (PartUpgradeItemList[i].CureentState() == UpgradeState.CompletedUpgrade)
                {
                    PartUpgradeItemList.Remove(PartUpgradeItemList[i]);
                }
            }
        }
    }

	/// <summary>
	/// 充值回来之后重置时间
	/// </summary>
	public void ResetTime()
	{
		if (PartUpgradeItemList.Count > 0)
		{
			for (int i = 0; i < PartUpgradeItemList.Count; i++)
			{
				PartUpgradeItemList[i].ResetTime();
			}
		}
	}
}
