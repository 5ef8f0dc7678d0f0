/*
 * AI agent for a vehicle: it picks its team, links itself to its controller and weapon manager,
 * keeps left and right seat lists and carries seated passengers with it. Once born it creates its
 * weapon, collects its child parts and registers as alive. Each UpdateVehicle call measures the
 * frame's displacement, updates the parts, then moves passengers onto their seat transforms.
 * Passengers leave either by being killed or by having their AI told to get off.
 */
using System;
using UnityEngine;
using Outset;

public class Vehicle : AIAgent
{
    /// <summary>
    /// Pairs a seat transform with the controller sitting in it; a null passenger marks the seat as
    /// free.
    /// </summary>
    [Serializable]
    public class SeatInfo
    {
        public GameObject seatPositionObject;
        [HideInInspector]
        public ActionController passenger;
    }

   

    public SeatInfo[] LeftSeats;

	public SeatInfo[] RightSeats;
    protected SpawnWaveConfig _myWave;
    protected VehicleType _vehicleType;
    protected TaskLevel _myLevel;
    protected VehicleItem _spawnConfig;
	public VehicleType VHType
	{
		get { return _vehicleType; }
	}
    
	public SpawnWaveConfig MyWave
	{
		get { return _myWave; }
		set { _myWave = value; }
	}

    public TaskLevel MyLevel
    {
        get { return _myLevel; }
		set { _myLevel = value; }
    }

    public VehicleItem SpawnConfig
    {
        get { return _spawnConfig; }
		set { _spawnConfig = value; }
    }
  
    public int MaxPassengerCount
    {
        // The larger of the two seat arrays; for example, 3 left and 2 right seats give 3.
        get{ return Mathf.Max(LeftSeats.Length, RightSeats.Length); }
    }

    public SeatType SeatSide;
    protected AniAgent _aniAgent;
    protected VehicleController _owner;
 
	public VehicleController Owner
	{
		get { return _owner; }
		set { _owner = value; }
	}

    /// <summary>
    /// Assigned only in OnBorn, and only when a weapon manager was found.
    /// </summary>
    private VehiclePart[] parts;
    private Vector3 _lastPosition;
    public Transform weaponPosition;
    #region implement

    public Vector3 velocity
    {
        get;
        set;
    }

    protected override void Awake()
    {
        if (_acOwner != null)
        {
            _acOwner._aiAgent = this;
        }

        // The team comes from the object name: any name containing police_car is friendly, and
        // every other vehicle is an enemy.
        if (transform.name.Contains("police_car"))
        {
            _groupId = GROUP_ID.FriendlyForces;
        }
        else
        {
            _groupId = GROUP_ID.Enemy;
        }
        _owner = this.GetComponent<VehicleController>();
        if (_owner != null)
        {
            _owner._aiAgent = this;
        }

        _aniAgent  = this.GetComponent<AniAgent>();

        // Initialized here, and again in OnBorn before the weapon is created.
        _weaponManager = GetComponentInChildren<PVEWeaponManager>();
        if (_weaponManager != null)
        {
            _weaponManager.Init(this.GetComponent<VehicleController>(), weaponPosition);
        }
    }

    void Start()
    {
        if (parts != null)
        {
            for (int i = 0; i < parts.Length; ++i)
            {
                parts[i].Init(this);
            }
        }

        // Seeds the displacement measurement so the first UpdateVehicle call does not report a
        // jump from the origin.
        _lastPosition = transform.position;

        _owner.PlayMoveAudio();
    }

    protected override void OnBorn()
    {
        base.OnBorn();

        if (_weaponManager != null)
        {
            _weaponManager.Init(_owner, weaponPosition);
            // Only the first bot weapon id is used; the controller's InitWithData fills that array
            // with a single main weapon.
            _weaponManager.CreateWeapon(_owner.ConfigData.botWeaponIds[0]);
            // The hit percentage is truncated to int; for example, 72.8 becomes 72.
            _weaponManager.MasterWeapon.SetBotWeaponParam(_owner.ConfigData.weaponDamage, (int)_owner.ConfigData.aiHitPercent);
            _weaponManager.EnableMaster();
            parts = GetComponentsInChildren<VehiclePart>(); 
        }
        Pawn.AlivedPawns.Add(_owner);

        _owner.SelfUIAgent.CanvasTransfrom = PVEUIManager.Instance.GetComponent<RectTransform>();
        _owner.SelfUIAgent.Init(_owner);

        // The config name is a localization key, resolved here before it is shown with the level
        // and title color.
        string name = Localization.Instance.GetText(_owner.ConfigData.name);
        _owner.SelfUIAgent.SetBotName(name, _owner.ConfigData.level, _owner.ConfigData.titleColor);
    }

    #endregion

    #region game logic fov vehicle

    /// <summary>
    /// Kills every seated passenger and frees every seat on both sides.
    /// </summary>
    public virtual void LeaveAllPassengers()
    {
        for (int i = 0; i < LeftSeats.Length; ++i)
        {
            if (LeftSeats[i].passenger != null)
            {
                LeftSeats[i].passenger.killSelf();
            }
            LeftSeats[i].passenger = null;
        }
        for (int i = 0; i < RightSeats.Length; ++i)
        {
            if (RightSeats[i].passenger != null)
            {
                RightSeats[i].passenger.killSelf();
            }
            RightSeats[i].passenger = null;
        }
    }

    /// <summary>
    /// Runs the subclass hook first, then tells each passenger's AI to get off with this vehicle
    /// type and frees its seat.
    /// </summary>
    public virtual void PopupPassengers()
    {
        OnPopupPassengers();

        for (int i = 0; i < LeftSeats.Length; ++i)
        {
            if (LeftSeats[i].passenger != null)
            {
                LeftSeats[i].passenger._aiAgent.OnNotifyTakeOff(_vehicleType);
            }
            LeftSeats[i].passenger = null;
        }
        for (int i = 0; i < RightSeats.Length; ++i)
        {
            if (RightSeats[i].passenger != null)
            {
                RightSeats[i].passenger._aiAgent.OnNotifyTakeOff(_vehicleType);
            }
            RightSeats[i].passenger = null;
        }
    }

    public virtual void LoadPassenger(ActionController passenger)
    {
        // LEFT selects the left seats; RIGHT and any other value select the right seats.
        Vehicle.SeatInfo[] seatInfoArray;
        if (SeatSide == SeatType.LEFT)
        {
            seatInfoArray = LeftSeats;
        }
        else if (SeatSide == SeatType.RIGHT)
        {
            seatInfoArray = RightSeats;
        }
        else
        {
            seatInfoArray = RightSeats;
        }

        // Takes the first free seat, so when every seat is taken the passenger is not seated. Only
        // the rotation is set here; the position follows in UpdatePassengerPosition.
        for (int i = 0; i < seatInfoArray.Length; ++i)
        {
            if (seatInfoArray[i].passenger == null)
            {
                seatInfoArray[i].passenger = passenger;
                passenger.gameObject.transform.rotation = seatInfoArray[i].seatPositionObject.transform.rotation;

                break;
            }
        }
    }

    /// <summary>
    /// Seats the player the same way as LoadPassenger, then also sends it to the Bunker component
    /// on the chosen seat object.
    /// </summary>
    public void LoadupPassenger(AIPlayer player)
    {
        Vehicle.SeatInfo[] seatInfoArray;
        if (SeatSide == SeatType.LEFT)
        {
            seatInfoArray = LeftSeats;
        }
        else if (SeatSide == SeatType.RIGHT)
        {
            seatInfoArray = RightSeats;
        }
        else
        {
            seatInfoArray = RightSeats;
        }

        for (int i = 0; i < seatInfoArray.Length; ++i)
        {
            if (seatInfoArray[i].passenger == null)
            {
                ActionController control = player.AcOwner;
                seatInfoArray[i].passenger = control;
                control.gameObject.transform.rotation = seatInfoArray[i].seatPositionObject.transform.rotation;

                Bunker bunker = seatInfoArray[i].seatPositionObject.GetComponent<Bunker>();
                player.GotoBunker0(bunker);
                break;
            }
        }
    }

    protected virtual void OnPopupPassengers()
    {

    }

    public virtual void PlayPause()
    {
        GetComponent<Animator>().Play(Animator.StringToHash("Base.stop"));
    }

    public virtual void PlayMove()
    {
        _owner.PlayMoveAudio();
        GetComponent<Animator>().Play(Animator.StringToHash("Base.move"));
    }
    #endregion

    #region update logic

    public void UpdateVehicle()
    {
        if (Time.deltaTime > float.MinValue)
        {
            // Velocity is displacement per call, not per second, and is zero while time is paused;
            // for example, moving from z=0 to z=0.5 in one frame gives a magnitude of 0.5.
            velocity = Time.timeScale == 0 ? Vector3.zero : (transform.position - _lastPosition);
            _lastPosition = transform.position;

            UpdateVehicleAppearance(velocity.magnitude);
        }

        // Passengers are repositioned on every call, after the vehicle has moved, so they stay on
        // their seats.
        UpdatePassengerPosition();
    }

    private void UpdatePassengerPosition()
    {
        for (int i = 0; i < LeftSeats.Length; ++i)
        {
            if (LeftSeats[i].passenger != null)
            {
                LeftSeats[i].passenger.transform.position = LeftSeats[i].seatPositionObject.transform.position;
                LeftSeats[i].passenger.transform.rotation = LeftSeats[i].seatPositionObject.transform.rotation;
            }
        }
        for (int i = 0; i < RightSeats.Length; ++i)
        {
            if (RightSeats[i].passenger != null)
            {
                RightSeats[i].passenger.transform.position = RightSeats[i].seatPositionObject.transform.position;
                RightSeats[i].passenger.transform.rotation = RightSeats[i].seatPositionObject.transform.rotation;
            }
        }
    }

    private void UpdateVehicleAppearance(float speed)
    {
        if (parts != null)
        {
            for (int i = 0; i < parts.Length; ++i)
            {
                parts[i].UpdatePart();
            }
        }
    }

    #endregion

    /// <summary>
    /// IsFiring is cleared only when a weapon manager exists.
    /// </summary>
    public override void StopFire()
    {
        if (_weaponManager != null)
        {
            _weaponManager.MasterWeapon.StopFire(false);

            IsFiring = false;
        }
    }

    /// <summary>
    /// Does nothing when there is no weapon or target or the vehicle is already firing; IsFiring
    /// then reflects whether the weapon actually started.
    /// </summary>
    public override void StartFire()
    {
        if(_weaponManager==null ||
            _weaponManager.MasterWeapon==null||
            _target==null ||
            IsFiring)
            return;
   

        _weaponManager.MasterWeapon.SetTarget(_target.gameObject);
        IsFiring = _weaponManager.MasterWeapon.StartFire();
    }

    /// <summary>
    /// Reports this vehicle's controller to the task manager as an escaped target.
    /// </summary>
    public void OnRetreatSuccess()
    {
        TaskEventData taskEventData = new TaskEventData();
        taskEventData.victim = Owner; 

        FrameWork.Singleton<TaskManager>.Instance.OnTargetEscape(taskEventData);
    }

    /// <summary>
    /// Acts only when a VehicleWeapon child exists. The target is always the local player's
    /// controller, and setting NeedAim also puts the weapon back into aiming.
    /// </summary>
    public void SelectTarget(VehicleTargetPriority priority)
    {  
        VehicleWeapon vehicleWeapon = GetComponentInChildren<VehicleWeapon>();
        if (vehicleWeapon == null)
        {
            return;
        }
  
        AIPlayer player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayer;
        _target = player.AcOwner;
        vehicleWeapon.NeedAim = true;
    }
}
