/*
 * Plain holder of free-purchase state: a flag, the last buy time, counts, a duration and a cap.
 */
using UnityEngine;

public class FreeBuyData
{
    public bool isFree;
    public int lastBuyTime;
    public int boughtTimes;
    public int freeDuration;
    public int maxFreeTimes;
}
