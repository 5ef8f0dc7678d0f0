/*
 * Simulates a player's heart rate for a sniper weapon, with tuning read from the "Pulse" and
 * "PulseEffect" data tables in Awake. Calls to HeartbeatValueReduce move RealHeartBeatValue, and
 * Update runs the handler for the current HeartSta. Those handlers mirror the value into
 * HeatBeatValue, clamp it and, through ChangState, reclassify it against nervousValue and
 * panicValue. Each state sets the sniper's reload-time multiplier and sway effect.
 * PlayerHoldBreath and PlayerHoldBreathEnd bracket a breath hold, during which the value stays in
 * a narrow random band around holdbreath.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Outset;
using SDK;

/// <summary>
/// 用于心跳管理的类
/// 作用：1、用与控制心跳，当然心跳的数值是从外部的表格中导入的数值
/// 2、与准星管理进行交互，当超过某个阈值时，将使得准星的发散比较大
/// 
/// </summary>
public class HeartBeatingManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the first Awake and after
    /// destruction.
    /// </summary>
    private static HeartBeatingManager _instance;

    public static HeartBeatingManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public int HeartBeatStart;
    public float HeartBeatOver;
    public HeartSta _hsta;
    /// <summary>
    /// The simulated value that every calculation changes; HeatBeatValue is the copy the state
    /// handlers publish each frame.
    /// </summary>
    public int RealHeartBeatValue;
    public int HeatBeatValue;

    [Tooltip("the Hegith Heatbeating Value")]
    public int HeightBeat;
    //心跳的值大于这个值时，射击出现密集区

    [Tooltip("theLowest Heatbrating Value")]
    public int LowBeat;
    //心跳值的最低下限

    public int Rsecond;
    /// <summary>
    /// Never read or written in the shown code.
    /// </summary>
    private float timer;

    [Tooltip("every 3 scend redcue hb value")]
    public float readuceValue = 3.0f;  //心跳值降低的数值

    [Tooltip("Stage2Left")]
    public int nervousValue = 11;  //阶段2的心跳值左侧边界
    [Tooltip("Stage3Left")]
    public int panicValue = 70;  //阶段3的心跳值边界
    

    [Tooltip("HoldBreathHeartBeating")]
    public int holdbreath = 5;  //憋气的时候的心跳值
    public float holdbreathWave = 2.0f;//憋气的时候的心跳值的Wave

    [Tooltip("WhenHoldBreathEndtheHeartbeatingValueChangeTo")]
    public float breathendValue = 50;//憋气结束时心跳值回到什么值
	private float hbendchangSpeed;//憋气结束时的改变速度
	[Tooltip("WhenHoldBraetnEnd,HowLongWillTheHeartValueUp")]
	public float hbendUptime = 1.0f;//憋气结束时心跳值有一段时间的增加，这里指的增加持续时间
	[Tooltip("WhenHoldBraetnEnd,HowMuchWillTheHeartValueUp")]
	public int hbendUpValue = 30;//憋气结束是心跳值增加的上限
	

    /// <summary>
    /// 进行心跳的初始化
    /// </summary>
    private void Awake()
    {

        _instance = this;

        // Rows are read by position, so the table's row order fixes the meaning of each entry;
        // rows 3, 7 and 10 hold percentages and are divided by 100.
        List<Pulse> pulse = DAO<Pulse>.GetAllInfos("Pulse");
        HeightBeat = pulse[0].value;
        LowBeat = pulse[1].value;
        Rsecond = pulse[2].value;
        float readvaue = pulse[3].value / 100.0f;
        readuceValue = readvaue;
        nervousValue = pulse[4].value;
        panicValue = pulse[5].value;
        holdbreath = pulse[6].value;
        float hbw = pulse[7].value / 100.0f;
        holdbreathWave = hbw;
        hbendUptime = pulse[8].value;
        hbendUpValue = pulse[9].value;
        float wavev = pulse[10].value / 100.0f;
        wave = wavev;
        // Example: holdbreath 5 with holdbreathWave 0.2 gives breathlow 4 and breathhigh 6.
        breathlow = Mathf.RoundToInt((float)holdbreath * (1.0f - holdbreathWave));
        breathhigh = Mathf.RoundToInt((float)holdbreath * (1.0f + holdbreathWave));

        _hsta = HeartSta.Clam;
        List<PulseEffect> pulseEffect = DAO<PulseEffect>.GetAllInfos("PulseEffect");
        if (pulseEffect.Count > 0)
        {
            for (int i = 0; i < pulseEffect.Count; i++)
                PulseEffectDict.Add(pulseEffect[i].id, pulseEffect[i]);
        }

        // Effects are keyed by the state's integer value plus one; if that id is missing,
        // TryGetValue leaves _curPulseEffect null.
        PulseEffectDict.TryGetValue((int)_hsta + 1, out _curPulseEffect);
    }

    public PulseEffect CurPulseEffect
    {
        get { return _curPulseEffect; }
    }
    private Dictionary<int, PulseEffect> PulseEffectDict = new Dictionary<int, PulseEffect>();
    private PulseEffect _curPulseEffect = new PulseEffect();
	private float wave;

	/// <summary>
	/// 使得心跳值减少的方法
	/// 参考上面的值，都是从外部的数值表格中获得的 Server_Combat_Pulse
	/// </summary>
	public void HeartbeatValueReduce()
	{
		// isHb stays true from PlayerHoldBreath until HoldUpEnd runs, so the breath band also
		// covers the hbendUptime delay after the hold ends.
		if (!isHb)
		{
		//只有当不是在憋气的状态下，心跳的值才会处于正常的变化状态
			//首先判断当前心跳的值是否等于最小值，如果大于等于最小值，则进入到心跳值的变化中
			if (RealHeartBeatValue <= LowBeat * (1.0f + wave))
			{
				//保持在最小值到1.3倍最小值之间的状态
				RealHeartBeatValue = Mathf.RoundToInt(UnityEngine.Random.Range(
				                                                              Mathf.RoundToInt(LowBeat * (1.0f - wave)),
				                                                              Mathf.RoundToInt(LowBeat * (1.0f + wave))
				                                                              ));

			}
			else
			{
				//心跳的变化为现实的心跳值的上下浮动（上下浮动的比例为数值表中给出），
				//然后上下浮动应该以 readuceValue为0.1为例
				//当前心跳值的90%（1.1%）和当前心跳值的105%， 除于3
                
                RealHeartBeatValue -= Mathf.RoundToInt(((randomAddOrReduce() ? (1.0f - wave) : (1.0f + wave)) * readuceValue) * RealHeartBeatValue);
			}

		}
		else
		{
			//处于憋气时的心跳值的随机变化

			RealHeartBeatValue = Mathf.RoundToInt(UnityEngine.Random.Range(
			                                                              breathlow,
			                                                              breathhigh
			                                                            ));

		}
	}
    private bool isHb;
	private int breathlow;
	private int breathhigh;
    public bool randomAddOrReduce()
    {
        // Yields 0 to 99, so 51 of the 100 outcomes return true.
        int a = UnityEngine.Random.Range(0, 100);
        if( a <= 50)
        {
            return true;
        }
        return false;
    }

    public void SetHeartSta(HeartSta sta)
    {
        _hsta = sta;
    }

    /// <summary>
    /// 每帧进行心跳状态的切换
    /// </summary>
    void Update()
    {
        // No heart logic runs until the PVE UI manager exists.
        if (null == PVEUIManager.Instance)
            return;

        switch (_hsta)
        {
            case HeartSta.Clam:
                HeartClam();
                break;

            case HeartSta.Nervous:
                HeartNervous();
                break;

            case HeartSta.Panic:
                HeartPanic();
                break;

            case HeartSta.HoldBreath:
                HoldBreath();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// 平静状态下的心跳逻辑
    /// </summary>
    public void HeartClam()
    {
        HeatBeatValue = RealHeartBeatValue;
        if (HeatBeatValue <= LowBeat)
        {
            HeatBeatValue = LowBeat;
        }

		if (RealHeartBeatValue <= LowBeat )
		{
			RealHeartBeatValue = LowBeat;
		}
		ChangState();



    }


    /// <summary>
    /// Rechecks the thresholds after every Calm, Nervous or Panic frame. A value at most
    /// nervousValue is Calm with reload 1, a value up to panicValue is Nervous with reload 0.9, and
    /// anything higher is Panic, which leaves the reload multiplier untouched. A negative value
    /// matches no branch, so the state stays as it is.
    /// </summary>
    void ChangState()
    {
		if (ActorManager.Instance.LocalPlayer != null)
		{
			// The player is cached in a field, so when LocalPlayer is null the previously found
			// player is used.
			player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
		}
		if (player == null || player._weaponManager.MasterWeapon == null)
		{
			return;
		}
		if (RealHeartBeatValue <= nervousValue && RealHeartBeatValue >= 0 )
		{
			(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResertReloadTime(1f);
			_hsta = HeartSta.Clam;
			PulseEffectDict.TryGetValue((int)(_hsta+1),out _curPulseEffect);
			(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResretWaggle(_curPulseEffect);
		}
		else if (RealHeartBeatValue > nervousValue && RealHeartBeatValue <= panicValue)
		{
			(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResertReloadTime(0.9f);
			_hsta = HeartSta.Nervous;
			PulseEffectDict.TryGetValue((int)(_hsta+1),out _curPulseEffect);
			(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResretWaggle(_curPulseEffect);
		}
		else if (RealHeartBeatValue > panicValue)
		{
			_hsta = HeartSta.Panic;
			PulseEffectDict.TryGetValue((int)(_hsta+1),out _curPulseEffect);
			(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResretWaggle(_curPulseEffect);
		}
            
    }
    /// <summary>
    /// 心跳状态条件为Nervous下执行的伪代码
    /// </summary>
    private void HeartNervous()
    {
        HeatBeatValue = RealHeartBeatValue;
		ChangState();


    }
	private AIPlayerBase player;

    /// <summary>
    /// 心跳状态条件为Panic下执行的伪代码逻辑
    /// </summary>
    public void HeartPanic()
    {
        HeatBeatValue = RealHeartBeatValue;
        // Caps the value at HeightBeat, but only while in Panic.
        if (RealHeartBeatValue >= HeightBeat)
        {
            RealHeartBeatValue = HeightBeat;

        }
		ChangState();

    }


    private bool IsRanHB; //当前状态是否已经进入了憋气状态
    /// <summary>
    /// 憋气状态执行的伪代码逻辑
    /// 此时的心跳值是一定值，然后会根据心跳值的变化选择外出范围
    /// 
    /// </summary>
    private void HoldBreath()
    {
        // IsRanHB makes this setup run once per breath hold; PlayerHoldBreathEnd clears it so the
        // next hold sets up again.
        if (!IsRanHB)
        {
            RealHeartBeatValue = holdbreath;
			player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
			// _hsta is HoldBreath here, so this selects the breath-hold sway effect.
			PulseEffectDict.TryGetValue((int)(_hsta+1),out _curPulseEffect);
			// WhichHeartSta classifies the holdbreath value just assigned, so the reload
			// multiplier depends on which threshold band holdbreath falls into, not on the rate
			// before holding.
			switch (this.WhichHeartSta())
			{
				case HeartSta.Clam:
					(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResertReloadTime(1f);
					break;
				case HeartSta.Nervous:
					(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResertReloadTime(0.9f);
					break;
				case HeartSta.Panic:
					(player._weaponManager.MasterWeapon as Weapon_Snipe).HbResertReloadTime(0.8f);
					break;
				case HeartSta.HoldBreath:
					break;
				default:
					break;
			}
            IsRanHB = true;

        }
        this.HeatBeatValue = RealHeartBeatValue;

    }

    /// <summary>
    /// 使用是心跳变为憋气
    /// </summary>
    public void PlayerHoldBreath()
    {
        this.SetHeartSta(HeartSta.HoldBreath);
        isHb = true;
    }

    /// <summary>
    /// 结束憋气
    /// </summary>
    public void PlayerHoldBreathEnd()
    {
        // The state is chosen from the value at release, which is still inside the breath band.
        this.SetHeartSta(this.WhichHeartSta());
        IsRanHB = false;

		// Invoke looks HoldUpEnd up by name, so renaming that method silently stops the post-hold
		// jump.
		Invoke("HoldUpEnd", hbendUptime);

    }

    private void HoldUpEnd()
    {
        // Jumps the value to hbendUpValue and resumes normal reduction; the next frame's
        // ChangState reclassifies it.
        RealHeartBeatValue = hbendUpValue;
        isHb = false;
    }

    /// <summary>
    /// 获取随机的心跳值，范围为固定值
    ///  a,b
    /// </summary>
    public void RandomChangeHeatBeating( int a,  int b)
    {
        
        // The integer Random.Range excludes b, so the change is from a to b-1. The cap applies to
        // RealHeartBeatValue, while the LowBeat floor only adjusts HeatBeatValue.
        RealHeartBeatValue = RealHeartBeatValue + UnityEngine.Random.Range(a,b);
        if(HeatBeatValue <= LowBeat)
        {
            HeatBeatValue = LowBeat;
        }

        if( RealHeartBeatValue >= HeightBeat)
        {
            RealHeartBeatValue = HeightBeat;
        }
    }

    public void RadomValueWithRange(int a, float b, int c)
    {

    }

    public void ChangeHeatBeating(int a)
    {
    }

    public HeartSta WhichHeartSta()
    {
        // Unlike ChangState, this classifies negative values as Calm.
        if(RealHeartBeatValue <= nervousValue)
        {
            return HeartSta.Clam;
        }
        else if(RealHeartBeatValue > nervousValue && RealHeartBeatValue <= panicValue)
        {
            return HeartSta.Nervous;
        }
        else
        {
            return HeartSta.Panic;
        }
    }

    public void OnDestroy()
    {
        // Stops any pending Invoke of HeartbeatValueReduce; a pending HoldUpEnd is not cancelled
        // here.
        CancelInvoke("HeartbeatValueReduce");
        _instance = null;
    }
}
