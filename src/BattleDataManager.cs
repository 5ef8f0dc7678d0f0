/*
 * Keeps per-battle statistics for the player in a BattleData record: gun and ally damage, kills,
 * headshots, running kill and headshot-combo chains with their best values, skill uses and an
 * assess score. Every update writes into the record supplied through ClientData, so it must be
 * assigned before any On… or Reset… method runs. Combo methods come in pairs. The On… method
 * extends the running chain. The Reset… method first folds the running value into the stored
 * maximum and then starts a new chain. The "ResetOver" event, registered in the constructor,
 * clears only the per-fight headshot count.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using Outset;

public class BattleData
{
    public int TotalDamage = 0;//当前战局给全部enemy的总伤害
    public int UserSkillDamage = 0;//玩家使用技能造成的总伤害
    public int UserGunDamage = 0;//玩家使用武器造成的总伤害
    public int UserHeadshot = 0;//玩家当前爆头数
    public int UserOnHeadShot = 0;//玩家在一场战斗中爆头数
    public int UserTakeDamage = 0;//玩家承受的伤害
    public int UserTakeHeal = 0;//玩家治疗数
    public int UserHpReduce = 0;//玩家减血量
    public int UserHpAdd = 0;//玩家加血量
    public int UserBeAttackedCount = 0;//玩家被攻击的次数
    public int UserMaxHeadshotCombo = 0;//最多的爆头连击数
    public int UserMaxCombo = 0;//最多的连击数
    public int UserMaxHSCombo = 0;//最多HS连击数
    public int UserKillCount = 0;//玩家杀敌数
    public int UserUseSkillCount = 0;//使用技能次数

    public int hit_score=0;//得分明细
    public int kill_score=0;
    public int headshot_score = 0;
    public int execute_score = 0;
    public int break_score = 0;

    public float assess_score = 0f;
    /// <summary>
    /// Maps a Lansquenet id to its accumulated damage; only ids added through AddLansquenet collect
    /// damage, and ClearAll empties it.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> lansDamages = new System.Collections.Generic.Dictionary<int, int>();
    /// <summary>
    /// ClearAll sets this to -1, which marks that no friend is assigned.
    /// </summary>
    public int friendId = 0;
    public int friendDamage = 0;
}

public class BattleDataManager
{
    public int CurrentHeadshotCombo
    {
        get { return _currentHeadshotCombo; }
    }

    public int CurHeadshootCombo
    {
        get { return _curHeadshootCombo; }
    }

    public int CurrentCombo
    {
        get { return _currentCombo; }
    }

    public BattleData ClientData
    {
        get { return _data; }
        set { _data = value; }
    }

    public int MaxCombo
    {
        get { return _data.UserMaxCombo; }
    }

    public int HeadShot
    {
        get { return _data.UserHeadshot; }
    }

    public int OnHeadShot
    {
        get { return _data.UserOnHeadShot; }
    }

    public int KillCount
    {
        get { return _data.UserKillCount; }
    }

    /// <summary>
    /// Only player gun and skill damage; Lansquenet and friend damage are counted in TotalDamage
    /// alone.
    /// </summary>
    public int UserDamage
    {
        get { return _data.UserGunDamage + _data.UserSkillDamage; }
    }

    public int TotalDamage
    {
        get { return _data.TotalDamage; }
    }

    public float Assess_Score
    {
        get { return _data.assess_score; }

        set { _data.assess_score = value; }
    }

    private int _currentHeadshotCombo;
    /// <summary>
    /// A headshot chain separate from _currentHeadshotCombo, driven only by OnPlayerComboHeadShoot
    /// and ResertPlayerComboHeadShoot and feeding UserMaxHSCombo.
    /// </summary>
    private int _curHeadshootCombo;
    private int _currentCombo;
    private BattleData _data;
    public BattleDataManager()
    {
        EventDispatcher.RegEvent("ResetOver", ResetOver);
    }
    public void OnPlayerShot(int damage)
    {
        _data.UserGunDamage += damage;
        _data.TotalDamage += damage;
    }
    public void ClearAll() {
        _data.friendId = -1;
        _data.friendDamage = 0;
        _data.lansDamages.Clear();
    }

    public void AddLansquenet(int id){
        if (!_data.lansDamages.ContainsKey(id)){
            _data.lansDamages.Add(id, 0);
        }
    }
    public void AddFriend(int friendId) {
        _data.friendId = friendId;
    }
    /// <summary>
    /// isFriend wins over the id lookup, and damage from an id never added still goes into
    /// TotalDamage but into no per-unit entry.
    /// </summary>
    public void OnLansquenetShot(int lansquenetId, int damage, bool isFriend)
    {
        _data.TotalDamage += damage;
        if (isFriend) {
            _data.friendDamage += damage;
        }else if (_data.lansDamages.ContainsKey(lansquenetId)){
            _data.lansDamages[lansquenetId] += damage;
        }
    }

    void RefreshHeadShootCombo()
    {
        if (_data.UserMaxHSCombo < _curHeadshootCombo)
        {
            _data.UserMaxHSCombo = _curHeadshootCombo;
        }
    }
    void RefreshCombo()
    {
        if (_data.UserMaxCombo < _currentCombo)
        {
            _data.UserMaxCombo = _currentCombo;
        }
        if (_data.UserMaxHeadshotCombo < _currentHeadshotCombo)
        {
            _data.UserMaxHeadshotCombo = _currentHeadshotCombo;
        }
    }
    public void OnPlayerComboHeadShoot()
    {
        ++_curHeadshootCombo;

        RefreshHeadShootCombo();
    }
    /// <summary>
    /// The maximum is refreshed before the counter is overwritten so the ending chain's length is
    /// kept; the restart at 1 counts the current headshot as the first of the new chain.
    /// </summary>
    public void ResertPlayerComboHeadShoot()
    {
        RefreshHeadShootCombo();
        _curHeadshootCombo = 1;
    }

    /// <summary>
    /// Each call counts one kill and extends the kill chain. A non-headshot zeroes the headshot
    /// chain and both headshot counters. Example: headshot, headshot, body kill gives
    /// _currentHeadshotCombo 1, 2, 0 and leaves UserMaxHeadshotCombo at 2.
    /// </summary>
    public void OnPlayerCombo(bool isHeadshot)
    {
        ++_currentCombo;
        _data.UserKillCount++;
        if (isHeadshot)
        {
            _currentHeadshotCombo++;
            _data.UserHeadshot++;
            _data.UserOnHeadShot++;
        }
        else
        {
            _currentHeadshotCombo = 0;
            _data.UserHeadshot = 0;
            _data.UserOnHeadShot = 0;
        }
        RefreshCombo();
    }

    /// <summary>
    /// Called when a chain breaks: the old chain is recorded first, then this kill becomes the
    /// first link of a new chain of length 1.
    /// </summary>
    public void ResetCombo(bool isHeadshot)
    {
        RefreshCombo();
        _data.UserKillCount++;
        _currentCombo = 1;
        _currentHeadshotCombo = isHeadshot? 1:0;
        if (isHeadshot)
        {
            _data.UserHeadshot++;
            _data.UserOnHeadShot++;
        }
        else
        {
            _data.UserHeadshot = 0;
            _data.UserOnHeadShot = 0;
        }
    }
    object[] ResetOver(bool hasCallback, object[] options)
    {
        Reset();
        return null;
    }
    /// <summary>
    /// Only the per-fight headshot count is cleared; combos, kills and damage carry over.
    /// </summary>
    public void Reset()
    {
        _data.UserOnHeadShot = 0;
    }

    public void OnUseSkill()
    {
        _data.UserUseSkillCount++;
    }

    //清除gm页面中需要的临时数据
    public void ResetTempData()
    {
        _currentCombo = 0;
    }

    public void RefreshAssessScore(int Point)
    {
        _data.assess_score += Point;
    }
}
