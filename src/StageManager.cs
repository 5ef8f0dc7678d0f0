/*
 * Keeps the player's stage progress in memory and answers questions about locks, wins, rewards and
 * random stage picks across several game modes. Init registers handlers for three player database
 * tables and creates the two dictionaries. The InitStageResultData, InitGveStageResultData and
 * InitMultipleStageResultData loaders then fill stageResultDict, BlackList and multipleStageDict,
 * and later table Insert and Delete events keep them current. Static data is read through
 * DAO<StageLevel> and DAO<Chapter>, and stage levels are grouped by id / 100000, with the chapter
 * in the hundreds and the stage number in the last two digits. Random picks for the reward,
 * multiple-kill and final stages are remembered in PlayerPrefs, and the download methods act on
 * CurrentChapter, which ChangeCurrentChapter sets from ChapterItemDic.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using System.Linq;
using FrameWork.HotUpdate;
using Random = UnityEngine.Random;

/// <summary>
/// Init must run before any method that touches stageResultDict or multipleStageDict, because both
/// stay null until it creates them and the change handlers use them without null checks.
/// </summary>
public class StageManager : Singleton<StageManager>
{
    /// <summary>
    /// 是否解锁新关卡，主要用于判断是否更新主界面红点
    /// </summary>
    private bool _isUnLockedNewStage;
    
    /// <summary>
    /// 最新解锁通关的StageLevelId，跟_isUnLockedNewStage一起使用
    /// </summary>
    private int _newestStageWinned;

    /// <summary>
    /// A stage counts as won here when its record has a positive Count. InitGveStageResultData
    /// replaces the whole list, and OnGveStageLevelChange recreates it if it is null.
    /// </summary>
    public List<T_PlayerGveStage> BlackList = new List<T_PlayerGveStage>();

    /// <summary>
    /// 章节剧情播放状态--已经播放过
    /// </summary>
    private bool _isStageStoryPlayed;

    /// <summary>
    /// 是否解锁新章节
    /// </summary>
    private bool _isNewChapterUnLocked;

    /// <summary>
    /// Keyed by stage level id. It holds a result for every stage that has a player_stage_level
    /// row, whether won or not, which is why IsStageLevelLocked and IsStageLevelPlayed only test
    /// for the key.
    /// </summary>
    public Dictionary<int, StageResult> stageResultDict { get; private set; }
    /// <summary>
    /// Keyed by stage_level_id of the player_multiple_stage rows; filled by
    /// InitMultipleStageResultData and by OnMultipleStageChange.
    /// </summary>
    public Dictionary<int, MultipleStage> multipleStageDict { get; private set; }

    /// <summary>
    /// Rewritten by CheckNewChapterUnLocked with the last chapter in the unbroken run of unlocked
    /// chapters starting at 1. The multiple-kill and final fallback ids are also built from it.
    /// </summary>
    private int _newestChapterIdUnLocked = 1;

    private int wincount = 0;

    /// <summary>
    /// Null until assigned; ChangeCurrentChapter sets it from ChapterItemDic, and the download
    /// registration methods act on it.
    /// </summary>
    public ChapterItem CurrentChapter { get; set; }
    /// <summary>
    /// Cached random picks, also stored in PlayerPrefs under RewardModelLevel, MultipStagelevel
    /// plus the chapter id, and FinalStagelevel plus the chapter id.
    /// </summary>
    public StageLevel CurrentRewardStagelevel { get; set; }
    public StageLevel CurrentMultipStagelevel { get; set; }
    public StageLevel CurrentFinalStagelevel { get; set; }

    /// <summary>
    /// Filled by InitChapterDown with one entry per Chapter row, keyed by chapter id.
    /// </summary>
    public Dictionary<int, ChapterItem> ChapterItemDic = new Dictionary<int, ChapterItem>();

    /// <summary>
    /// Copied from _newestChapterIdUnLocked once the stage results have loaded.
    /// </summary>
    private int _value = 1;

    /// <summary>
    /// Chapters above this count as locked in IsChapterUnLocked and are skipped by
    /// GetAllNoLockStage. GetLastUnLockedStageLevelOfChapter also clamps its chapter to this value.
    /// </summary>
    public int MaxChapterNum = 4;

    private void Awake()
    {

    }

    /// <summary>
    /// Handler for player_gve_stage changes. options carries the table name, the DataStoreEventType
    /// and the row's column dictionary, at indices 0, 1 and 2. An Insert updates only the Count of
    /// an existing record with the same stage_id, or else adds a new record. A Delete removes every
    /// record with that id, and any other event type is ignored.
    /// </summary>
    private object[] OnGveStageLevelChange(bool hasCallback, object[] options)
    {
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> dict = (Dictionary<string, object>)options[2];
        int id = (int)dict["stage_id"];
        if (type == DataStoreEventType.Insert)
        {
            if (BlackList != null)
            {
                T_PlayerGveStage tstage = BlackList.Find(p => p.Stage_id == id);
                if (tstage != null)
                {
                    // A throwaway record parses the row so that only Count is copied; the existing
                    // object in BlackList stays the same instance.
                    T_PlayerGveStage _gveStage = new T_PlayerGveStage();
                    _gveStage.InitWithAttributes(dict);
                    tstage.Count = _gveStage.Count;
                }
                else
                {
                    tstage = new T_PlayerGveStage();
                    tstage.InitWithAttributes(dict);
                    BlackList.Add(tstage);
                }
            }
            else
            {
                BlackList = new List<T_PlayerGveStage>();
                T_PlayerGveStage tstage = new T_PlayerGveStage();
                tstage.InitWithAttributes(dict);
                BlackList.Add(tstage);
            }
        }
        else if (type == DataStoreEventType.Delete)
        {
            if (BlackList != null)
            {
                BlackList.RemoveAll(p => p.Stage_id == id);
            }
        }
        return null;
    }

    /// <summary>
    /// An Insert works as an upsert: any old result for the id is removed first, so Dictionary.Add
    /// cannot throw on a repeated key.
    /// </summary>
    private object[] OnStageLevelChange(bool hasCallback, object[] options)
    {
        var tableName = (string)options[0];
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> dict = (Dictionary<string, object>)options[2];

        int id = (int)dict["stage_level_id"];
        // The won count is taken before and after the change. If it rose, for example from 12 to
        // 13, this row's id becomes the newest win and chapter unlock state is recomputed. A
        // Delete, or a re-insert that adds no win, sets the flag to false.
        int lastCount = GetWinnedStageCount();
        if (type == DataStoreEventType.Insert)
        {
            stageResultDict.Remove(id);

            StageResultSrvData srvData = new StageResultSrvData();
            srvData.InitWithDB(dict);
            StageResult stageResult = new StageResult();
            stageResult.Init(srvData);
            stageResultDict.Add(stageResult.srvData.id, stageResult);
        }
        else if (type == DataStoreEventType.Delete)
        {
            stageResultDict.Remove(id);
        }

		_isUnLockedNewStage = GetWinnedStageCount() > lastCount;
        if (_isUnLockedNewStage)
        {
            _newestStageWinned = id;
            CheckNewChapterUnLocked();
        }

        return null;
    }
    
    /// <summary>
    /// Uses the same upsert and delete pattern as OnStageLevelChange for player_multiple_stage
    /// rows, but does no win counting or unlock check.
    /// </summary>
    private object[] OnMultipleStageChange(bool hasCallback, object[] options)
    {
        var tableName = (string)options[0];
        DataStoreEventType type = (DataStoreEventType)options[1];
        Dictionary<string, object> dict = (Dictionary<string, object>)options[2];

        int id = (int)dict["stage_level_id"];
      
        if (type == DataStoreEventType.Insert)
        {
            multipleStageDict.Remove(id);

            T_PlayerMultipleStage srvData = new T_PlayerMultipleStage();
            srvData.InitWithAttributes(dict);
            MultipleStage stageResult = new MultipleStage();
            stageResult.Init(srvData);
            multipleStageDict.Add(stageResult.stage_level_id, stageResult);
        }
        else if (type == DataStoreEventType.Delete)
        {
            multipleStageDict.Remove(id);
        }
        return null;
    }
    
    /// <summary>
    /// Registers the three table handlers, creates both dictionaries and returns true
    /// unconditionally. CurrentRewardStagelevel first holds a blank StageLevel, then
    /// InitRewardStage replaces it with whatever DAO&lt;StageLevel&gt;.GetById returns for the
    /// saved reward id; PlayerPrefs gives 0 when nothing is saved.
    /// </summary>
    public bool Init()
    {
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_stage_level), new EventDispatcher.OnEvent(OnStageLevelChange));
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_gve_stage), new EventDispatcher.OnEvent(OnGveStageLevelChange));
        EventDispatcher.RegEvent(PlayerDBTableNames.GetTableName(PlayerDBTableNameIndex.player_multiple_stage), new EventDispatcher.OnEvent(OnMultipleStageChange));
        stageResultDict = new Dictionary<int, StageResult>();
        multipleStageDict = new Dictionary<int, MultipleStage>();
        CurrentRewardStagelevel = new StageLevel();
        CurrentMultipStagelevel = new StageLevel();
        InitRewardStage();

        return true;
    }

    /// <summary>
    /// Empties only the normal stage results; BlackList, multipleStageDict and the cached current
    /// stages are kept.
    /// </summary>
    public void Clear()
    {
        stageResultDict.Clear();
    }

    /// <summary>
    /// 从数据库中读取关卡结果数据
    /// </summary>
    public void InitStageResultData()
    {
        // Clearing first turns a reload into a replacement, since Add would throw on an id already
        // present.
        stageResultDict.Clear();

        var contents = DataStore.Instance.Query("select * from player_stage_level");
        for (int i = 0; i < contents.Count; i++)
        {
            StageResultSrvData srvData = new StageResultSrvData();
            srvData.InitWithDB(contents[i]);
            StageResult stageResult = new StageResult();
            stageResult.Init(srvData);
            stageResultDict.Add(stageResult.srvData.id, stageResult);
        }

        // Must run after the results load, because the new-chapter flag reads stageResultDict.
        // Chapter unlocking reads BlackList, so chapters past 1 only show as unlocked if
        // InitGveStageResultData has already filled it.
        CheckNewChapterUnLocked();

        _value = _newestChapterIdUnLocked;
    }

    /// <summary>
    /// 初始化黑名单
    /// </summary>
    public void InitGveStageResultData()
    {
        // The list is replaced by the DAO query result rather than refilled; several readers check
        // BlackList for null before using it.
        BlackList.Clear();
        BlackList = DAO<T_PlayerGveStage>.GetInfosWithCondition("player_gve_stage", "player_id", 39);
    }

    /// <summary>
    /// 初始防守数据
    /// </summary>
    public void InitMultipleStageResultData()
    {
        multipleStageDict.Clear();

		var playerDatas = DAO<T_PlayerMultipleStage>.GetInfosWithCondition("player_multiple_stage", "player_id", 39);

		// A null query result leaves the dictionary empty instead of failing.
		if (playerDatas == null)
        {
            return;
        }
        for (int i = 0; i < playerDatas.Count; i++)
        {
            MultipleStage stageResult = new MultipleStage();
            stageResult.Init(playerDatas[i]);
            multipleStageDict.Add(stageResult.stage_level_id, stageResult);
        }
    }

    /// <summary>
    /// 通关历史
    /// </summary>
    public List<int> GetHistoryResultByStageLevelId(int stageLevelId)
    {
        // Returns null for a stage with no stored result, such as one never played.
        StageResult stageResult;
        //结果map中查找
        Singleton<StageManager>.Instance.stageResultDict.TryGetValue(stageLevelId, out stageResult);
        if (stageResult != null)
        {
            return stageResult.GetHistoryResult();
        }

        return null;
    }       

    public StageSelect GetLastStageSelected()
    {
        // Reads from LocalDataManager, the same manager SaveLastStageSelected writes through.
        var ss = FrameWork.Singleton<LocalDataManager>.Instance.GetLastSavedStageSelected();

        return ss;
    }

    public StageSelect GetLastStageSelectedWithEnterMode()
    {
        // Returns exactly what GetLastStageSelected returns.
        var ss = GetLastStageSelected();
        return ss;
    }

    /// <summary>
    /// 用StageSelect关卡选择，求出对应的StageLevelId
    /// </summary>
    public int GetStageLevelIdWithStageSelect(StageSelect ss)
    {
        //该章节最大关卡数
        int maxStageNum =
          Singleton<StageManager>.Instance.GetMaxStageNumOfChapter(ss.cIndex);
        // The level index wraps within the chapter's normal stage count, and an exact multiple
        // maps to the last stage. Example: a chapter 2 with 10 normal stages and lIndex 13 gives
        // stageNo 3 and id 100203, while lIndex 20 gives stageNo 10 and id 100210. Returns 0 when
        // the chapter has no normal stages. SaveLastStageSelected clamps lIndex to at least 1
        // before calling, which avoids a negative remainder.
        if (maxStageNum != 0)
        {
            int stageNo = ss.lIndex % maxStageNum;
            if (stageNo == 0)
            {
                stageNo = maxStageNum;
            }
          
            return 100000 + ss.cIndex * 100 + stageNo;
        }

        return 0;
    }

    /// <summary>
    /// 根据关卡信息求关卡所属的章节
    /// </summary>
    public int GetChapterIndexWithStageLeveId(int stageLevelId)
    {
        // Reverses the id layout: 100203 % 100000 = 203, and 203 / 100 = 2. The first digit does
        // not matter, so 500305 gives 3.
        return (stageLevelId % 100000) / 100;
    }

    /// <summary>
    /// 通过章节求章节中的首关关卡ID
    /// </summary>
    public int GetFirstStageLevelIdOfChapter(int chapterId)
    {
        // Stage number 1 in the 1xxxxx layout: chapter 3 gives 100301.
        return 100000 + chapterId * 100 + 1;
    }

    /// <summary>
    /// Looks up the Stage whose id equals the StageLevel's own id, and only after the StageLevel is
    /// found; otherwise returns null.
    /// </summary>
    public Stage GetStageWithStageLevelId(int stageLevelId)
    {
        Stage stage = null;
        var stageLevel = DAO<StageLevel>.GetById(stageLevelId);
        if (stageLevel != null)
        {
            stage = DAO<Stage>.GetById(stageLevel.id);
        }
        return stage;
    }

    /// <summary>
    /// 通过相应的章节和关卡信息，得到关卡的静态信息
    /// </summary>
    public StageLevel GetStageLevelWithStageSelect(StageSelect ss)
    {
        // The id passed in is 0 for a chapter with no normal stages.
        var stageLevel = DAO<StageLevel>.GetById(
            Singleton<StageManager>.Instance.GetStageLevelIdWithStageSelect(ss));
        return stageLevel;
    }

    /// <summary>
    /// Builds the pool for SetRandomReward. For each chapter up to MaxChapterNum, it adds the stage
    /// levels of that chapter with id / 100000 == 3 when the chapter's assets are downloaded, and
    /// adds chapter 1's regardless. No per-stage lock check is made.
    /// </summary>
    public List<StageLevel> GetAllNoLockStage()
    {
        List<StageLevel> stageLevels = new List<StageLevel>();
        stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel");

        List<Chapter> chapters = DAO<Chapter>.GetAllInfos("Chapter");

        var stages = new List<StageLevel>();

        for (int i = 0; i < chapters.Count; i++)
        {
            var chapterName = "chapter" + chapters[i].id;

            if (chapters[i].id <= MaxChapterNum)
            {
                if (HUtils.IsDownloaded(chapterName))
                {
                    var tar2 = stageLevels.FindAll(p => p.id / 100000 == 3).FindAll(p => p.chapter_id == chapters[i].id);
                    for (int t = 0; t < tar2.Count; t++)
                    {
                        stages.Add(tar2[t]);
                    }
                }

                if (chapters[i].id == 1)
                {
                    var tar2 = stageLevels.FindAll(p => p.id / 100000 == 3).FindAll(p => p.chapter_id == chapters[i].id);
                    for (int t = 0; t < tar2.Count; t++)
                    {
                        stages.Add(tar2[t]);
                    }
                }
            }
        }
        return stages;
    }

    /// <summary>
    /// 获得章节任务最高星数
    /// </summary>
    public int GetMaxStarOfChapter(int chapter)
    {
        // Three stars for each stage of the chapter with level_id 1, so 8 such stages give 24.
        List<StageLevel> stage = DAO<StageLevel>.GetAllInfos("StageLevel").FindAll(p => p.chapter_id == chapter).FindAll(p => p.level_id == 1);
        return stage.Count * 3;
    }
        
    public int GetMaxRewardStageNumOfChapter()
    {
        // Ignores chapters: counts all StageLevel rows with level=1 and is_elite=1, and the loop
        // body runs once.
        int stageNum = 0;
        List<StageLevel> stageLevels = new List<StageLevel>();
        for (int i = 1; i <= 1; i++)
        {
            stageLevels = DAO<StageLevel>.GetInfosWithSql(
                string.Format("select * from StageLevel where level=1 and is_elite=1"));
            stageNum = stageNum + stageLevels.Count;
        }
        return stageNum;
    }
      
    public Sprite GetStageMapWithIconName(string iconName)
    {
        //调用老资源
        Sprite sprite = Resources.Load("Textures/NewUITextures/StageIcon/" + iconName, typeof(Sprite)) as Sprite;
        // Falls back to a fixed common stage texture when the named icon is not found under
        // Resources.
        if (sprite == null)
        {
            sprite = Resources.Load("Textures/Common/Stage0003", typeof(Sprite)) as Sprite;
        }

        return sprite;
    }

    public Sprite GetStageMapWithIconNameAtOutSet(string iconName)
    {
       
        //调用老资源
        Sprite sprite = Resources.Load("Textures/NewUITextures/StageIcon/" + iconName, typeof(Sprite)) as Sprite;
        // The fallback path is the icon folder itself, so the result can still be null when
        // nothing loads from there.
        if (sprite == null)
        {
            sprite = Resources.Load("Textures/NewUITextures/StageIcon", typeof(Sprite)) as Sprite;
        }
        return sprite;
    }

    /// <summary>
    /// 求出在普通模式下，当前通关的最大关卡ID
    /// </summary>
    public int GetMaxStageLevelIdWinnedInNormalMode()
    {
        // Keeps the largest won id whose static row has level 1 and is_elite 0. The size test runs
        // first, so GetById is only called for ids bigger than the best so far.
        int stageLevelId = 0;

        foreach (var item in stageResultDict)
        {
            if (item.Value.IsStageWin() && item.Key > stageLevelId)
            {
                StageLevel stageLevel = DAO<StageLevel>.GetById(item.Key);
                if (stageLevel.level == 1 && stageLevel.is_elite == 0)
                {
                    stageLevelId = item.Key;
                }
            }
        }

        return stageLevelId;
    }

    /// <summary>
    /// 判断关卡是否被锁
    /// 如果关卡的需求ID不为0，则需要通关它，还要再判断玩家等级对于此关卡是否满足需求等级
    /// </summary>
    public bool IsStageLevelLocked(int stageLevelId)
    {
        // Any stored result, won or not, means unlocked. Otherwise the stage is locked when its
        // required stage is not won, or when the player's level is below req_lv. Unknown ids and
        // stages with req_stage_level_id 0 count as unlocked.
        if (stageResultDict.ContainsKey(stageLevelId))
        {
            return false;
        }
        else
        {
            StageLevel stageLevel = DAO<StageLevel>.GetById(stageLevelId);
            if (stageLevel == null || stageLevel.req_stage_level_id == 0)
            {
                return false;
            }

            // IsStageLevelWin also counts black-list wins, so a requirement can be met outside
            // stageResultDict.
            bool stageLevelWin =
                Singleton<StageManager>.Instance.IsStageLevelWin(stageLevel.req_stage_level_id);
            if (!stageLevelWin)
            {
                return true;
            }

            //玩家级别需求判断
            bool levelValid = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv >=
                              stageLevel.req_lv;
            if (!levelValid)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies the same lock rules. lv receives req_lv only when the required stage is won but the
    /// player's level is too low; it stays 0 in every other outcome, and star is always 0.
    /// </summary>
    public bool IsStageLevelLocked(int stageLevelId, out int lv, out int star)
    {
        lv = 0;
        star = 0;
        if (stageResultDict.ContainsKey(stageLevelId))
        {
            return false;
        }
        else
        {
            StageLevel stageLevel = DAO<StageLevel>.GetById(stageLevelId);
            if (stageLevel.req_stage_level_id == 0)
            {
                return false;
            }

            bool stageLevelWin =
                Singleton<StageManager>.Instance.IsStageLevelWin(stageLevel.req_stage_level_id);
            if (!stageLevelWin)
            {
                return true;
            }

            //玩家级别需求判断
            bool levelValid = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.lv >=
                              stageLevel.req_lv;
            if (!levelValid)
            {
                lv = stageLevel.req_lv;
            }

            return !levelValid;
        }
    }

    public bool IsStageLevelWin(int stageLevelId)
    {
        // A stage counts as won in three cases: its normal result reports a win, a black-list
        // record with that id has a positive Count, or the id is 0. The last case lets a
        // requirement of 0 mean no requirement.
        if(stageResultDict.ContainsKey(stageLevelId) && stageResultDict[stageLevelId].IsStageWin())
        {
            return true;
        }

        if (IsBlackStageWin(stageLevelId))
        {
            return true;
        }

        if (stageLevelId == 0)
        {
            return true;
        }

        return false;
    }

    public bool IsStageLevelPlayed(int stageLevelId)
    {
        // Played only means a result row exists, whether the stage was won or not.
        if (stageResultDict.ContainsKey(stageLevelId))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    public bool IsChapterUnLocked(int chapter)
    {
        //章节1肯定不会锁
        if (chapter == 1)
        {
            // Chapter 1 is always open, and chapters past MaxChapterNum are always closed.
            return true;
        }
        else
        {
            if (chapter > MaxChapterNum)
            {
                return false;
            }

            // Any other chapter opens when the requirement of its first normal stage (100301 for
            // chapter 3) has a black-list win. stageResultDict is not consulted, so with an empty
            // BlackList every chapter except 1 reads as locked.
            int stageLevelId = GetFirstStageLevelIdOfChapter(chapter);
            var stageLevel = DAO<StageLevel>.GetById(stageLevelId);
            bool chapterUnLock = IsBlackStageWin(stageLevel.req_stage_level_id);
            return chapterUnLock;
        }
    }

    /// <summary>
    /// 判断某章节是否为新解锁的章节, 如果剧情未播放，则仍返回真
    /// </summary>
    public bool IsNewChapterUnLocked()
    {
        return _isNewChapterUnLocked;
    }

    public int GetNewestChapterUnLocked()
    {
        // Recomputing first makes the value reflect the current BlackList and results, and also
        // refreshes _isNewChapterUnLocked.
        CheckNewChapterUnLocked();
        return _newestChapterIdUnLocked;
    }
    public int GetWinCountByStageID(int StageID)
    {
        // Reads the counter for the active mode: the result's reset field in SinglePVE, the
        // black-list Count in BlackList mode, and 0 in any other mode. The stage must already have
        // a result or a black-list record, because the indexer and the Find result are used
        // without checks.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.SinglePVE)
        {
            return stageResultDict[StageID].srvData.reset;
        }
        else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.BlackList)
        {
            return BlackList.Find(p => p.Stage_id == StageID).Count;
        }
        return 0;
    }

    public bool SaveLastStageSelected(StageSelect ss)
    {
        // Normalizes the selection in place: a non-positive chapter or level index becomes 1, a
        // zero chapter type becomes 1, and LevelType.None becomes Normal.
        ss.cIndex = ss.cIndex <= 0 ? 1 : ss.cIndex;
        ss.cType = (ChapterType)((int)ss.cType == 0 ? 1 : (int)ss.cType);
        ss.lIndex = ss.lIndex <= 0 ? 1 : ss.lIndex;
        ss.lType = ss.lType == LevelType.None ? LevelType.Normal : ss.lType;

        //如果上次选择的关卡处于锁定状态，则使用未解锁的第一个关卡来存储
        //进入此流程是因为，刷副本里面的关卡时，都是直接PlayerPrefs来保持的相应的章节和关卡，有了这部分的判断，下次再进普通模式时，默认进入的逻辑就不会乱了
        if (IsStageLevelLocked(GetStageLevelIdWithStageSelect(ss)))
        {
            // Walks down from the saved chapter to the first unlocked one. Chapter 1 always
            // passes, so the loop stops there at the latest; with only chapter 1 unlocked, a saved
            // chapter 3 tries 3, then 2, then settles on 1.
            for (int i = ss.cIndex; i > 0; i--)
            {
                ss.cIndex = i;
                if (IsChapterUnLocked(i))
                    break;
            }

            // Then takes the last unlocked normal stage of that chapter, whose stage_no and
            // is_elite become the level index and type. With no candidates it falls back to the
            // first normal level.
            var stageLevel =
                GetLastUnLockedStageLevelOfChapter(ss.cIndex, ss.cType);
            if (stageLevel == null)
            {
                ss.lIndex = 1;
                ss.lType = LevelType.Normal;
            }
            else
            {
                ss.lIndex = stageLevel.stage_no;
                ss.lType = (LevelType)stageLevel.is_elite;
            }
        }

        // Returns whatever LocalDataManager reports for the save.
        var ret = FrameWork.Singleton<LocalDataManager>.Instance.SaveStageSelected(ss);
        return ret;
    }

    /// <summary>
    /// 找出最新的一个未解锁的章节，剧情更新判断
    /// </summary>
    private void CheckNewChapterUnLocked()
    {
        // Scans chapter ids from 1 up to the number of Chapter rows and stops at the first locked
        // one, so a locked chapter 2 hides an unlocked chapter 3. The new-chapter flag is then
        // true while the first stage of that chapter is not won. With no Chapter rows, the
        // previous _newestChapterIdUnLocked is kept.
        List<Chapter> chapters = DAO<Chapter>.GetAllInfos("Chapter");

        for (int i = 1; i <= chapters.Count; i++)
        {
            if (IsChapterUnLocked(i))
            {
                _newestChapterIdUnLocked = i;
            }
            else
            {
                break;
            }
        }

        int stageLevelId = GetFirstStageLevelIdOfChapter(_newestChapterIdUnLocked);
        _isNewChapterUnLocked = !IsStageLevelWin(stageLevelId);
    }

    public bool CheckNewChapterUnLocked(int chaper)
    {
        // Only forwards to IsChapterUnLocked and changes no fields.
        return IsChapterUnLocked(chaper);
    }

    /// <summary>
    /// Returns the StageLevel that follows id among the rows sharing its first digit (1, 2 or 3
    /// from id / 100000), in the order the DAO returns them. Returns null when id is last in its
    /// group, is not found, or has any other first digit.
    /// </summary>
    public StageLevel NextLevelID(int id)
    {
        List<StageLevel> stageLevels = new List<StageLevel>();
        stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel");
        if (id / 100000 == 1)
        {
            stageLevels.RemoveAll(p => p.id / 100000 != 1);
            for (int i = 0; i < stageLevels.Count; i++)
            {
                if (stageLevels[i].id == id)
                {
                    if (i < stageLevels.Count - 1)
                    {
                        return stageLevels[i + 1];
                    }
                    else
                    {//章节解锁
                        return null;
                    }
                }
            }
        }
        else if (id / 100000 == 2)
        {
            stageLevels.RemoveAll(p => p.id / 100000 != 2);
            for (int i = 0; i < stageLevels.Count; i++)
            {
                if (stageLevels[i].id == id)
                {
                    if (i < stageLevels.Count - 1)
                    {
                        return stageLevels[i + 1];
                    }
                    else
                    {//章节解锁
                        return null;
                    }
                }
            }
        }
        else if (id / 100000 == 3)
        {
            stageLevels.RemoveAll(p => p.id / 100000 != 3);
            for (int i = 0; i < stageLevels.Count; i++)
            {
                if (stageLevels[i].id == id)
                {
                    if (i < stageLevels.Count - 1)
                    {
                        return stageLevels[i + 1];
                    }
                    else
                    {//章节解锁
                        return null;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 求出当前通关的最大的关卡ID
    /// </summary>
    public int GetMaxStageLevelIdWinned()
    {
        // Largest won id of any group, so a 5xxxxx result outranks every 1xxxxx one; 0 when
        // nothing is won.
        int stageLevelId = 0;

        foreach (var item in stageResultDict)
        {
            if (item.Value.IsStageWin() && item.Key > stageLevelId)
            {
                stageLevelId = item.Key;
            }
        }

        return stageLevelId;
    }

    /// <summary>
    /// 求出当前通关的关卡数目
    /// </summary>
    public int GetWinnedStageCount()
    {
        // Counts won results of every group, not only normal stages; OnStageLevelChange relies on
        // this count to detect a new win.
        int stageLevelCount = 0;

        foreach (var item in stageResultDict)
        {
            if (item.Value.IsStageWin())
            {
                stageLevelCount++;
            }
        }

        return stageLevelCount;
    }

    /// <summary>
    /// Counts won results whose StageResult reports the given chapter; gives the same count as
    /// GetWinnedStageCountInCurChapter.
    /// </summary>
    public int GetWinnedStageCountInCurChpter(int CurChapterID)
    {
        int stageLevelCount = 0;

        foreach (var item in stageResultDict)
        {
            if ((item.Value.IsStageWin()) && (CurChapterID == item.Value.GetStageChapter()))
            {
                stageLevelCount++;
            }
        }

        return stageLevelCount;
    }

    /// <summary>
    /// 求出当前章节中通关的关卡数目
    /// </summary>
    public int GetWinnedStageCountInCurChapter(int chapterID)
    {
        // Counts won results whose StageResult reports the given chapter, without filtering by
        // stage group.
        int stageLevelCount = 0;

        foreach (var item in stageResultDict)
        {
            if (item.Value.IsStageWin() && chapterID == item.Value.GetStageChapter())
            {
                stageLevelCount++;
            }
        }

        return stageLevelCount;
    }

    /// <summary>
    /// 获取章节最大关数普通模式
    /// </summary>
    public int GetMaxStageNumOfChapter(int chapter)
    {
        // Counts the chapter's normal stages: level 1, is_elite 0 and first digit 1. The loop runs
        // once. Removing chapter_id 0 only matters when chapter 0 is asked for, which then yields
        // 0.
        int stageNum = 0;
        List<StageLevel> stageLevels = new List<StageLevel>();
        for (int i = 1; i <= 1; i++)
        {
            stageLevels =
                DAO<StageLevel>.GetAllInfos("StageLevel").FindAll(p => p.level == 1).FindAll(p => p.is_elite == 0)
                    .FindAll(p => p.chapter_id == chapter).FindAll(p => p.id / 100000 == 1);
            stageLevels.RemoveAll(p => p.chapter_id == 0);
            stageNum = stageNum + stageLevels.Count;
        }
        return stageNum;
    }

    /// <summary>
    /// 得到章节中最后一个解锁的关卡
    /// </summary>
    public StageLevel GetLastUnLockedStageLevelOfChapter(int chapterId, ChapterType chapterType)
    {
        // The chapter is clamped to MaxChapterNum, and the level filter (int)chapterType-1+1
        // equals (int)chapterType. The first candidate is the default even if it is locked, and
        // each later unlocked one replaces it, so the result is the last unlocked stage in DAO
        // order. Returns null when there are no candidates.
        StageLevel stageLevel = null;
        chapterId = chapterId > MaxChapterNum ? MaxChapterNum : chapterId;
        List<StageLevel> stages =
            DAO<StageLevel>.GetAllInfos("StageLevel")
                .FindAll(p => p.chapter_id == chapterId)
                .FindAll(p => p.is_elite == 0)
                .FindAll(p => p.level == (int)chapterType-1+1)
                .FindAll(p => p.id / 100000 == 1);
        if (stages != null && stages.Count > 0)
        {
            stageLevel = stages[0];
            for (int i = 1; i < stages.Count; i++)
            {
                if (!IsStageLevelLocked(stages[i].id))
                {
                    stageLevel = stages[i];
                }
            }
        }

        return stageLevel;
    }

    public void MainStageEvent()
    {
        // Sends close events to the other mode panels before the master-mission open event.
        EventDispatcher.SendEvent("MSClicked_CloseClick");
        EventDispatcher.SendEvent("DaliyTaskModelCtrl_CloseClick");
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_ClickThreadEvent);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKill_CloseClick);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListClose);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeOpen);        
    }

    /// <summary>
    /// 黑名单关卡数
    /// </summary>
    public List<StageLevel> GetAllBlackListNum(int chaper)
    {
        // Returns the list itself, not a count: the chapter's stage levels with id / 100000 == 2.
        List<StageLevel> stageLevels = new List<StageLevel>();
        stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel"); ;
        List<StageLevel> tar = stageLevels.FindAll(p => p.id / 100000 == 2).FindAll(p => p.chapter_id == chaper);
        return tar;
    }

    /// <summary>
    /// 黑名单最后一个解锁的关卡
    /// </summary>
    public StageLevel GetLastBlackListStage(int chaper)
    {
        List<StageLevel> stageLevels = new List<StageLevel>();
        stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel"); ;
        List<StageLevel> stages = stageLevels.FindAll(p => p.id / 100000 == 2).FindAll(p => p.chapter_id == chaper);
        // The chapter must have at least one such stage, since stages[0] is read without a guard.
        StageLevel tar = stages[0];
        // For each stage in order that has a black-list record with a non-zero Count, tar moves to
        // that stage. When its stage_no is not 5, tar moves instead to the stage whose id is one
        // higher. The last match decides, so records for the stages numbered 1 and 2 leave tar on
        // the id one above the second.
        for (int i = 0; i < stages.Count; i++)
        {
            //服务器传回来的id和数据库中的id一致，判断规则不变（造成问题）
            if (BlackList != null)
            {
                var tarLevel = BlackList.Find(p => p.Stage_id == (stages[i].id) && p.Count != 0);
                if (tarLevel != null)
                {
                    tar = stages.Find(p => p.id == (tarLevel.Stage_id));
                    if (tar.stage_no != 5)
                    {
                        tar = stages.Find(p => p.id == (tarLevel.Stage_id + 1));
                    }
                }
            }
        }
        return tar;

    }

    /// <summary>
    /// 获得章节任务通关数量
    /// </summary>
    public int GetBlackByChaper(int chapter)
    {
        // Copies BlackList so the removals leave it untouched. It then drops zero-count records
        // and keeps those whose static StageLevel is in the chapter. Every remaining record's
        // Stage_id must resolve through GetById.
        int starNum = 0;
        List<T_PlayerGveStage> tar = new List<T_PlayerGveStage>();
        if (BlackList == null)
            return 0;
        for (int i = 0; i < BlackList.Count; i++)
        {
            tar.Add(BlackList[i]);
        }
        if (tar != null)
        {
            tar.RemoveAll(p => p.Count == 0);
            if (tar != null)
            {
                tar.RemoveAll(p => DAO<StageLevel>.GetById(p.Stage_id).chapter_id != chapter);
            }
        }
        if (tar != null)
        {
            starNum = tar.Count;
        }
        return starNum;
    }
    public bool IsBlackStageWin(int id)
    {
        if (BlackList == null)
        {
            return false;
        }
        // True only for a record with that id and a positive Count; a negative Count passes the
        // Find but fails the > 0 test.
        var data = BlackList.Find(p => p.Stage_id == id && p.Count != 0);//黑名单（服务器传回来的id和数据库中的id一致，判断规则不变）
        if (data != null && data.Count > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 目标范围关卡数
    /// </summary>
    public StageLevel GetAllTargetRangeListNum(int chaper)
    {
        // The chapter argument is not used: the pick is uniform over every stage level with id /
        // 100000 == 4, across all chapters. The set must not be empty, since tar2[ran] is read
        // without a check.
        List<StageLevel> stageLevels = new List<StageLevel>();
        stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel");

        StageLevel tar = new StageLevel();
        List<StageLevel> tar2 = stageLevels.FindAll(p => p.id / 100000 == 4);
        // Integer Random.Range excludes its upper bound, so the result lies in 0 to Count - 1. A
        // single candidate always gives index 0.
        int ran = Random.Range(0, tar2.Count);
        tar = tar2[ran];
        return tar;

    }

    /// <summary>
    /// 目标范围title
    /// </summary>
    public void SetTargetRangeTime()
    {
        // 60 * 60 * 24 = 86400, a day counted in seconds. It is stored under the daily-task timer
        // id, the same id GetTargetRangeTime reads.
        int cooldownTime = 60 * 60 * 24;
        TimeManager.Instance.SetTimeUpdate(Constant.DailyTaskModTimeID, cooldownTime);
    }
    public UpdateTime GetTargetRangeTime()
    {
        return TimeManager.Instance.GetUpdateTime(Constant.DailyTaskModTimeID);
    }
    public TimeState GetTargetRangeTimeState()
    {
        // When no timer is registered, the state counts as Complete.
        if (TimeManager.Instance.GetUpdateTime(Constant.DailyTaskModTimeID) != null)
        {
            return TimeManager.Instance.GetUpdateTime(Constant.DailyTaskModTimeID).timeState;
        }
        return TimeState.Complete;
    }

    public StageLevel GetMultipStageWinnedStageObj(int chapterID)
    {
        // Reuses the stage saved under this chapter's key while that id still resolves to a
        // StageLevel. Otherwise it draws a new one, then caches it and saves its id.
        int lastStageLevelId = PlayerPrefs.GetInt("MultipStagelevel" + chapterID, 0);

        CurrentMultipStagelevel = DAO<StageLevel>.GetById(PlayerPrefs.GetInt("MultipStagelevel" + chapterID, 0));
        if (CurrentMultipStagelevel != null)
        {
            return CurrentMultipStagelevel;
        }
        else
        {
            // Refreshes _newestChapterIdUnLocked before GetAllNoLockMultipKillStage reads it in
            // its fallback.
            int i = GetNewestChapterUnLocked();
            StageLevel stageLevelObj = new StageLevel();

            List<StageLevel> stageLevels = Singleton<StageManager>.Instance.GetAllNoLockMultipKillStage(chapterID);

            stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

            // Allows up to three re-draws while the pick equals the saved id. The third re-draw is
            // accepted without a check, so with a single candidate the same stage comes back.
            int j = 0;
            while (true)
            {
                j++;
                if (stageLevelObj.id == lastStageLevelId)
                {
                    stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

                    if (j == 3)
                        break;
                }
                else
                {
                    break;
                }
            }


            CurrentMultipStagelevel = stageLevelObj;

            PlayerPrefs.SetInt("MultipStagelevel" + chapterID, stageLevelObj.id);
            return stageLevelObj;
        }
    }

    public void SetRandomMultipStagelevel(int chapterID)
    {
        // Runs the same draw as the fallback branch above, but always re-rolls and returns
        // nothing; the pick is left in CurrentMultipStagelevel and PlayerPrefs.
        int lastStageLevelId = PlayerPrefs.GetInt("MultipStagelevel" + chapterID, 0);

        int i = GetNewestChapterUnLocked();
        StageLevel stageLevelObj = new StageLevel();

        List<StageLevel> stageLevels = Singleton<StageManager>.Instance.GetAllNoLockMultipKillStage(chapterID);

        stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

        int j = 0;
        while (true)
        {
            j++;
            if (stageLevelObj.id == lastStageLevelId)
            {
                stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

                if (j == 3)
                    break;
            }
            else
            {
                break;
            }
        }

        CurrentMultipStagelevel = stageLevelObj;

        PlayerPrefs.SetInt("MultipStagelevel" + chapterID, stageLevelObj.id);
    }


    /// <summary>
    /// 获得章章节任务获得的防守中杀怪阶段
    /// </summary>
    /// <param name="Cid"></param>
    /// <returns></returns>
    private List<StageLevel> GetAllNoLockMultipKillStage(int Cid)
    {
        List<StageLevel> stageLevels = new List<StageLevel>();
        stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel"); ;

        // Cid must name an existing chapter, because chapters.id is read without a check.
        Chapter chapters = DAO<Chapter>.GetById(Cid);
            // Keeps the chapter's stages with id / 100000 == 5 that IsStageLevelLocked reports
            // open.
            List<StageLevel> tarMul = stageLevels.FindAll(p => p.id / 100000 == 5).FindAll(p => p.chapter_id == chapters.id);
            List<StageLevel> newMul = new List<StageLevel>();
            for (int j = 0, max = tarMul.Count; j < max; j++)
            {
                  if (!IsStageLevelLocked(tarMul[j].id))
                  {
                    newMul.Add(tarMul[j]);
                  }
             }
            // With none open, one fallback is tried: 500000 + newest unlocked chapter * 100 + a
            // stage number from 1 to 8 (Random.Range(1,9) excludes 9). Chapter 2 with a roll of 4
            // gives 500204. If that id has no row, 500101 is used, so the returned list always has
            // one entry.
            if (newMul.Count == 0)
            {
                int ran = Random.Range(1,9);
                 int stageLevelId = 500000 + _newestChapterIdUnLocked * 100 + ran;
                StageLevel tarMulresult = DAO<StageLevel>.GetById(stageLevelId);
                if (tarMulresult != null)
                {
                    newMul.Add(tarMulresult);
                }
                else
                {
                    tarMulresult = DAO<StageLevel>.GetById(500101);
                    newMul.Add(tarMulresult);
                }
            }
        return newMul;
    }
   

    public StageLevel GetReward()
    {
        // Reuses the saved reward stage while its chapter's assets, named "chapter" plus the id,
        // are downloaded. Otherwise, or when nothing is saved, it draws a new one through
        // SetRandomReward.
        int lastStageLevelId = PlayerPrefs.GetInt("RewardModelLevel", 0);

        CurrentRewardStagelevel = DAO<StageLevel>.GetById(lastStageLevelId);
        if (CurrentRewardStagelevel != null)
        {
            Chapter chapters = DAO<Chapter>.GetById(CurrentRewardStagelevel.chapter_id);
            var chapterName = "chapter" + chapters.id;
            if (HUtils.IsDownloaded(chapterName))
            {
                return CurrentRewardStagelevel;
            }
            else
            {
                return SetRandomReward();
            }
        }
        else
        {

            return SetRandomReward();
        }
    }

    private void InitRewardStage()
    {
        // Loads the saved reward stage without the download check that GetReward applies.
        CurrentRewardStagelevel = DAO<StageLevel>.GetById(PlayerPrefs.GetInt("RewardModelLevel", 0));
    }


    public StageLevel SetRandomReward()
    {
        // Draws from GetAllNoLockStage with the same up-to-three re-draw rule used for
        // multiple-kill stages, then caches and saves the pick. The pool must not be empty, since
        // an index into it is taken unchecked.
        int lastStageLevelId = PlayerPrefs.GetInt("RewardModelLevel", 0);

        int i = GetNewestChapterUnLocked();
        StageLevel stageLevelObj = new StageLevel();

        List<StageLevel> stageLevels = Singleton<StageManager>.Instance.GetAllNoLockStage();

        stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

        int j = 0;
        while (true)
        {
            j++;
            if (stageLevelObj.id == lastStageLevelId)
            {
                stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

                if (j == 3)
                    break;
            }
            else
            {
                break;
            }
        }

        CurrentRewardStagelevel = stageLevelObj;

        PlayerPrefs.SetInt("RewardModelLevel", stageLevelObj.id);
        return CurrentRewardStagelevel;

    }

    /// <summary>
    /// 初始化章节下载关卡
    /// </summary>
    public void InitChapterDown()
    {
        // Creates a ChapterItem and a downloader for each Chapter row, named "chapter" plus the
        // id, which is the same name HUtils.IsDownloaded checks. Dictionary.Add throws on an id
        // already present, so this can only fill an empty ChapterItemDic.
        List<Chapter> chapters = new List<Chapter>();
        chapters = DAO<Chapter>.GetAllInfos("Chapter");

        for (int i = 0; i < chapters.Count; i++)
        {
            ChapterItem item = new ChapterItem();
            item.ChapterID = chapters[i].id;
            item.chapter = chapters[i];
            string chapterName = "chapter" + item.ChapterID;;
            item.downloader = new MultiDownloader(chapterName, DownLoadType.Chapter);
            ChapterItemDic.Add(item.ChapterID, item);
        }
    }

    /// <summary>
    /// CurrentChapter must already be set by ChangeCurrentChapter; this method, GetChapterDownLoad
    /// and the three Registration methods use it without a null check, while the UnRegistration
    /// methods and RegistrationDownLoadNormal skip a null chapter.
    /// </summary>
    public void StartChapterForID(Action callback)
    {  
        CurrentChapter.StartDwonLoad(callback);
    }

    public MultiDownloader GetChapterDownLoad()
    {
        return CurrentChapter.downloader;
    }

    public void ChangeCurrentChapter(int ChapterID)
    {
        // An unknown id leaves CurrentChapter null, the TryGetValue default. Each mode panel is
        // then told to refresh its progress or visibility.
        ChapterItem item = null;
        ChapterItemDic.TryGetValue(ChapterID, out item);

        CurrentChapter = item;
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MasterMissionModeRefreshProgress);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListRefreshProgress);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_MoDoubleKillIsShow);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_RewardModeIsShow);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_BlackListIsShow);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_SurvivalModePage_DaliyTaskModelIsShow);
    }

    public void RegistrationDownLoad(Action<string> loadingCallback)
    {
        CurrentChapter.RegistrationDownLoad(loadingCallback);
    }

    public void RegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
        CurrentChapter.RegistrationDownLoadComplete(loadCompleteCallback);
    }

    public void RegistrationDownLoadFaill(Action<string> loadFaillCallback)
    {
        CurrentChapter.RegistrationDownLoadFail(loadFaillCallback);
    }

    public void UnRegistrationDownLoadComplete(Action<string> loadCompleteCallback)
    {
        if (CurrentChapter != null)
        {
            CurrentChapter.UnRegistrationDownLoadComplete(loadCompleteCallback);
        }
    }

    public void UnRegistrationDownLoad(Action<string> loadFaillCallback)
    {
        if (CurrentChapter != null)
        {
            CurrentChapter.UnRegistrationDownLoad(loadFaillCallback);
        }
    }

    public void UnRegistrationDownLoadFaill(Action<string> loadFaillCallback)
    {
        if (CurrentChapter != null)
        {
            CurrentChapter.UnRegistrationDownLoadFail(loadFaillCallback);
        }
    }

    public void RegistrationDownLoadNormal(Action<string> NetNormalCallback)
    {
        if (CurrentChapter != null)
        {
            CurrentChapter.RegistrationDownLoadNormal(NetNormalCallback);
        }
    }

    public void UnRegistrationDownLoadNormal(Action<string> NetNormalCallback)
    {
        if (CurrentChapter != null)
        {
            CurrentChapter.UnRegistrationDownLoadNormal(NetNormalCallback);
        }
    }

    public bool IsOpenTheMode(GlobalMiscData.GameMode gameMode)
    {
        // SinglePVE, TargetRange and any unlisted mode are open. RewardMode and MultipleHit both
        // open once the RewardMode static stage id is won, and BlackList and FinalMode once the
        // BlackList one is; black-list wins and id 0 also count as won.
        bool IsOpen = true;
        switch (gameMode)
        {
            case GlobalMiscData.GameMode.SinglePVE:
                IsOpen = true;
                break;
            case GlobalMiscData.GameMode.RewardMode:
                IsOpen = IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.RewardMode));
                break;
            case GlobalMiscData.GameMode.MultipleHit:
                IsOpen = IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.RewardMode));
                break;
            case GlobalMiscData.GameMode.TargetRange:
                IsOpen = true;
                break;
            case GlobalMiscData.GameMode.BlackList:
                IsOpen = IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.BlackList));

                break;
            case GlobalMiscData.GameMode.FinalMode:
                IsOpen = IsStageLevelWin((int)StaticValueManager.Instance.GetStaticValue(StaticType.BlackList));

                break;
        }

        return IsOpen;
    }

    /// <summary>
    /// 奖励关卡重复通关不减少
    /// </summary>
    /// <param name="id">Identifier.</param>
    public int StageShowReward(int id)
    {
        // A won stage shows gold_base times the repeat-pass rate, and the (int) cast drops any
        // fraction: 75 * 0.3 = 22.5 becomes 22. IsStageLevelWin also accepts black-list wins and
        // id 0, yet this branch reads stageResultDict[id], so a normal result must exist for the
        // id.
        int coinNum = 0;
        if (IsStageLevelWin(id))
        {
            coinNum = (int)(stageResultDict[id].GetStageLevel().gold_base *
                                    (StaticValueManager.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate)));
        }
        else
        {
            StageLevel sl = DAO<StageLevel>.GetById(id);
            coinNum = sl.gold_base;
        }
        return coinNum;
    }

    /// <summary>
    /// Uses the same reward rule, but keyed on black-list wins, and reads gold_base from the static
    /// row in both branches.
    /// </summary>
    public int BlackStageShowReward(int id)
    {
        int coinNum = 0;
        StageLevel sl = DAO<StageLevel>.GetById(id);
        if (IsBlackStageWin(id))
        {
            coinNum = (int)(sl.gold_base * (StaticValueManager.Instance.GetStaticValue(StaticType.RepeatPassLevelAwardRate)));
        }
        else
        {
            coinNum = sl.gold_base;
        }
        return coinNum;
    }

    /// <summary>
    /// Returns the chapter row's mod1 field; the chapter id must exist.
    /// </summary>
    public int RewardModeShowRward(int chapterID)
    {
        Chapter cl = DAO<Chapter>.GetById(chapterID);
        return cl.mod1;
    }

    public int MultipleModeShowRward(int chapterID)
    {
        Chapter cl = DAO<Chapter>.GetById(chapterID);
        return cl.mod2;
    }

    /// <summary>
    /// Reads mod2, the same field MultipleModeShowRward returns.
    /// </summary>
    public int FinalModeShowRward(int chapterID)
    {
        Chapter cl = DAO<Chapter>.GetById(chapterID);
        return cl.mod2;
    }

    /// <summary>
    /// Tests only the first digit of the id, id / 100000.
    /// </summary>
    public bool IsMultipleMode(StageLevel sl)
    {
        if (sl.id / 100000 == 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tests only the first digit of the id, id / 100000.
    /// </summary>
    public bool IsBlacklistMode(StageLevel sl)
    {
        if (sl.id / 100000 == 3)
        {
            return true;
        }
        return false;
    }

    public StageLevel GetFinalStageWinnedStageObj(int chapterID)
    {
        // Works like GetMultipStageWinnedStageObj, with the FinalStagelevel key and the id /
        // 100000 == 6 pool from GetAllNoLockFinalStage.
        int lastStageLevelId = PlayerPrefs.GetInt("FinalStagelevel" + chapterID, 0);

        CurrentFinalStagelevel = DAO<StageLevel>.GetById(PlayerPrefs.GetInt("FinalStagelevel" + chapterID, 0));
        if (CurrentFinalStagelevel != null)
        {
            return CurrentFinalStagelevel;
        }
        else
        {
            // Refreshes _newestChapterIdUnLocked, which GetAllNoLockFinalStage reads when no stage
            // is open.
            int i = GetNewestChapterUnLocked();
            StageLevel stageLevelObj = new StageLevel();

            List<StageLevel> stageLevels = Singleton<StageManager>.Instance.GetAllNoLockFinalStage(chapterID);

            stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

            int j = 0;
            while (true)
            {
                j++;
                if (stageLevelObj.id == lastStageLevelId)
                {
                    stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

                    if (j == 3)
                        break;
                }
                else
                {
                    break;
                }
            }


            CurrentFinalStagelevel = stageLevelObj;

            PlayerPrefs.SetInt("FinalStagelevel" + chapterID, stageLevelObj.id);
            return stageLevelObj;
        }
    }

    public void SetRandomFinalStagelevel(int chapterID)
    {
        // Works like SetRandomMultipStagelevel: always re-rolls the final stage for the chapter
        // and stores it in CurrentFinalStagelevel and PlayerPrefs.
        int lastStageLevelId = PlayerPrefs.GetInt("FinalStagelevel" + chapterID, 0);

        int i = GetNewestChapterUnLocked();
        StageLevel stageLevelObj = new StageLevel();

        List<StageLevel> stageLevels = Singleton<StageManager>.Instance.GetAllNoLockFinalStage(chapterID);

        stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

        int j = 0;
        while (true)
        {
            j++;
            if (stageLevelObj.id == lastStageLevelId)
            {
                stageLevelObj = stageLevels[Random.Range(0, stageLevels.Count)];

                if (j == 3)
                    break;
            }
            else
            {
                break;
            }
        }

        CurrentFinalStagelevel = stageLevelObj;

        PlayerPrefs.SetInt("FinalStagelevel" + chapterID, stageLevelObj.id);
    }


    /// <summary>
    /// 获得章章节任务获得的防守中杀怪阶段
    /// </summary>
    /// <param name="Cid"></param>
    /// <returns></returns>
    private List<StageLevel> GetAllNoLockFinalStage(int Cid)
    {
        List<StageLevel> stageLevels = new List<StageLevel>();
        stageLevels = DAO<StageLevel>.GetAllInfos("StageLevel"); ;

        Chapter chapters = DAO<Chapter>.GetById(Cid);
        // Keeps the chapter's stages with id / 100000 == 6 that IsStageLevelLocked reports open;
        // Cid must name an existing chapter.
        List<StageLevel> tarMul = stageLevels.FindAll(p => p.id / 100000 == 6).FindAll(p => p.chapter_id == chapters.id);
        List<StageLevel> newMul = new List<StageLevel>();
        for (int j = 0, max = tarMul.Count; j < max; j++)
        {
            if (!IsStageLevelLocked(tarMul[j].id))
            {
                newMul.Add(tarMul[j]);
            }
        }
        // With none open, it tries 600000 + newest unlocked chapter * 100 + a roll from 1 to 8, so
        // chapter 3 with a roll of 2 gives 600302. If that id has no row, 600101 is used.
        if (newMul.Count == 0)
        {
            int ran = Random.Range(1, 9);
            int stageLevelId = 600000 + _newestChapterIdUnLocked * 100 + ran;
            StageLevel tarMulresult = DAO<StageLevel>.GetById(stageLevelId);
            if (tarMulresult != null)
            {
                newMul.Add(tarMulresult);
            }
            else
            {
                tarMulresult = DAO<StageLevel>.GetById(600101);
                newMul.Add(tarMulresult);
            }
        }
        return newMul;
    }
}
