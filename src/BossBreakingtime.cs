using UnityEngine;
using UnityEngine.UI;

public class BossBreakingTime : MonoBehaviour
{
    public Image BossBT;
    public Text BossBTT;
    private float _breakingTime;
    private float _breakingTimeValue;
    private bool brekAc=false;
    public delegate void EventHandler(float BrekingTime,bool activate);

    /// <summary>
    /// Static, so whoever raises the event reaches every subscribed instance without holding a
    /// reference.
    /// </summary>
    public static EventHandler GetBrekingTime;


    private void Start()
    {
        GetBrekingTime += new EventHandler(CalculateBreakingTime);
    }

    /// <summary>
    /// Named Destroy rather than OnDestroy, so Unity never calls it directly; OnDestroy calls it
    /// to remove the handler.
    /// </summary>
    private void Destroy()
    {
        GetBrekingTime -= CalculateBreakingTime;
    }

    private void OnDestroy()
    {
        Destroy();
    }

    private void Update()
    {
       
    }



    public void CalculateBreakingTime(float BrekingTime,bool activate)
    {
        brekAc = activate;
        _breakingTime = BrekingTime;
        _breakingTimeValue = BrekingTime;
       
    }


}
