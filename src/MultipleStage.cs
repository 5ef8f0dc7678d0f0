/*
 * Holds one player's record for a multi-player stage level: Init copies the counters from a
 * T_PlayerMultipleStage row and loads the StageLevel and Stage configuration using the same stage
 * level id. IsWinned and Chapter then answer from those copied values.
 */
using UnityEngine;
using FrameWork;
using Outset;
public class MultipleStage
{
	public int         player_id=0;
	public int         stage_level_id=0;
	public int         count=0;
	public int         win=0;
	public int        lose=0;
	public T_PlayerMultipleStage TPlayerMultipleStageList = new T_PlayerMultipleStage();
    public StageLevel     MultipleStageLevel                 = new StageLevel();
    public Stage    _MultipleStage                 = new Stage();
	public MultipleStage ()//每个地图stage的数据
	{
		
	}
	public void Init(T_PlayerMultipleStage  Tps)//每个地图stage的数据
	{
		TPlayerMultipleStageList     = Tps;
		this.stage_level_id			 = Tps.Stage_Level_ID;
		this.count                   = Tps.Count;
		this.win                     = Tps.Count;
		this.lose                    = Tps.Count;
		MultipleStageLevel                = DAO<StageLevel>.GetById(this.stage_level_id);
		_MultipleStage                = DAO<Stage>.GetById(this.stage_level_id);
	}

	public bool IsWinned()
	{
		if (this.win<1) 
		{
			return false;		}
		else
		{
			return true;		}
	}
	/// <summary>
	/// Reads the StageLevel fetched in Init; before Init runs it reads from the empty default
	/// object.
	/// </summary>
	public int Chapter()
	{
		return MultipleStageLevel.chapter_id;
	}
}
