/*
 * Identifies a chosen stage by chapter index and type plus level index and type; Default picks
 * chapter 1 and level 1, both of Normal type.
 */
using UnityEngine;

public struct StageSelect
{
    public int cIndex;
    public ChapterType cType;
    public int lIndex;
    public LevelType lType;

    public StageSelect(int chapterIndex, ChapterType chapterType,
        int levelIndex, LevelType levelType)
    {
        this.cIndex = chapterIndex;
        this.cType = chapterType;
        this.lIndex = levelIndex;
        this.lType = levelType;
    }

    public static StageSelect Default
    {
        get { return new StageSelect(1, ChapterType.Normal, 1, LevelType.Normal); }
    }
}
