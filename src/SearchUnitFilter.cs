/*
 * Filters Pawns by bit flags. Init ORs the configured include and exclude HFlagType values into
 * two masks. FilterUnits keeps a Pawn only if its Flag shares a bit with the include mask and none
 * with the exclude mask, so Init must run first.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SearchUnitFilter
{
    /// <summary>
    /// 搜索包含标签
    /// </summary>
    public HFlagType[] includeFlags;
    private int includeFlag;
    /// <summary>
    /// 搜索排除标签
    /// </summary>
    public HFlagType[] excludeFlags;
    private int excludeFlag;


    public void Init()
    {
        includeFlag = 0;
        for (int i = 0; i < includeFlags.Length; i++)
        {
            includeFlag |= (int)includeFlags[i];
        }

        excludeFlag = 0;
        for (int i = 0; i < excludeFlags.Length; i++)
        {
            excludeFlag |= (int)excludeFlags[i];
        }
    }

    /// <summary>
    /// 单位筛选: 符合搜寻需求的单位
    /// </summary>
    public List<Pawn> FilterUnits(List<Pawn> objs)
    {
        List<Pawn> finalUnits = new List<Pawn>();
        
        for (int i = 0; i < objs.Count; i++)
        {
            //判断是否符合搜索内容
            if ((objs[i].Flag & includeFlag) > 0 && (objs[i].Flag & excludeFlag) == 0)
            {
                finalUnits.Add(objs[i]);
            }
        }
        return finalUnits;
    }
}
