/*
 * Pairs an OnlineReward with its OnlineState so both can be passed around as one value.
 */
using UnityEngine;
using Outset;

public class OnlineRewardData{
    public OnlineReward OnlineR;
    public OnlineState OnlineState;
    public OnlineRewardData(OnlineReward _OnlineR, OnlineState _OnlineState) 
    {
        this.OnlineR = _OnlineR;
        this.OnlineState = _OnlineState;
    }
}
