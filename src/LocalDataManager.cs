/*
 * Keeps client settings and per-player flags in Unity PlayerPrefs, with Save, Get and mostly Clear
 * methods over keys taken from LocalDataKey. Player-scoped values append the current actor id to
 * the key, resolved through GetCurLoginedActorId from UserRoleManager, so one device holds
 * separate state per role; GetKeyWithActorId and GetStoryAutoNewChapterSignKey build those keys.
 * Each read passes a default that comes back when the key is absent. ClearUserLocalData batches
 * the account and per-player clears for the login screen, while the generic GetValue, SetValue and
 * DeleteValue helpers work on any key and save immediately.
 */
using UnityEngine;
using FrameWork;
using System.Collections.Generic;
using Outset;

/// <summary>
/// 本地数据
/// </summary>
public class LocalDataManager : FrameWork.Singleton<LocalDataManager>
{
    /// <summary>
    /// Does no setup work and always reports success.
    /// </summary>
    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// 仅清除游戏版本号
    /// </summary>
    public void ClearGameInfo()
    {
        ClearGameVersion();
    }

    /// <summary>
    /// 清除账户和公共本地数据，登录界面用
    /// </summary>
    public void ClearUserLocalData()
    {
        // The per-actor clears below resolve the actor id at call time, so they only remove the
        // entries of the role loaded right now; once role info has been reset they target the
        // fallback id's keys instead.
        ClearAccount();
        ClearStageSelected();
        ClearUserTimeZone();
        // Walks every chapter listed in the Chapter table, so a flag saved for a chapter id
        // missing from that table is not removed.
        ClearStoryAutoNewChapterSign();
        //新手引导信息重置
        ClearIsFirstChallengeCompletedSign();
        ClearSurvivalFirstClicked();
        ClearPvPFirstClicked();
    }
    /// <summary>
    /// 获取本地存储的游戏版本号
    /// </summary>
    public string GetLocalGameVersion()
    {
        // Falls back to CommonConstants.STRING_GAME_VERSION when no version has been saved yet.
        string gameVersion = PlayerPrefs.GetString(LocalDataKey.GameVersion, CommonConstants.STRING_GAME_VERSION);
        return gameVersion;
    }


    /// <summary>
    /// 获取存储的账号信息
    /// </summary>
	public AccountInfo GetAccountInfo()
	{
        AccountInfo accountInfo = new AccountInfo();
        // With nothing stored the type is -1 cast to AccountType and the token is null, which lets
        // callers tell that no account was saved.
        AccountType type = (AccountType)PlayerPrefs.GetInt(LocalDataKey.AccountType, -1);
        string token = PlayerPrefs.GetString(LocalDataKey.AccountToken, null);
        accountInfo.type = type;
        accountInfo.token = token;
        return accountInfo;
    }
    /// <summary>
    /// 获取FacebookToken
    /// </summary>
	public string GetFaceBookToken()
	{
        string faceBookToken = PlayerPrefs.GetString(LocalDataKey.FaceBookToken, null);
        return faceBookToken;
    }
    /// <summary>
    /// 获取FacebookToken状态
    /// </summary>
    public int GetFaceBookTokenState()
    {
        int faceBookTokenState = PlayerPrefs.GetInt(LocalDataKey.FaceBookTokenState, 0); //0未开启 1开启
        return faceBookTokenState;
    }
    /// <summary>
    /// 上次选择的关卡
    /// </summary>
    public StageSelect GetLastSavedStageSelected()
    {
        // StageSelect is a value type filled field by field; with no saved selection it comes back
        // as chapter index 1, chapter type 1, level index 1 and level type 0.
        StageSelect stageSelect;
        int actorId = GetCurLoginedActorId();
        // Each key is the base key plus "_" and the actor id, so actor 1001 reads the
        // ChapterIndexSelected value followed by _1001; SaveStageSelected and ClearStageSelected
        // build the same four keys.
        stageSelect.cIndex = PlayerPrefs.GetInt(LocalDataKey.ChapterIndexSelected + "_" + actorId, 1);
        stageSelect.cType = (ChapterType)PlayerPrefs.GetInt(LocalDataKey.ChapterTypeSelected + "_" + actorId, 1);
        stageSelect.lIndex = PlayerPrefs.GetInt(LocalDataKey.LevelIndexSelected + "_" + actorId, 1);
        stageSelect.lType = (LevelType)PlayerPrefs.GetInt(LocalDataKey.LevelTypeSelected + "_" + actorId, 0);
        return stageSelect;
    }
    #region 存档操作

    /// <summary>
    /// 保存游戏版本号
    /// </summary>
    public bool SaveGameVersion(string gameVersion)
    {
        // Like the other named setters, this only writes the value and leaves flushing to Unity,
        // unlike the generic SetValue helpers which call PlayerPrefs.Save.
        PlayerPrefs.SetString(LocalDataKey.GameVersion, gameVersion);
        return true;
    }

    /// <summary>
    /// 删除游戏版本号
    /// </summary>
    public bool ClearGameVersion()
    {
        PlayerPrefs.DeleteKey(LocalDataKey.GameVersion);
        return true;
    }

    /// <summary>
    /// 保存账号
    /// </summary>
    public bool SaveAccount(AccountType type, string token)
    {
        PlayerPrefs.SetInt(LocalDataKey.AccountType, (int)type);
        PlayerPrefs.SetString(LocalDataKey.AccountToken, token);
        return true;
    }
    /// <summary>
    /// 保存FaceBookToken
    /// </summary>
    public bool SaveFaceBookToken(string token)
    {
        PlayerPrefs.SetString(LocalDataKey.FaceBookToken, token);
        return true;
    }
    /// <summary>
    /// 保存FaceBookToken状态
    /// </summary>
    public bool SaveFaceBookTokenState(int state)
    {
        PlayerPrefs.SetInt(LocalDataKey.FaceBookTokenState, state);
        return true;
    }
    /// <summary>
    /// 删除账号
    /// </summary>
	public bool ClearAccount()
	{
        // Also drops the Facebook token and its state, so clearing the account removes the
        // Facebook link as well.
        PlayerPrefs.DeleteKey(LocalDataKey.AccountType);
        PlayerPrefs.DeleteKey(LocalDataKey.AccountToken);
        PlayerPrefs.DeleteKey(LocalDataKey.FaceBookToken);
        PlayerPrefs.DeleteKey(LocalDataKey.FaceBookTokenState);
        return true;
    }
    /// <summary>
    /// 保存选中的关卡信息
    /// </summary>
    public bool SaveStageSelected(StageSelect ss)
    {
        // Keys must match GetLastSavedStageSelected exactly, or a saved selection would never be
        // read back.
        int actorId = GetCurLoginedActorId();
        PlayerPrefs.SetInt(LocalDataKey.ChapterIndexSelected + "_" + actorId, ss.cIndex);
        PlayerPrefs.SetInt(LocalDataKey.ChapterTypeSelected + "_" + actorId, (int)ss.cType);
        PlayerPrefs.SetInt(LocalDataKey.LevelIndexSelected + "_" + actorId, ss.lIndex);
        PlayerPrefs.SetInt(LocalDataKey.LevelTypeSelected + "_" + actorId, (int)ss.lType);
        return true;
    }
    
    /// <summary>
    /// 删除选中的关卡信息
    /// </summary>
    public bool ClearStageSelected()
    {
        int actorId = GetCurLoginedActorId();
        PlayerPrefs.DeleteKey(LocalDataKey.ChapterIndexSelected + "_" + actorId);
        PlayerPrefs.DeleteKey(LocalDataKey.ChapterTypeSelected + "_" + actorId);
        PlayerPrefs.DeleteKey(LocalDataKey.LevelIndexSelected + "_" + actorId);
        PlayerPrefs.DeleteKey(LocalDataKey.LevelTypeSelected + "_" + actorId);
        return true;
    }

    /// <summary>
    /// 保存合作战准备前设置
    /// </summary>
    public bool SaveCoopPrepareRevivalX1State(int state)
    {
        int actorId = GetCurLoginedActorId();
        PlayerPrefs.SetInt(LocalDataKey.CoopPrepareRevivalX1State + "_" + actorId.ToString(), state);
        return true;
    }
    /// <summary>
    /// 获取合作战准备前设置
    /// </summary>
    public int GetCoopPrepareRevivalX1State()
    {
        int actorId = GetCurLoginedActorId();
        // Defaults to 1 when this role has never saved the setting.
        return PlayerPrefs.GetInt(LocalDataKey.CoopPrepareRevivalX1State + "_" + actorId.ToString(), 1);
    }

    public void ClearCoopPrepareRevivalX1State()
    {
        int actorId = GetCurLoginedActorId();
        PlayerPrefs.DeleteKey(LocalDataKey.CoopPrepareRevivalX1State + "_" + actorId.ToString());
    }

    /// <summary>
    /// 保存玩家时区
    /// </summary>
    public bool SaveUserTimeZone(int tzOffset)
    {
        PlayerPrefs.SetInt(LocalDataKey.UserTimeZone, tzOffset);
        return true;
    }

    /// <summary>
    /// 获取玩家时区，不存在返回-1
    /// </summary>
    public int GetUserTimeZone()
    {
        return PlayerPrefs.GetInt(LocalDataKey.UserTimeZone, -1);
    }

    /// <summary>
    /// 清除玩家时区
    /// </summary>
    public bool ClearUserTimeZone()
    {
        PlayerPrefs.DeleteKey(LocalDataKey.UserTimeZone);
        return true;
    }

    /// <summary>
    /// 保存是否打完本章节，是否弹出到下一个章节
    /// </summary>
    public bool SaveStoryAutoNewChapterSign(int chapterId, bool isAutoDone)
    {
        string storageKey = GetStoryAutoNewChapterSignKey(chapterId);
        // Stored as 1 or 0 because PlayerPrefs has no bool type.
        int isAutoOpenNext = isAutoDone ? 1 : 0;
        PlayerPrefs.SetInt(storageKey, isAutoOpenNext);
        return true;
    }

    /// <summary>
    /// 获取返回当前章节的自动打开下一章节的标记，不存在返回false
    /// </summary>
    public bool GetStoryAutoNewChapterSign(int chapterId)
    {
        string storageKey = GetStoryAutoNewChapterSignKey(chapterId);
        int isAutoOpenNext = PlayerPrefs.GetInt(storageKey, 0);
        // Any nonzero value reads as true, and an absent key reads as 0, giving false.
        return isAutoOpenNext != 0;
    }

    public bool ClearStoryAutoNewChapterSign()
    {
        List<Chapter> chapterList = DAO<Chapter>.GetAllInfos("Chapter");
        string storageKey = string.Empty;
        for (int i = 0; i < chapterList.Count; i++)
        {
            storageKey = GetStoryAutoNewChapterSignKey(chapterList[i].id);
            PlayerPrefs.DeleteKey(storageKey);
        }
        return true;
    }

    /// <summary>
    /// 保存挑战关卡（不包括噩梦）是否完成状态
    /// </summary>
    public bool SaveFirstChallengeCompleted(bool isCompleted)
    {
        int actorId = GetCurLoginedActorId();
        // Produces the same base_actorId shape as GetKeyWithActorId, so all per-actor keys follow
        // one pattern.
        string storageKey = string.Format("{0}_{1}", LocalDataKey.IsFirstChallengeCompleted, actorId);
        int isDone = isCompleted ? 1 : 0;
        PlayerPrefs.SetInt(storageKey, isDone);
        return true;
    }

    /// <summary>
    /// 获取挑战关卡（不包括噩梦）是否完成状态,false:没有打过
    /// </summary>
    public bool GetIsFirstChallengeCompleted()
    {
        int actorId = GetCurLoginedActorId();
        string storageKey = string.Format("{0}_{1}", LocalDataKey.IsFirstChallengeCompleted, actorId);
        int isAutoOpenNext = PlayerPrefs.GetInt(storageKey, 0);
        // Only an exact 1 counts as completed; an absent key reads as 0.
        return isAutoOpenNext == 1;
    }

    public bool ClearIsFirstChallengeCompletedSign()
    {
        int actorId = GetCurLoginedActorId();
        string storageKey = string.Format("{0}_{1}", LocalDataKey.IsFirstChallengeCompleted, actorId);
        PlayerPrefs.DeleteKey(storageKey);
        return true;
    }

    /// <summary>
    /// 是否第一次点击生存战关卡
    /// </summary>
    public bool IsSurvivalFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstSurvivalBtnClicked);
        int isClicked = PlayerPrefs.GetInt(key, 0);
        // An absent key reads as 0, so a role that never clicked gets false.
        return isClicked == 1;
    }

    /// <summary>
    /// 保存第一次点击生存战关卡
    /// </summary>
    public bool SaveSurvivalFirstClicked(bool isClicked)
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstSurvivalBtnClicked);
        int clickState = isClicked ? 1 : 0;
        PlayerPrefs.SetInt(key, clickState);
        return true;
    }

    public bool ClearSurvivalFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstSurvivalBtnClicked);
        PlayerPrefs.DeleteKey(key);
        return true;
    }

    /// <summary>
    /// 是否第一次点击PVP关卡
    /// </summary>
    public bool IsPvPFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstPvPBtnClicked);
        int isClicked = PlayerPrefs.GetInt(key, 0);
        // Same 1/0 convention as the survival flag, keyed per actor.
        return isClicked == 1;
    }

    /// <summary>
    /// 保存第一次点击PVP关卡
    /// </summary>
    public bool SavePvPFirstClicked(bool isClicked)
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstPvPBtnClicked);
        int clickedState = isClicked ? 1 : 0;
        PlayerPrefs.SetInt(key, clickedState);
        return true;
    }

    public bool ClearPvPFirstClicked()
    {
        string key = GetKeyWithActorId(LocalDataKey.FirstPvPBtnClicked);
        PlayerPrefs.DeleteKey(key);
        return true;
    }

    public int GetActivityClickedDay()
    {
        // Returns 0 when this role has no stored day value.
        string key = GetKeyWithActorId(LocalDataKey.ActivityBtnClickedDay);
        int clickedDay = PlayerPrefs.GetInt(key, 0);
        return clickedDay;
    }

    public int GetSettingMusicState()
    {
        string key = LocalDataKey.SettingMusicKey;
        // Defaults to 1 when the player has never changed the music setting.
        int clickedDay = PlayerPrefs.GetInt(key, 1);
        return clickedDay;
    }

    /// <summary>
    /// 保存是否屏蔽背景音乐
    /// </summary>
    public bool SaveSettingMusic(int state)
    {
        string key = LocalDataKey.SettingMusicKey;

        PlayerPrefs.SetInt(key, state);
        return true;
    }

    /// <summary>
    /// 获取是否屏蔽音效
    /// </summary>
    public int GetSettingSoundState()
    {
        string key = LocalDataKey.SettingSoundKey;
        int clickedDay = PlayerPrefs.GetInt(key, 1);
        return clickedDay;
    }

    /// <summary>
    /// 保存是否屏蔽音效
    /// </summary>
    public bool SaveSettingSound(int state)
    {
        string key = LocalDataKey.SettingSoundKey;
        PlayerPrefs.SetInt(key, state);
        return true;
    }

    /// <summary>
    /// 删除是否屏蔽背景音乐数据
    /// </summary>
    public bool ClearSettingMusic()
    {
        string key = LocalDataKey.SettingMusicKey;
        PlayerPrefs.DeleteKey(key);
        return true;
    }

    public string GetValue(string key, ref string value)
    {
        // The incoming value acts as the default: it is overwritten with the stored value when the
        // key exists and also returned, so callers may use either.
        value = PlayerPrefs.GetString(key, value);
        return value;
    }
    public void SetValue(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        // Flushes to disk at once, unlike the named Save methods.
        PlayerPrefs.Save();
    }

    public int GetValue(string key, ref int value)
    {
        value = PlayerPrefs.GetInt(key, value);
        return value;
    }
    public void SetValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public float GetValue(string key, ref float value)
    {
        value = PlayerPrefs.GetFloat(key, value);
        return value;
    }
    public void SetValue(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }
    public void DeleteValue(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }
    #endregion

    #region private

    //内部逻辑实用函数
    private string GetStoryAutoNewChapterSignKey(int chapterId)
    {
        int actorId = GetCurLoginedActorId();
        // For actor 1001 and chapter 3 this yields the StoryAutoNewChapterSignPre value followed
        // by _1001_3, so the flag is kept per role and per chapter.
        return string.Format("{0}_{1}_{2}", LocalDataKey.StoryAutoNewChapterSignPre, actorId, chapterId);
    }

    private int GetCurLoginedActorId()
    {
        int actorId = 0;
        PlayerInfo playerInfo = new PlayerInfo();
        // When role info is loaded, its server-side id becomes the key suffix.
        if (Singleton<UserRoleManager>.Instance.userRoleInfo != null)
        {
            actorId = Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id;
        }
        else if (playerInfo != null)
        {
            // Without role info this branch always runs, since playerInfo was just constructed, so
            // every read and write before login shares this one fixed id.
            actorId = 39;
        }
        return actorId;
    }

    private string GetKeyWithActorId(string orginalKey)
    {
        int actorId = GetCurLoginedActorId();
        // For key "x" and actor 1001 this returns "x_1001".
        string actorKey = string.Format("{0}_{1}", orginalKey, actorId);
        return actorKey;
    }
    #endregion
}
