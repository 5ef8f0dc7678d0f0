/*
 * Decodes the current sub-level id into chapter, type, index and elite flag, and holds the stage,
 * stage level and bunker config looked up for it. SetSubLevelId must succeed before the path
 * properties are read, because those use stageLevel.id.
 */
using FrameWork;
using Outset;

public class SectionManager : Singleton<SectionManager>
{
	private int curChapter;
	private int subLevelId = 0;

	public LevelType levelType;

	public ChapterType chapterType;

	public Outset.Stage stage;

	public Outset.StageLevel stageLevel;

	public Outset.BunkerConfig bunkerConfig;

	public static string levelName;

	public static int stageId;

	/// <summary>
	/// Returns a load process that is already complete, so callers waiting on it continue at once.
	/// </summary>
	public AsyncLoadProcess Init()
	{
		AsyncLoadProcess asyncLoadProcess = new AsyncLoadProcess();
		
		asyncLoadProcess.SetComplete();
		
		return asyncLoadProcess;
	}

	/// <summary>
	/// The resulting path depends only on stageLevel.id, e.g. Constant.StagePath + id + "/Bunkers".
	/// </summary>
	public string BunkerPath
	{
		get
		{
			ChapterType chapterType = CurChapterType;

			string chapterStr = string.Empty;
			if (chapterType != ChapterType.Normal)
				chapterStr = (chapterType == ChapterType.Difficult) ? "_N" : "_H";

			string levelIdStr = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
	        return string.Format(Constant.StagePath + "{0}/Bunkers", stageLevel.id);
		}
	}

	public string LevelConfigPath
	{
		get
		{
			ChapterType chapterType = CurChapterType;

			string chapterStr = string.Empty;
			if (chapterType != ChapterType.Normal)
				chapterStr = (chapterType == ChapterType.Difficult) ? "_N" : "_H";

			string levelIdStr = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);
			return string.Format(Constant.StagePath + "{0}/LevelConfig", stageLevel.id);
		}
	}

	public string AnimatorConfigPath
	{
		get
		{
			ChapterType chapterType = CurChapterType;

			string chapterStr = string.Empty;
			if (chapterType != ChapterType.Normal)
				chapterStr = (chapterType == ChapterType.Difficult) ? "_N" : "_H";

			string levelIdStr = string.Format("{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite ? "e" : string.Empty);

			return string.Format(Constant.StagePath + "{0}/AnimatorManager", stageLevel.id);
		}
	}

	public bool IsZombieLevel() 
	{
		return false;
	}

	/// <summary>
	/// 此关卡下玩家在载具
	/// </summary>
	/// <returns></returns>
	public bool IsInVehicleLevel()
	{
		return false;
	}
	
	/// <summary>
	/// Builds "Level" plus the two-digit chapter and index, with "e" when elite; e.g. 12341 gives
	/// "Level2334e".
	/// </summary>
	public string LeveFolderlName
	{
		get
		{
			return string.Format("Level{0}{1}{2}", CurChapterId.ToString("D2"), CurLevelIndex.ToString("D2"), IsElite? "e" : string.Empty);
		}
	}

	/// <summary>
	/// Takes the thousands and hundreds digits; e.g. 12345 % 10000 = 2345, and 2345 / 100 = 23.
	/// </summary>
	public int CurChapterId
	{
		get
		{
			return subLevelId % 10000 / 100;
		}
	}

	/// <summary>
	/// Uses only the thousands digit, which CurChapterId also includes; for 12345 this gives type
	/// 2.
	/// </summary>
	public ChapterType CurChapterType
	{
		get
		{
			return (ChapterType)(subLevelId % 10000 / 1000);
		}
	}

	/// <summary>
	/// Tens and hundreds digits, e.g. 12345 % 1000 = 345, and 345 / 10 = 34.
	/// </summary>
	public int CurLevelIndex
	{
		get
		{
			return subLevelId % 1000 / 10;
		}
	}

	public int CurLevelId
	{
		get
		{
			return subLevelId;
		}
	}

	public LevelType CurLevelType
	{
		get 
		{
			// The last digit is the level type, and a last digit of 1 also means IsElite.
			return (LevelType)(subLevelId % 10);	
		}
	}

	public bool IsElite
	{
		get
		{
			return subLevelId % 10 == 1;	
		}
	}

	public Stage CurStage
	{
		get{ return this.stage; }
	}

	/// <summary>
	/// Stores the id and stage before validating. It returns false when no StageLevel has that id,
	/// leaving bunkerConfig at its previous value.
	/// </summary>
	public bool SetSubLevelId(int levelId)
	{
		subLevelId = levelId;
		stage = StageManager.Instance.GetStageWithStageLevelId (subLevelId);
		stageLevel = DAO<StageLevel>.GetById (levelId) as StageLevel;

		if (stageLevel == null)
			return false;
			
		bunkerConfig = DAO<BunkerConfig>.GetById(stageLevel.lv_bunker) as BunkerConfig;
		return true;
	}

	public StageSelect GetStageSelect()
	{
		StageSelect ss = new StageSelect(CurChapterId, this.CurChapterType, CurLevelIndex, CurLevelType);
		return ss;
	}

	/// <summary>
	/// These bunker and barrel values all fall back to 0 when no bunker config is loaded.
	/// </summary>
	public int PlayerBunkerHp
	{
		get 
		{ 
			if(bunkerConfig == null)
				return 0;
			return bunkerConfig.iPlayerBunkerHP;
		}
	}

	
	public int EnemyBunkerHp
	{
		get	{ 
			if(bunkerConfig == null)
				return 0;
			return bunkerConfig.iEnemyBunkerHP;
		}
	}

	public int BarrelHp
	{
		get	{ 
			if(bunkerConfig == null)
				return 0;
			return bunkerConfig.iBarrelHP;
		}
	}
	
	public int BarrelDamage
	{
		get	{ 
			if(bunkerConfig == null)
				return 0;
			return bunkerConfig.iBarrelDemage;
		}
	}
}
