using System.Collections.Generic;
using UnityEngine;
using Outset;

/// <summary>
/// Base of every unit that can be hit: hit points, config data, and the AI and UI agents on the
/// same object.
/// </summary>
public class Pawn : MonoBehaviour
{
    /// <summary>
    /// Enemy units alive in the level; the AI agents add and remove themselves.
    /// </summary>
    public static List<Pawn> AlivedPawns = new List<Pawn>();

    public SPawnType Type;

    // Point close-up cameras look at; the transform itself when unset.
    public Transform HitTransform;

    [HideInInspector]
    public float _defaultHitPoint;

    public HitPoint _hitPoint = new HitPoint();

    [HideInInspector]
    public Collider[] _colliders = new Collider[0];

    [HideInInspector]
    public AIAgent _aiAgent;

    protected UIAgent _uiAgent;

    // Reward factors applied when this unit is killed.
    protected float _scoreFactor = 1f;
    protected float _goldFactor = 1f;
    protected float _diamondFactor = 1f;

    private ActorData _configData;

    private Transform _cachedTr;

    public Transform cachedTr
    {
        get
        {
            if (_cachedTr == null)
            {
                _cachedTr = transform;
            }
            return _cachedTr;
        }
    }

    public ActorData ConfigData
    {
        get { return _configData; }
        set { _configData = value; }
    }

    public AIAgent AIAgent
    {
        get { return _aiAgent; }
    }

    public UIAgent SelfUIAgent
    {
        get { return _uiAgent; }
    }

    public bool IsAlived
    {
        get { return _hitPoint.Value > 0; }
    }

    public float HpPercent
    {
        get { return _hitPoint.Max > 0 ? _hitPoint.Value / _hitPoint.Max : 0f; }
    }

    /// <summary>
    /// The HFlagType bits of the agent, for SearchUnitFilter.
    /// </summary>
    public int Flag
    {
        get
        {
            int flag = 0;
            AIBehaviorAgent agent = _aiAgent as AIBehaviorAgent;
            if (agent != null && agent.flags != null)
            {
                for (int i = 0; i < agent.flags.Length; i++)
                {
                    flag |= (int)agent.flags[i];
                }
            }
            return flag;
        }
    }

    protected virtual void Awake()
    {
        _aiAgent = GetComponent<AIAgent>();
        _uiAgent = GetComponent<UIAgent>();
        if (HitTransform == null)
        {
            HitTransform = transform;
        }
    }

    public virtual void InitWithData(ActorData data)
    {
        ConfigData = data;
        LoadData();
    }

    /// <summary>
    /// Starts full health from ConfigData.hp.
    /// </summary>
    public void LoadData()
    {
        _defaultHitPoint = ConfigData.hp;
        _hitPoint.Init(0, _defaultHitPoint, _defaultHitPoint, _defaultHitPoint);
    }

    /// <summary>
    /// Adds a signed change to the hit points and returns the new value.
    /// </summary>
    public float HPChange(float offset)
    {
        float value = _hitPoint.AddOffset(offset);
        if (_uiAgent != null && _defaultHitPoint > 0)
        {
            _uiAgent.UpdateHPProgress(value / _defaultHitPoint);
        }
        return value;
    }

    /// <summary>
    /// Brings the unit into play: its AI agent is started.
    /// </summary>
    public virtual void Spawn()
    {
        if (_aiAgent != null)
        {
            _aiAgent.ActiveAI(true);
        }
    }

    public virtual void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        if (!IsAlived)
        {
            return;
        }
        HPChange(-damage);
        if (!IsAlived)
        {
            OnDead();
        }
    }

    public virtual void OnDead()
    {
        AlivedPawns.Remove(this);
        if (_aiAgent != null)
        {
            _aiAgent.OnDie();
        }
    }

    /// <summary>
    /// Kills the unit at once, as a suicide; it leaves AlivedPawns.
    /// </summary>
    public void killSelf()
    {
        AlivedPawns.Remove(this);
        if (!IsAlived)
        {
            return;
        }
        _hitPoint.SetMinValue(0);
        _hitPoint.AddOffset(-_hitPoint.Value);
        if (_aiAgent != null)
        {
            _aiAgent.OnDie(true);
        }
        else
        {
            OnDead();
        }
    }

    public virtual float focusParticleScale()
    {
        return 1f;
    }

    /// <summary>
    /// A body point to aim at; the hit transform when the unit has no such part.
    /// </summary>
    public virtual Transform GetPosByBodyPart(BodyPart part)
    {
        return HitTransform != null ? HitTransform : transform;
    }

    public void ShowHPBar()
    {
        if (_uiAgent != null)
        {
            _uiAgent.ShowPanel();
        }
    }

    public void HideHPBar()
    {
        if (_uiAgent != null)
        {
            _uiAgent.HidePanel(false);
        }
    }
}
