/*
 * Tracks the player's PVE battle state as a singleton: equipped skills, a shared BattleDataManager
 * created by Init, per-killer managers for GVE kills, and a cache of level score rows. Kill
 * callbacks read hit-zone flags from the victim's AIBehaviorAgent. They update combo counters by
 * comparing Time.time with the local player's LastKillTime against comboInterval, then drive UI,
 * sound and task events through FireEvent. OnGetPoint adds per-bot table scores to the assess
 * score. Init must run before the shared manager is used, because ClearBattleData, OnKilled and
 * OnGetPoint all dereference it.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

/// <summary>
/// 游戏周期管理器
/// </summary>
public class PVEGameManager : Singleton<PVEGameManager>
{

    /// <summary>
    /// Holds the caller's list itself after InitSkills, so replacements made by UpdateSkill are
    /// visible to whoever passed it in.
    /// </summary>
    public List<EquipSkill> skills;
    public TaskLevel gameLevel;
    private BattleDataManager _dataManager;
    /// <summary>
    /// Amount handed to BtManager.OnbtValueChange for every headshot kill made by a player-owned
    /// agent.
    /// </summary>
    public int BtHeartShootValue = 1; //爆头积攒值

    /// <summary>
    /// Seconds allowed between two kills for the second to count as a combo; IsCombo compares
    /// strictly, so a gap of exactly 8.0 breaks the chain.
    /// </summary>
    public float comboInterval = 8.0f;

    /// <summary>
    /// Keyed by victim level; a level with no LeveLScore row is stored as null so the lookup is not
    /// repeated.
    /// </summary>
    public Dictionary<int, LeveLScore> cache = new Dictionary<int, LeveLScore>();
    public float scoreFactorOfBuff = 1;
    public float expFactorOfBuff = 1;
    /// <summary>
    /// One BattleDataManager per killing actor, created lazily by OnGVEKilled so each team member
    /// keeps a separate combo count.
    /// </summary>
    private Dictionary<ActionController, BattleDataManager> teamDataManager = new Dictionary<ActionController, BattleDataManager>();

    public void ClearGlobalBuff()
    {
    }

    public PVEGameManager()
    {
    }

    public BattleDataManager DataManager
    {
        // Null until Init has run.
        get { return _dataManager; }
    }

    public void InitSkills(List<EquipSkill> s)
    {
        skills = s;
    }

    /// <summary>
    /// Replaces every entry whose skillId matches; a skill that is not already in the list is not
    /// added, and a null list makes this a no-op.
    /// </summary>
    public void UpdateSkill(EquipSkill s)
    {
        if (skills == null)
        {
            return;
        }
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skillId == s.skillId)
            {
                skills[i] = s;
            }
        }
        return;
    }


    /// <summary>
    /// Creates the shared data manager only once, so repeated calls keep existing battle data; the
    /// returned process is already complete.
    /// </summary>
    public AsyncLoadProcess Init()
    {
        AsyncLoadProcess process = new AsyncLoadProcess();
        if (_dataManager == null)
        {
            _dataManager = new BattleDataManager();
            _dataManager.ClientData = new BattleData();
        }
        process.SetComplete();

        return process;
    }



    /// <summary>
    /// Builds a comma-separated "itemResId=RealUsedCount|UsedCount" string, e.g. two skills with
    /// item ids 501 and 0 and counts 3 and 4 give "501=3|4". Returns an empty string when the list
    /// is null or no skill qualifies.
    /// </summary>
    public string GetPropsParamString()
    {
        string str = string.Empty;
        List<string> tmp = new List<string>();
        if (skills != null)
        {
            for (int i = 0; i < skills.Count; i++)
            {
                SkillBase skill = DAO<SkillBase>.GetById(skills[i].skillId);
                int itemResId = 0;
                if (skill != null)
                {
                    itemResId = skill.iItemResId;
                }
                // Skills with no SkillBase row or an item id of 0 are left out of the string.
                if (itemResId == 0)
                {
                    continue;
                }

                tmp.Add(string.Format("{0}={1}|{2}", itemResId, skills[i].RealUsedCount, skills[i].UsedCount));
            }

            str = string.Join(",", tmp.ToArray());
        }
        return str;
    }

    public void ClearBattleData()
    {
        // Swaps in a fresh BattleData while keeping the same manager, which resets the client-side
        // stats; Init must have run first.
        _dataManager.ClientData = null;
        _dataManager.ClientData = new BattleData();
    }

    /// <summary>
    /// Expects the combo counters to be updated already, since comboLevel and headshootcomboLevel
    /// are read from the shared manager at this point.
    /// </summary>
    private void FireEvent(bool isHeadshot,bool isLimbashot,bool isChestshot, Pawn victim, AIAgent killer)
    {
        TaskEventComboData tpd = new TaskEventComboData();
        tpd.victim = victim;
        tpd.isHeadShot = isHeadshot;
        tpd.comboLevel = _dataManager.CurrentCombo;
        tpd.killer = killer.AcOwner;
        

        // The headshot, limb and chest branches are independent, so more than one can fire for a
        // kill if the victim's agent reports several flags; each needs a player-owned killer.
        if (isHeadshot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            TaskManager.Instance.OnHeadShoot(tpd);
            PVEUIManager.Instance.indicator.ShowHeadShootNum(1);
            BtManager.Instance.OnbtValueChange(BtHeartShootValue);
            EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily, KPITrigger.ACC_CATCH_HEAD, null));
            victim.SelfUIAgent.ShowShootUi(0);
        }
        if (isLimbashot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            Debug.Log("LimbaKill data===> TaskManager");
            TaskManager.Instance.OnLimbaShoot(tpd);
  
            victim.SelfUIAgent.ShowShootUi(1);
        }

        if(isChestshot && killer.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.KillEnemy();
            Debug.Log("chestKill data===>TaskManager");
            TaskManager.Instance.OnChestShoot(tpd);

            victim.SelfUIAgent.ShowShootUi(2);
        }

        // Only a kill by an AIPlayer leaves the victim recorded as the local player's _dietarget;
        // any other killer clears it.
        if (killer.AcOwner.AIAgent is AIPlayer)
        {
            ActorManager.Instance.LocalPlayer.AIAgent._dietarget = victim;
        }
        else
        {
            ActorManager.Instance.LocalPlayer.AIAgent._dietarget = null;
        }
            
            

        // These task notifications and daily refreshes run for every kill, whatever the hit zone
        // or killer type.
        TaskManager.Instance.OnKill(tpd);
        TaskManager.Instance.OnComboKill(tpd);
        TaskEventCombeHeadShoot comboEvent = new TaskEventCombeHeadShoot();
        comboEvent.victim = victim;
        comboEvent.killer = killer.AcOwner;
        comboEvent.headshootcomboLevel = _dataManager.CurHeadshootCombo;

        TaskManager.Instance.OnComboHeadShoot(comboEvent);

        EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily, KPITrigger.COMBO, _dataManager.MaxCombo));
        EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily, KPITrigger.HEAD_KILL, null));
    }

    /// <summary>
    /// The combo counter updated is the killer's own entry in teamDataManager, but the combo test
    /// still uses the local player's LastKillTime.
    /// </summary>
    public void OnGVEKilled(AIAgent killer, Pawn victim, DAMAGE_TYPE damageType, Vector3 hitPoint)
    {
        if (!teamDataManager.ContainsKey(killer.AcOwner))
        {
            BattleDataManager btd = new BattleDataManager();
            btd.ClientData = new BattleData();
            teamDataManager.Add(killer.AcOwner, btd);
        }
        BattleDataManager dataMan = teamDataManager[killer.AcOwner];
        bool isHeadshot = false;
        var actor = victim as ActionController;
        if (actor != null)
        {
            isHeadshot = (actor.AIAgent as AIBehaviorAgent).IsHeadshot;
        }

        if (IsCombo(ActorManager.Instance.LocalPlayer))
        {
            //本次是连击
            dataMan.OnPlayerCombo(isHeadshot);
        }
        else
        {
            //中断连击
            dataMan.ResetCombo(isHeadshot);
        }
        //设定数据
        LeveLScore ls;
        // The level score row is cached per victim level; a level with no row is cached as null
        // and scores nothing.
        if (!cache.TryGetValue(victim.ConfigData.level, out ls))
        {
            ls = DAO<LeveLScore>.GetById(victim.ConfigData.level);
            cache.Add(victim.ConfigData.level, ls);
        }
        int getScore;
        // Caps the combo at 11 so the multi-kill bonus stops growing beyond ten extra steps.
        int realCombo = Math.Min(11, dataMan.CurrentCombo);
        if (ls == null)
        {
            getScore = 0;
        }
        else if (isHeadshot)
        {
            getScore = ls.fKilledScore + ls.fShootHeadScore;
        }
        else
        {
            // With fKilledScore 100, fMultiKilledScore 20 and a combo of 5, this gives 100 + 4 *
            // 20 = 180; a rewardScoreFactor of 1.5 then makes it 270 after truncation to int.
            getScore = ls.fKilledScore + (realCombo - 1) * ls.fMultiKilledScore;
        }
        getScore = (int)(getScore * victim.ConfigData.rewardScoreFactor);

        // LastKillTime is refreshed here only for the local player's own kills.
        if (killer.IsLocalPlayer)
        {
            ActorManager.Instance.LocalPlayer.LastKillTime = Time.time;
            if (killer._sndEffect == null)
            {
            }
            else
            {
                if (isHeadshot)
                {
                    killer._sndEffect.PlayHeadShot();
                }
                else
                {
                    killer._sndEffect.PlayCombo(_dataManager.CurrentCombo);
                }
            }
        }
    }

    /// <summary>
    /// Only players, bots and melee agents count; kills by any other agent change no state.
    /// </summary>
    public void OnKilled(AIAgent killer, Pawn victim, BodyType bodyType, Vector3 hitPoint)
    {
        if (killer is AIPlayerBase || killer is BotAgent || killer is MeleeAgent)
        {
            bool isHeadshot = false;
            bool isLimbash = false;  //肢端是否击中
            bool isChestshot = false; //胸部是否击中


            var actor = victim as ActionController;
            if (actor != null)
            {
              
                isHeadshot = (actor._aiAgent as AIBehaviorAgent).IsHeadshot;
                isLimbash = (actor._aiAgent as AIBehaviorAgent).IsLimbashot;
                isChestshot = (actor._aiAgent as AIBehaviorAgent).IsChestshot;
            }

            // Runs before LastKillTime is set below, so IsCombo measures the gap from the previous
            // kill rather than this one.
            if (IsCombo(ActorManager.Instance.LocalPlayer))
            {
                //本次是连击
                _dataManager.OnPlayerCombo(isHeadshot);
            }
            else
            {
                //中断连击
                _dataManager.ResetCombo(isHeadshot);
            }

            // The headshot combo changes only on headshots; a body kill leaves its counter alone,
            // but it clears lastisheadshoot, so the next headshot restarts the chain.
            if (isHeadshot)
            {
                // Must be read before lastisheadshoot is overwritten after FireEvent, or it would
                // always see this kill.
                if (isComboHeadShoot(ActorManager.Instance.LocalPlayer)) //上一次击杀是否是爆头
                {
                    //本次爆头是连击
                    _dataManager.OnPlayerComboHeadShoot();
                }
                else
                { //中断爆头连击
                    _dataManager.ResertPlayerComboHeadShoot();
                }
            }
            

            FireEvent(isHeadshot, isLimbash, isChestshot, victim, killer);

            /////记忆死亡连击
            if (isHeadshot)
            {
                ActorManager.Instance.LocalPlayer.lastisheadshoot = true;
            }
            else
            {
                ActorManager.Instance.LocalPlayer.lastisheadshoot = false;
            }

           
            // Any qualifying killer, including bots, refreshes the local player's combo timer.
            ActorManager.Instance.LocalPlayer.LastKillTime = Time.time;
            //设定数据
            LeveLScore ls;
            // The level score row is cached per victim level; a level with no row is cached as
            // null and not fetched again.
            if (!cache.TryGetValue(victim.ConfigData.level, out ls))
            {
                ls = DAO<LeveLScore>.GetById(victim.ConfigData.level);
                cache.Add(victim.ConfigData.level, ls);
            }
            int realCombo = Math.Min(11, _dataManager.CurrentCombo);
            // Kills by non-AIPlayer agents, such as teammates or bots, are reported to the
            // indicator with the killer's instance id and the victim's tag.
            if (killer is AIPlayer == false)
            {
                PVEUIManager.Instance.indicator.OnTeamKill(killer.GetInstanceID(), victim.gameObject.tag);
            }

            // Leaving here when the killer has no sound component also skips the target-kill
            // indicator below.
            if (killer._sndEffect == null)
            {
                return;
            }
            
       
            // Victims tagged as targets get the target indicator instead of a headshot or combo
            // sound.
            if (victim.gameObject.CompareTag(Tags.unit_target))
            {
                PVEUIManager.Instance.indicator.OnKillTarget(victim);
            }
            else
            {
                if (isHeadshot)
                {
                    killer._sndEffect.PlayHeadShot();
                }
                else
                {
                    killer._sndEffect.PlayCombo(_dataManager.CurrentCombo);
                }
            }
        }

    }

    /// <summary>
    /// Fires the same events as OnKilled but leaves combo counters, LastKillTime and
    /// lastisheadshoot unchanged, so the combo levels reported are those of the previous kill.
    /// </summary>
    public void OnKilledCivilianAgent(AIAgent killer, Pawn victim, BodyType bodyType, Vector3 hitPoint)
    {
        if (killer is AIPlayerBase || killer is BotAgent || killer is MeleeAgent)
        {
            bool isHeadshot = false;
            bool isLimbash = false;  //肢端是否击中
            bool isChestshot = false; //胸部是否击中

            var actor = victim as ActionController;
            if (actor != null)
            {

                isHeadshot = (actor._aiAgent as AIBehaviorAgent).IsHeadshot;
                isLimbash = (actor._aiAgent as AIBehaviorAgent).IsLimbashot;
                isChestshot = (actor._aiAgent as AIBehaviorAgent).IsChestshot;
            }
            FireEvent(isHeadshot, isLimbash, isChestshot, victim, killer);
        }
    }

    public void OnGetPoint(AIAgent killer, Pawn victim, BattlePointType BPT, Vector3 hitPoint)
    {
        bool isHeadshot = false;
        var actor = victim as ActionController;
        if (actor != null)
        {
            isHeadshot = (actor._aiAgent as AIBehaviorAgent).IsHeadshot;
        }


        // Scores come from the bot table row for the victim's dbid; without a row nothing is
        // added.
        BotBase target = DAO<BotBase>.GetById(victim.ConfigData.dbid);
        int com = 0;


        int getScore = 0;
        int realCombo = Math.Min(11, _dataManager.CurrentCombo);
        if (target != null)
        {
            switch (BPT)
            {
                case BattlePointType.Hit:
                    getScore = target.hit_score;
                    // Only the Hit case shows a hit marker, and only when the attacker is owned by
                    // a player agent; the null checks cover attacks with no owning actor.
                    if (killer != null && killer.AcOwner != null && killer.AcOwner.AIAgent is AIPlayerBase)
                    {
                        PVEUIManager.Instance.indicator.HitEnemy();
                    }
                    _dataManager.RefreshAssessScore(getScore);
                    break;
                case BattlePointType.HeadShot:
                    getScore = target.headshot_score;
                    _dataManager.RefreshAssessScore(getScore);
                    break;
                case BattlePointType.Break:
                    getScore = target.break_score;
                    _dataManager.RefreshAssessScore(getScore);
                    break;
                case BattlePointType.Execute:
                    getScore = target.execute_score;
                    _dataManager.RefreshAssessScore(getScore);
                    break;
                case BattlePointType.Kill:
                    getScore = target.kill_score;
                    _dataManager.RefreshAssessScore(getScore);
                    break;
                // Unlisted point types add nothing to the assess score.
                default:
                    getScore = 0;
                    break;
            }
        }
    }

    /// <summary>
    /// 是否连击
    /// </summary>
    /// <param name="killer"></param>
    /// <returns></returns>
    public bool IsCombo(ActionController killer)
    {
        // With comboInterval 8 and LastKillTime 10.0, a kill at 17.5 gives 7.5 and counts as a
        // combo; one at 18.0 gives 8.0 and does not.
        return Time.time - killer.LastKillTime < comboInterval;
    }

    /// <summary>
    /// 上一次击杀是否是爆头
    /// </summary>
    /// <param name="killer"></param>
    /// <returns></returns>
    public bool isComboHeadShoot(ActionController killer)
    {
        // Reflects the previous kill only, because OnKilled sets this flag after its combo checks.
        return killer.lastisheadshoot;
    }

    public static int friendId = -1;
}
