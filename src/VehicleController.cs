/*
 * Pawn controller for a vehicle: it links the Vehicle agent, move agent, UI and audio, turns table
 * data into stats, and handles damage, death and passenger release. InitWithData sets the default
 * hit points that the health bar divides by. The first attack-start event speeds the vehicle up
 * once. A kill is reported to the game manager, then OnDead disables movement, swaps in the crash
 * mesh and destroys the object two minutes later.
 */
using UnityEngine;
using Outset;

public class VehicleController : Pawn
{
    public bool showCrashEffect = true;

    public bool canBeShotByBullet = true;

    public GameObject crashEffect;
    public GameObject BombEffect;
    public GameObject normalMesh;
    public GameObject crashMesh;
	public AudioClip crashSound;
    public AudioClip moveSound;
    protected Vehicle _vehicle;
    protected AudioSource _audioSource;
    private GameObject hurtEffect;
    protected VehicleMoveAgent _moveAgent;

	public Vehicle vehicle
	{
        get { return _vehicle; }
    }

    protected override void Awake()
    {
        base.Awake();

        _vehicle = GetComponent<Vehicle>();
        //set owner aiAgent
        _aiAgent = _vehicle;
        //set owner move agent
        _moveAgent = GetComponent<VehicleMoveAgent>();
        _uiAgent = GetComponent<UIAgent>();
        _audioSource = GetComponent<AudioSource>();

        InitBodyPart();

        // Handled once: the handler speeds the vehicle up and then unregisters itself, and
        // OnDestroy also unregisters in case the event never fired.
        EventDispatcher.RegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
    }

    private object[] OnAttackStartEvent(bool hasCallBack, object[] options)
    {
        _moveAgent.SpeedUp();
        EventDispatcher.UnRegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
		return null;
    }

    private void InitBodyPart()
    {
        // Each HitTriggerAgent child gets this pawn as its owner and adds its collider, in the
        // same order.
        HitTriggerAgent[] bodies = GetComponentsInChildren<HitTriggerAgent>();
        _colliders = new Collider[bodies.Length];
        for (int i = 0; i < _colliders.Length; ++i)
        {
            bodies[i].SetOwnerPawn(this);
            _colliders[i] = bodies[i].GetComponent<Collider>();
            Assert.Be(_colliders[i] != null, "some bone declar HitTrggerAgent but not have Collider");
        }
    }
    public override float focusParticleScale()
    {
        return 5f;
    }
    public void InitWithData(ActorData data, VehicleInfo info,int incLevel)
    {
        this.ConfigData = data;
        VehicleBase vehBase = DAO<VehicleBase>.GetById(info.iAttrType);
        Assert.Be(vehBase != null, string.Format("invalid vehicle type id : {0}" ,info.iAttrType));

        // The level is the base level plus the increment, kept at 1 or more; for example, 2 + (-5)
        // gives 1.
        int level = info.iLevel + incLevel;
        level = level < 1 ? 1 : level;

        data.id = info.id;

        data.speedUp = info.speedUp;

        data.speed = info.fMoveSpeed;
        data.level = level;
        // Truncated to int; for example, base 1000, growth 100, level 3 and factor 1.5 give (1000
        // + 300) * 1.5 = 1950.
        data.hp = (int)((vehBase.iBaseHP + vehBase.iGrowHP * level) * info.fHealthFactor);
        data.name = info.szDisplayName;

        data.weaponDamage = (int)((vehBase.iBaseDamage + vehBase.iGrowDamage * level) * info.fDamageFactor);
        // Armor grows with level but has no per-vehicle factor; the hit percent stays a float here
        // and is truncated when the weapon is set up.
        data.armor = vehBase.iBaseArmor + vehBase.iGrowArmor * level;
        data.aiHitPercent = vehBase.iHitRate * info.fHitRateFactor;

        //设置车的武器
        data.botWeaponIds = new int[] { info.iMainWeaponResId };


        _scoreFactor = info.fRewardScoreFactor;
        _goldFactor = info.fRewardGoldFactor;
        _diamondFactor = info.fRewardDiamondFactor;

        //添加Mat
        data.carclothes = info.Clothes;
        data.tag = info.iTag;

        _defaultHitPoint = data.hp;
        // Health starts from the computed value, which also becomes the reference for the health
        // bar.
        _hitPoint.Init(0, _defaultHitPoint, _defaultHitPoint, _defaultHitPoint);
        //更换材质
        if (data.carclothes != 0)
            VehicleGetMat(data.carclothes);

        LevelCloseUpEventTrigger trigger = this.gameObject.GetComponent<LevelCloseUpEventTrigger>();
        //设置移动镜头
        if (info.iIsShowCamera == 1)
        {
            if (trigger == null)
            {
                trigger = this.gameObject.AddComponent<LevelCloseUpEventTrigger>();
            }
            if (trigger != null)
                trigger.enabled = true;
            trigger.delayTime = info.fShowCameraTime;
            trigger.tipText = info.szShowCameraText;
            trigger.isDisplayTipText = trigger.tipText.Length > 0;
            trigger.cutscenesDuration = 4.0f;
            trigger.blendInTime = 1.0f;
            trigger.blendOutTime = 1.0f;
            trigger.tipTextDuiation = 4.0f;
            trigger.distanceScale = 1f;
            trigger.cutscenesFov = 15f;
            trigger.minDistance = 20f;
            trigger.minCutscenesEndFov = 15f;
            trigger.cameraSpeed = 200f;
            trigger.gameEventTimeScale = 0.5f;
            trigger.fovModules = 1f;
        }
    }

    /// <summary>
    /// Spawning only activates the AI on the Vehicle component.
    /// </summary>
    public override void Spawn()
    {
        this.GetComponent<Vehicle>().ActiveAI(true);
    }

    public void PopupPassengers()
    {
        // Passengers leave after a 0.1 s delay; Invoke finds PopUpPassenger by name.
        Invoke("PopUpPassenger", 0.1f);
    }

	public override void OnHit(Pawn targ,float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type,GameObject hitPart, bool isCrit = false)
	{
        // The speed-up happens on every hit, including hits on a dead vehicle.
        _moveAgent.SpeedUp();
        if (!IsAlived)
        {
            return;
        }

        // With canBeShotByBullet off, only bomb attackers deal damage.
        if (!canBeShotByBullet && !(targ is BombActionController))
        {
            return;
        }
       

		// Damage is truncated before it is negated; for example, 12.9 removes 12.
		float old = ChangeHP((int)-damage);
		_uiAgent.UpdateHPProgress(old / _defaultHitPoint);

        // The smoke effect spawns once, on the first hit that leaves health at or below half, and
        // is parented one unit above the vehicle's origin.
        if (showCrashEffect && (hurtEffect == null) && crashEffect != null)
        {
            if (HpPercent <= 0.5f)
            {
                hurtEffect = PoolUtils.Spawn(crashEffect, EPoolType.Effect);
                hurtEffect.transform.SetParent(transform);
                hurtEffect.transform.localPosition = Vector3.zero + new Vector3(0, 1f, 0);
            }
        }

		// Checked again so that only the hit that ended the vehicle's life reports the kill.
		if (!IsAlived)
		{
			FrameWork.Singleton<PVEGameManager>.Instance.OnKilled(targ._aiAgent, this, type, hitPoint);

			OnDead();
		}
	}

	public override void OnDead()
	{
        if (_moveAgent != null)
        {
            _moveAgent.Disable();
        }

        if (normalMesh != null && crashMesh != null)
        {
            normalMesh.SetActive(false);
            crashMesh.SetActive(true);
        }

        if (_uiAgent != null)
        {
            _uiAgent.HidePanel(true);
        }

        if (Pawn.AlivedPawns.Contains(this))
        {
            Pawn.AlivedPawns.Remove(this);
        }

		TaskLevel.Instance.OnAIDead(this.gameObject);
        PVECameraController.Instance.ShakeCamera(6, 0.5f, 6, 0.7f);

        if (vehicle._weaponManager != null && vehicle._weaponManager.MasterWeapon != null)
        {
            vehicle._weaponManager.MasterWeapon.gameObject.SetActive(false);
        }

        PlayCrashAudio();

        // The wreck stays for 120 seconds before Disapear destroys it.
        Invoke("Disapear", 120);
    }

    /// <summary>
    /// Replaces the looping move sound with a single play of the crash sound.
    /// </summary>
    public virtual void PlayCrashAudio()
    {
        if (_audioSource != null)
        {
            _audioSource.Stop();
            _audioSource.clip = crashSound;
            _audioSource.loop = false;
            _audioSource.Play();
        }
        else
        {
            Debug.LogWarning("there is no audio source on this vehicle!!!!!");
        }
    }

    public virtual void PlayMoveAudio()
    {
        if (_audioSource != null)
        {
            _audioSource.clip = moveSound;
            _audioSource.loop = true;
            _audioSource.Play();
        }
        else
        {
            Debug.LogWarning("there is no audio source on this vehicle!!!!!");
        }
    }

    protected virtual void Disapear()
    {
        GameObject.Destroy(this.gameObject);
    }

	private void OnDestroy()
	{
		EventDispatcher.UnRegEvent(EventKeys.OnAttackStart.ToString(), OnAttackStartEvent);
	}

	/// <summary>
	/// Adds a signed offset to the hit points; OnHit passes negative damage.
	/// </summary>
	protected virtual float ChangeHP(float offset)
	{
		return _hitPoint.AddOffset(offset);
	}

    protected virtual void PopUpPassenger()
    {
        _vehicle.PopupPassengers();
    }

    public virtual void LoadUpPassenger(AIPlayer player)
    {
        _vehicle.LoadupPassenger(player);
    }

    protected virtual void LateUpdate()
    {
    }

    public void VehicleGetMat(int num)
    {
        // Looks for the renderer on a child named jiaoche and swaps its material by index.
        SkinnedMeshRenderer  carRenderer =transform.Find("jiaoche").GetComponent<SkinnedMeshRenderer>();
        if (carRenderer)
        {
            carRenderer.material = ResUtil.GetCarMatByIndex(num);
        }
    }
}
