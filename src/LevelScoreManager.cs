/*
 * Tracks kill statistics for a PVE stage and turns them into the stage score. Each nested tracker
 * subscribes handlers to events on the TaskManager singleton, zeroes its counters on onGameStart
 * and updates them as kill, headshot, combo and other events arrive. The trackers are static
 * fields, so their values stay readable after a game ends until the next onGameStart. Init loads
 * the StageLevel row that the score properties read and must run before TotalScore or any of its
 * parts is read. TotalScore adds base, headshot, combo, time and completed-task scores and scales
 * the sum by the PVEGameManager buff factor.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;

public class LevelScoreManager
{
    /// <summary>
    /// Counts onHeadshoot events whose victim is an Enemy-group ActionController and whose killer's
    /// AIAgent is an AIPlayer; the count feeds HeadShootScore, HeadShootCount and GoldAwardData.
    /// </summary>
    class HeadShoot
    {
        public int currentCount;
        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onHeadshoot += OnHeadShoot;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onHeadshoot -= OnHeadShoot;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            currentCount = 0;
        }

        public void OnHeadShoot(TaskEventData eventData)
        {
            if (eventData.victim is ActionController)
            {
                ActionController victim = eventData.victim as ActionController;
                TaskEventComboData evData = eventData as TaskEventComboData;
                if (victim._aiAgent._groupId == GROUP_ID.Enemy && evData.killer.AIAgent is AIPlayer)
                    currentCount++;
            }
        }
    }
    /// <summary>
    /// Records headshot combo chains from onComboHeadShoot events by the player, using the same
    /// chain rules as ComboKill but driven by headshootcomboLevel.
    /// </summary>
    class ComboHeartShoot
    {
        public int maxHsCombo = 0;
        public int currentCombo = 0;
        public List<int> hscombos = new List<int>();
        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onComboHeadShoot += OnHeadShootCombo;
            FrameWork.Singleton<TaskManager>.Instance.onGameEnd += OnGameEnd;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onComboHeadShoot -= OnHeadShootCombo;
            FrameWork.Singleton<TaskManager>.Instance.onGameEnd -= OnGameEnd;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            hscombos.Clear();
            maxHsCombo = 0;
            currentCombo = 0;
        }

        public void OnHeadShootCombo(TaskEventData eventData)
        {
            if (eventData is TaskEventCombeHeadShoot)
            {
                TaskEventCombeHeadShoot evData = eventData as TaskEventCombeHeadShoot;
                if (evData.killer._aiAgent is AIPlayer)
                {
                    // Level 1 starts a new chain: a running chain is closed into hscombos and the
                    // count restarts at 1.
                    if (evData.headshootcomboLevel == 1)
                    {
                        if (currentCombo > 0)
                        {
                            hscombos.Add(currentCombo);
                            currentCombo = 1;
                        }
                    }
                    else if (evData.headshootcomboLevel > 1)
                    {
                        currentCombo = evData.headshootcomboLevel;
                    }
                    if (currentCombo > maxHsCombo)
                        maxHsCombo = currentCombo;
                }
            }
        }

        /// <summary>
        /// Flushes the chain still running at game end so the last one is also recorded.
        /// </summary>
        public void OnGameEnd(TaskEventData eventData)
        {
            if (currentCombo > 0)
                hscombos.Add(currentCombo);
        }
    }

    /// <summary>
    /// Rebuilds kill combo chains from onComboKill events by the player. Each event carries the
    /// chain level, so currentCombo follows that level instead of counting events itself. Finished
    /// chains go into combos, which ComboScore prices. The longest chain seen is kept in maxCombo,
    /// which CombosCountStringForSrv reports.
    /// </summary>
    class ComboKill
    {
        public int maxCombo = 0;
        public int currentCombo = 0;
        public List<int> combos = new List<int>();

        public void Register2Manager() {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onComboKill += OnComboKill;
            FrameWork.Singleton<TaskManager>.Instance.onGameEnd += OnGameEnd;
            FrameWork.Singleton<TaskManager>.Instance.onMissKill += MissClearCombo;
        }

        public void UnRegister() 
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onComboKill -= OnComboKill;
            FrameWork.Singleton<TaskManager>.Instance.onGameEnd -= OnGameEnd;
            FrameWork.Singleton<TaskManager>.Instance.onMissKill -= MissClearCombo;
        }

        public void OnGameStart(TaskEventData eventData){
            combos.Clear();
            maxCombo = 0;
            currentCombo = 0;
        }

        /// <summary>
        /// Drops the running chain without adding it to combos, so the next level-1 event does not
        /// close it and it earns no ComboScore; maxCombo keeps whatever it already reached.
        /// </summary>
        public void MissClearCombo(TaskEventData eventData)
        {
            currentCombo = 0;
        }
        public void OnGameEnd(TaskEventData eventData) 
        {
            if (currentCombo > 0)
                combos.Add(currentCombo);
        }

        public void OnComboKill(TaskEventData eventData) 
        {
            if(eventData is TaskEventComboData){
                TaskEventComboData evData = eventData as TaskEventComboData;
                if (evData.killer._aiAgent is AIPlayer)
                {
                    // Example: levels 2, 3, 1, 2 then game end. currentCombo becomes 2 and then 3.
                    // The level-1 event stores 3 and restarts at 1. The next event raises it to 2,
                    // and OnGameEnd stores 2. That leaves combos [3, 2] and maxCombo 3.
                    if (evData.comboLevel == 1)
                    {
                        if (currentCombo > 0)
                        {
                            combos.Add(currentCombo);
                            currentCombo = 1;
                        }
                    }
                    else if (evData.comboLevel > 1)
                    {
                        currentCombo = evData.comboLevel;
                    }

                    if (currentCombo > maxCombo)
                        maxCombo = currentCombo;
                }
            }            
        }
    }

    /// <summary>
    /// Counts onGemkill events with an Enemy-group victim; unlike the other kill trackers it does
    /// not check who the killer was.
    /// </summary>
    class Gemkill
    {
        public int currentCount;

        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onGemkill += OnGemkill;
        }

        public void UnRegister()
        {

            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onGemkill -= OnGemkill;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            currentCount = 0;
        }

        public void OnGemkill(TaskEventData eventData){
            if(eventData.victim is ActionController){
                ActionController victim = eventData.victim as ActionController;
                if (victim._aiAgent._groupId == GROUP_ID.Enemy)
                    currentCount++;
            }
        }
    }

    /// <summary>
    /// Counts Enemy kills made by the player from onKill and, after each one, passes the running
    /// total to userRoleInfo.SetHeadShoot.
    /// </summary>
    class KillCount 
    {
        public int currentKillCount;

        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onKill += OnEnemykill;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onKill -= OnEnemykill;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            currentKillCount = 0;
        }

        public void OnEnemykill(TaskEventData eventData)
        {
            if (eventData.victim is ActionController)
            {
                ActionController victim = eventData.victim as ActionController;
                TaskEventComboData evData = eventData as TaskEventComboData;
                if (victim._aiAgent._groupId == GROUP_ID.Enemy && evData.killer.AIAgent is AIPlayer)
                {
                    currentKillCount++;
                    FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.SetHeadShoot(currentKillCount);
                }
            }
        }
    }

    /// <summary>
    /// Counts only onTribleHeadShoot events whose deadnum is exactly 3.
    /// </summary>
    class TribleHeadShoot
    {
        public int currentCount;

        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onTribleHeadShoot += OnTribleHeadShoot;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onTribleHeadShoot -= OnTribleHeadShoot;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            currentCount = 0;
        }

        public void OnTribleHeadShoot(TaskEventData eventData)
        {
            if (eventData is TaskEventTribleHeadShootData)
            {
                TaskEventTribleHeadShootData evData = eventData as TaskEventTribleHeadShootData;
                if (evData.deadnum == 3)
                {
                    currentCount++;
                }
            }
        }
    }

    /// <summary>
    /// Counts only onDounbleHeadShoot events whose DeadNum is exactly 2.
    /// </summary>
    class DoubleHeadShoot
    {
        public int currentCount;
        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onDounbleHeadShoot += OnDoubleHeadShoot;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onDounbleHeadShoot -= OnDoubleHeadShoot;
        }
        
        public void OnGameStart(TaskEventData eventData)
        {
            currentCount = 0;
        }

        public void OnDoubleHeadShoot(TaskEventData eventData)
        {
            if (eventData is TaskEventDoubleHeadShootData)
            {
                TaskEventDoubleHeadShootData evData = eventData as TaskEventDoubleHeadShootData;
                if (evData.DeadNum == 2)
                {
                    currentCount++;
                }
            }
        }

    }
    /// <summary>
    /// Counts onChestShoot events where the player killed an Enemy-group victim.
    /// </summary>
    class ChestKill
    {
        public int currentCount;

        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onChestShoot += OnChestKill;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onChestShoot -= OnChestKill;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            currentCount = 0;
        }

        public void OnChestKill(TaskEventData eventData)
        {
            if (eventData.victim is ActionController)
            {
                ActionController victim = eventData.victim as ActionController;
                TaskEventComboData evData = eventData as TaskEventComboData;
                if (victim._aiAgent._groupId == GROUP_ID.Enemy && evData.killer.AIAgent is AIPlayer)
                    currentCount++;
            }
        }
    }

    /// <summary>
    /// Sorts bursts of player kills into double and multiple kills. Kills are counted from onKill.
    /// The count is evaluated and zeroed on each onMultipleKill event and again at game end. A
    /// burst of exactly 2 adds a double kill, and 3 or more add one multiple kill. Example: three
    /// kills then onMultipleKill raises _MultipleKill by 1. A single kill followed by game end
    /// changes neither field.
    /// </summary>
    class MultipleKill
    {
        public int _DoubleKill;
        public int _MultipleKill;
        /// <summary>
        /// Kills since the last onMultipleKill or onGameEnd, the window that
        /// CalculateMultipleKillCount judges.
        /// </summary>
        int killCount;

        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart; 
            FrameWork.Singleton<TaskManager>.Instance.onKill += MultipleKillCount;
            FrameWork.Singleton<TaskManager>.Instance.onMultipleKill += CalculateMultipleKillCount;
            FrameWork.Singleton<TaskManager>.Instance.onGameEnd += CalculateMultipleKillCount;
            
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onKill -= MultipleKillCount;
            FrameWork.Singleton<TaskManager>.Instance.onMultipleKill -= CalculateMultipleKillCount;
            FrameWork.Singleton<TaskManager>.Instance.onGameEnd -= CalculateMultipleKillCount;
        }

        public void OnGameStart(TaskEventData eventData) 
        {
            killCount = 0;
            _DoubleKill = 0;
            _MultipleKill = 0;
        }
        public void MultipleKillCount(TaskEventData eventData)
        {
            if (eventData.victim is ActionController)
            {
                ActionController victim = eventData.victim as ActionController;
                TaskEventComboData evData = eventData as TaskEventComboData;
                if (victim._aiAgent._groupId == GROUP_ID.Enemy && evData.killer.AIAgent is AIPlayer)
                    killCount++;
            }
        }

        public void CalculateMultipleKillCount(TaskEventData eventData) 
        {
            if (killCount == 2)
            {
                ++_DoubleKill;
            }
            else if (killCount > 2)
            {
                ++_MultipleKill;
            }
            killCount = 0;
        }
    }

    /// <summary>
    /// Counts onLimbaShoot events where the player killed an Enemy-group victim.
    /// </summary>
    class LimbaKill
    {
        public int currentCount;

        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onLimbaShoot += OnLimbaKill;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onLimbaShoot -= OnLimbaKill;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            currentCount = 0;
        }

        public void OnLimbaKill(TaskEventData eventData)
        {
            if (eventData.victim is ActionController)
            {
                ActionController victim = eventData.victim as ActionController;
                TaskEventComboData evData = eventData as TaskEventComboData;
                if (victim._aiAgent._groupId == GROUP_ID.Enemy && evData.killer.AIAgent is AIPlayer)
                    currentCount++;
            }
        }
    }
    /// <summary>
    /// Counts every onHoldBreath event with no filtering.
    /// </summary>
    class HoldBreathCount
    {
        public int currentCount;

        public void Register2Manager()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart += OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onHoldBreath += OnHoldBreath;
        }

        public void UnRegister()
        {
            FrameWork.Singleton<TaskManager>.Instance.onGameStart -= OnGameStart;
            FrameWork.Singleton<TaskManager>.Instance.onHoldBreath -= OnHoldBreath;
        }

        public void OnGameStart(TaskEventData eventData)
        {
            currentCount = 0;
        }

        public void OnHoldBreath(TaskEventData eventData) {
            currentCount++;
        }
    }

    /// <summary>
    /// One shared instance per tracker for the whole program; Init re-subscribes these same objects
    /// for each stage.
    /// </summary>
    private static ComboKill comboKill = new ComboKill();
    private static ComboHeartShoot comboheadshoot = new ComboHeartShoot();
    private static HeadShoot headShoot = new HeadShoot();
    private static DoubleHeadShoot doubleheadshoot = new DoubleHeadShoot();
    private static TribleHeadShoot tribleheadshoot = new TribleHeadShoot();
    private static LimbaKill limbakill = new LimbaKill();
    private static ChestKill chestkill = new ChestKill();
    private static MultipleKill multipleKill = new MultipleKill();
    private static HoldBreathCount holdBreathCount = new HoldBreathCount();
    private static Gemkill gemkill = new Gemkill();
    private static KillCount killcount = new KillCount();

    /// <summary>
    /// Loaded by Init; ComboScore, HeadShootScore, TimeScore and BaseScore all read it.
    /// </summary>
    private static Outset.StageLevel stageLevel;

    public LevelScoreManager()
    {

    }

    /// <summary>
    /// Unregistering before registering removes any handler added by an earlier Init, so calling
    /// Init for every stage keeps one subscription per handler instead of stacking duplicates that
    /// would count each event twice.
    /// </summary>
    public static void Init(int levelID)
    {
        stageLevel = Outset.DAO<Outset.StageLevel>.GetById(levelID);
        comboKill.UnRegister();
        comboheadshoot.UnRegister();
        headShoot.UnRegister();
        limbakill.UnRegister();
        doubleheadshoot.UnRegister();
        tribleheadshoot.UnRegister();
        chestkill.UnRegister();
        multipleKill.UnRegister();
        holdBreathCount.UnRegister();
        killcount.UnRegister();
        gemkill.UnRegister();

        killcount.Register2Manager();
        comboKill.Register2Manager();
        comboheadshoot.Register2Manager();
        headShoot.Register2Manager();
        doubleheadshoot.Register2Manager();
        tribleheadshoot.Register2Manager();
        limbakill.Register2Manager();
        holdBreathCount.Register2Manager();
        multipleKill.Register2Manager();
        chestkill.Register2Manager();
        gemkill.Register2Manager();
    }

    /// <summary>
    /// Unsubscribes comboKill, comboheadshoot, headShoot, limbakill and gemkill; the remaining
    /// trackers stay subscribed until the next Init re-registers them.
    /// </summary>
    public static void Disable()
    {
        comboKill.UnRegister();
        comboheadshoot.UnRegister();
        headShoot.UnRegister();
        limbakill.UnRegister();
        gemkill.UnRegister();
    }
    public static int LimbaKillCount { get { return limbakill.currentCount; } }
    public static int ChestkillCount { get { return chestkill.currentCount; } }
    public static int HeadShootCount { get { return headShoot.currentCount; } }

    /// <summary>
    /// Key 1 carries the headshot count and keys 2 to 10 are always 0; the string is logged and
    /// then returned unchanged.
    /// </summary>
    public static string GoldAwardData
    {
        get
        {
            Log.D(Log.Color.lightblue, "1=" + (headShoot.currentCount).ToString() + ",2=0,3=0,4=0,5=0,6=0,7=0,8=0,9=0,10=0");
            return "1=" + (headShoot.currentCount).ToString() + ",2=0,3=0,4=0,5=0,6=0,7=0,8=0,9=0,10=0";
        }

    }
    public static int killNum { get { return killcount.currentKillCount; } }
    /// <summary>
    /// Only the longest kill chain is sent, not the list of chains.
    /// </summary>
    public static string CombosCountStringForSrv
    {
        get
        {
            return comboKill.maxCombo.ToString();
        }
    }
    public static string GemKillStringForSrv
    {
        get
        {
            return gemkill.currentCount.ToString();
        }
    }
    /// <summary>
    /// Each finished chain earns score_base_mk plus its length times score_mk. Example: combos [3,
    /// 2] give 2 × score_base_mk + 5 × score_mk.
    /// </summary>
    private static int ComboScore
    {
        get
        {
            int score = 0;
            for (int i = 0; i < comboKill.combos.Count; ++i)
            {
                score += stageLevel.score_base_mk + comboKill.combos[i] * stageLevel.score_mk;
            }
            return score;
        }
    }

    private static int HeadShootScore
    {
        get
        {
            return stageLevel.score_hs * headShoot.currentCount;
        }
    }

    /// <summary>
    /// Scores faster finishes higher, in a straight line from score_time at time_min down to 0 at
    /// time_max. Example: with time_min 60, time_max 180 and score_time 300, a game time of 120
    /// gives 300 × 60 / 120 = 150. When time_min equals time_max the first branch returns, so the
    /// division never sees a zero span.
    /// </summary>
    private static int TimeScore
    {
        get
        {
            float currentTime = Mathf.Clamp(PVELevelManager.Instance.GameTime, stageLevel.time_min, stageLevel.time_max);
            if (currentTime == stageLevel.time_min)
                return stageLevel.score_time;
            else if (currentTime == stageLevel.time_max)
                return 0;
            else
                return (int)(stageLevel.score_time * (stageLevel.time_max - currentTime) / (stageLevel.time_max - stageLevel.time_min));

        }
    }

    /// <summary>
    /// Adds the Score of every completed task in TaskManager.CurrentStageTaskList; incomplete tasks
    /// add nothing.
    /// </summary>
    private static int TaskScore
    {
        get
        {
            List<Task> taskList = TaskManager.CurrentStageTaskList;
            int taskScore = 0;
            for (int i = 0; i < taskList.Count; ++i)
            {
                if (taskList[i].IsComplete)
                    taskScore += taskList[i].Score;
            }
            return taskScore;
        }
    }

    private static int BaseScore
    {
        get
        {
            return stageLevel.score_base;
        }
    }

    /// <summary>
    /// The product is truncated by the int cast. Example: a sum of 999 with factor 1.1 gives
    /// 1098.9, returned as 1098.
    /// </summary>
    public static int TotalScore
    {

        get
        {
            var totalScore = (int)((BaseScore + HeadShootScore + ComboScore + TimeScore + TaskScore) * Singleton<PVEGameManager>.Instance.scoreFactorOfBuff);
            return totalScore;
        }
    }

    public static int HoldBreath
    {
        get
        {
            return holdBreathCount.currentCount;
        }
    }
}
