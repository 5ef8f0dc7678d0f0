using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Outset;

/// <summary>
/// A soldier-like pawn: body bones, carried skills, strike (stagger) state, invincibility and the
/// material effects of the model. Hits go on to its AI agent.
/// </summary>
public class ActionController : Pawn
{
    // Bones the weapons, props and effects attach to.
    public Transform _head;
    public Transform _spine;
    public Transform _hand;
    public Transform _leftHand;
    public Transform _back;
    public Transform skillPoint;
    public Transform Chest;

    public SkinnedMeshRenderer skm;

    [HideInInspector]
    public AniAgent _aniAgent;

    [HideInInspector]
    public RagdollAgent _ragdollAgent;

    [HideInInspector]
    public float LastKillTime;

    [HideInInspector]
    public bool lastisheadshoot;

    // Skills carried in battle, by skill id.
    public Dictionary<int, EquipSkill> SkillMap = new Dictionary<int, EquipSkill>();

    private bool _invincible;
    private float _invincibleEndTime = -1f;
    private float _strickValue;
    private float _strickEndTime;
    private bool _isStricked;


    public bool IsInvincible
    {
        get { return _invincible && (_invincibleEndTime < 0 || Time.time < _invincibleEndTime); }
    }

    public bool IsStricked
    {
        get
        {
            if (_isStricked && Time.time >= _strickEndTime)
            {
                RecoverStrick();
            }
            return _isStricked;
        }
    }

    public int HP
    {
        get { return (int)_hitPoint.Value; }
        set { _hitPoint.AddOffset(value - _hitPoint.Value); }
    }

    protected override void Awake()
    {
        base.Awake();
        _aniAgent = GetComponent<AniAgent>();
        _ragdollAgent = GetComponent<RagdollAgent>();
        if (skm == null)
        {
            skm = GetComponentInChildren<SkinnedMeshRenderer>();
        }
        InitBodyParts();
        EventDispatcher.RegEvent("Battle_EnemyEnableXray", OnEnemyEnableXray);
    }

    protected virtual void OnDestroy()
    {
        EventDispatcher.UnRegEvent("Battle_EnemyEnableXray", OnEnemyEnableXray);
    }

    // Every HitTriggerAgent under the pawn is one of its hit colliders.
    private void InitBodyParts()
    {
        HitTriggerAgent[] bodies = GetComponentsInChildren<HitTriggerAgent>();
        List<Collider> colliders = new List<Collider>();
        for (int i = 0; i < bodies.Length; i++)
        {
            bodies[i].SetOwnerPawn(this);
            Collider col = bodies[i].GetComponent<Collider>();
            if (col != null)
            {
                colliders.Add(col);
            }
        }
        _colliders = colliders.ToArray();
    }

    public override void InitWithData(ActorData data)
    {
        base.InitWithData(data);
        SkillMap.Clear();
        if (data.skills != null)
        {
            for (int i = 0; i < data.skills.Count; i++)
            {
                SkillMap[data.skills[i].skillId] = data.skills[i];
            }
        }
        _strickValue = data.st;
        _isStricked = false;
    }

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        if (_aiAgent == null)
        {
            base.OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit);
            return;
        }
        // The attacker's strike rides along with the damage.
        StrikeType strick = StrikeType.None;
        float addStrike = 0f;
        if (targ != null && targ.ConfigData != null && targ.ConfigData.strick != null)
        {
            strick = targ.ConfigData.strick.sType;
            addStrike = targ.ConfigData.strick.sValue * targ.ConfigData.strick.sValueFactor;
        }
        _aiAgent.OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit, strick, addStrike, false);
    }

    /// <summary>
    /// Adds a signed change to the hit points; damage is ignored while invincible.
    /// </summary>
    public void TakeDamage(Pawn attack, float offset)
    {
        if (offset < 0 && IsInvincible)
        {
            return;
        }
        HPChange(offset);
    }

    /// <summary>
    /// Takes strike points off the stagger meter (offset is negative); at zero the pawn is
    /// stricked for the configured duration.
    /// </summary>
    public void TakeStrike(Pawn attack, float offset, StrikeType type)
    {
        if (type == StrikeType.None || offset >= 0 || ConfigData == null || ConfigData.strick == null || _isStricked)
        {
            return;
        }
        _strickValue += offset;
        if (_strickValue <= 0)
        {
            _isStricked = true;
            _strickEndTime = Time.time + ConfigData.strick.sDuration;
        }
    }

    public void RecoverStrick()
    {
        _isStricked = false;
        _strickValue = ConfigData != null ? ConfigData.st : 0;
    }

    public void SetInvincible(bool invincible = true, float duration = 0f)
    {
        _invincible = invincible;
        _invincibleEndTime = duration > 0 ? Time.time + duration : -1f;
    }

    public Transform HoldPoints(WeaponHoldType hand)
    {
        return hand == WeaponHoldType.LeftHand ? _leftHand : _hand;
    }

    public Vector3 GetHeadPostion()
    {
        return _head != null ? _head.position : transform.position;
    }

    public override Transform GetPosByBodyPart(BodyPart part)
    {
        switch (part)
        {
            case BodyPart.HEAD:
                return _head != null ? _head : transform;
            case BodyPart.CHEST:
            case BodyPart.AIMING_POINT1:
                return Chest != null ? Chest : (_spine != null ? _spine : transform);
            case BodyPart.AIMING_POINT2:
                return _spine != null ? _spine : transform;
            case BodyPart.WEAPON:
                return _hand != null ? _hand : transform;
            default:
                return transform;
        }
    }

    /// <summary>
    /// A skill picked up in battle: one more use, or a new entry.
    /// </summary>
    public void PickedUpSkill(int skillId, int count)
    {
        EquipSkill skill;
        if (!SkillMap.TryGetValue(skillId, out skill))
        {
            skill = new EquipSkill(0, skillId, 0);
            SkillMap[skillId] = skill;
            ConfigData.skills.Add(skill);
        }
        for (int i = 0; i < count; i++)
        {
            skill.Pick();
        }
    }

    /// <summary>
    /// Gives the tutorial's skill of a type, with count uses; a tutorial skill is known by its
    /// type.
    /// </summary>
    public void TutorialUpSkill(int skillType, int count)
    {
        EquipSkill skill = new EquipSkill(skillType, skillType, count);
        SkillMap[skill.skillId] = skill;
        ConfigData.skills.Add(skill);
    }

    // Calls the named method on every behaviour of the pawn, as Unity's SendMessage does.
    public void Send(string msgName, object[] attach)
    {
        MonoBehaviour[] behaviours = GetComponents<MonoBehaviour>();
        for (int i = 0; i < behaviours.Length; i++)
        {
            MethodInfo method = behaviours[i].GetType().GetMethod(msgName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(object[]) }, null);
            if (method != null)
            {
                method.Invoke(behaviours[i], new object[] { attach });
            }
        }
    }

    public void SetMaterial(string path, int number)
    {
        Material mat = ResUtil.GetOneMatByModles(path, number);
        if (skm != null && mat != null)
        {
            skm.material = mat;
        }
    }

    public void RandomMaterial(string clothes, int number)
    {
        Material mat = ResUtil.GetRandomMatByModles(clothes, number);
        if (skm != null && mat != null)
        {
            skm.material = mat;
        }
    }

    // The x-ray pass that shows the unit through walls: 1 on, 0 off.
    public void SelfXray(int value)
    {
        if (skm != null && skm.material != null)
        {
            skm.material.SetFloat("_Xray", value);
        }
    }

    private object[] OnEnemyEnableXray(bool hasCallBack, object[] options)
    {
        if (_aiAgent != null && _aiAgent._groupId == GROUP_ID.Enemy && IsAlived)
        {
            SelfXray(options != null && options.Length > 0 ? Convert.ToInt32(options[0]) : 1);
        }
        return null;
    }

    // The spawn outline, coloured by the config's Color index.
    public void SelfBlurEffect(int color)
    {
        if (skm != null && skm.material != null)
        {
            skm.material.SetColor("_OutlineColor", OutlineColor(color));
            skm.material.SetFloat("_Outline", color > 0 ? 1f : 0f);
        }
    }

    // Ends the spawn effect some seconds after the spawn.
    public void WaitScendLater(int color)
    {
        SelfXray(0);
        DeadCancleOutline();
    }

    public void DeadCancleOutline()
    {
        if (skm != null && skm.material != null)
        {
            skm.material.SetFloat("_Outline", 0f);
        }
    }

    private static Color OutlineColor(int color)
    {
        switch (color)
        {
            case 1:
                return Color.red;
            case 2:
                return Color.yellow;
            case 3:
                return Color.blue;
            default:
                return Color.white;
        }
    }
}
