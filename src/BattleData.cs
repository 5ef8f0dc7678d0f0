/*
 * Declares value sets, one serializable struct, an interface and a delegate for other code to
 * share; nothing here runs. Most members carry explicit integers, so the numbers fix what each
 * name means, not the declaration order. Several enums leave gaps, give one value a second name,
 * or place a Max marker before later members. Member names also matter as text: the weapon part
 * screen compares the current page name with Pages.Weaponpartinfopage.ToString().
 */
using System;
using UnityEngine;

/// <summary>
/// Negative values mark the absence of an account: None is -2 and NoAccount is -1, so value &gt;= 0
/// separates them from real account kinds. Values 4 to 8 have no name, so a cast from 5 matches no
/// member.
/// </summary>
public enum AccountType : int
{
	 None = -2,
	 NoAccount = -1,
	 Vallalor = 0,
	 FaceBook = 1,
	 GameCenter = 2,
	 GooglePlay = 3,
	 Anonymous = 9,
	 Device = 10
}

public enum ActionEvent : int
{
	 FireBullet = 0
}

public enum AdvertisementType : int
{
	 None = 0
}

/// <summary>
/// Values run without gaps from 0 to 74, so any integer in that range casts to a named state and
/// anything outside it does not.
/// </summary>
public enum AI_STATE : int
{
	 None = 0,
	 Idle = 1,
	 Eat = 2,
	 Std = 3,
	 Hiding = 4,
	 Move = 5,
	 GoEnd = 6,
	 Moveing = 7,
	 AttackMove = 8,
	 Dead = 9,
	 HeadDead = 10,
	 RArmDead = 11,
	 LArmDead = 12,
	 LLegDead = 13,
	 RLegDead = 14,
	 ChestDead = 15,
	 Firing = 16,
	 Reload = 17,
	 Born = 18,
	 RiotAttck = 19,
	 RiotAttckHead = 20,
	 RunPath = 21,
	 Detecting = 22,
	 Aim = 23,
	 Sleep = 24,
	 Bazooka = 25,
	 Grenade = 26,
	 ReBorn = 27,
	 FixBomb = 28,
	 Gesture = 29,
	 Roger = 30,
	 SteathyMove = 31,
	 RollMove = 32,
	 LaunchRocket = 33,
	 UseSkill = 34,
	 Rotate = 35,
	 Provocation = 36,
	 Roar = 37,
	 Jump = 38,
	 Riding = 39,
	 BrokenLimb = 40,
	 BrokenRight = 41,
	 BrokenLeft = 42,
	 EnterBreaking = 43,
	 ExitBreaking = 44,
	 Dive = 45,
	 CameOut = 46,
	 BeHit = 47,
	 BegGrab = 48,
	 FloatDeath = 49,
	 StartGrab = 50,
	 StartFloat = 51,
	 Melt = 52,
	 RotatAniamtion = 53,
	 Walk = 54,
	 SquatWarning = 55,
	 StandWarning = 56,
	 Hit = 57,
	 HeadBeHit = 58,
	 BodyBeHit = 59,
	 Crouch_BeHit = 60,
	 Stand_L_BeHit = 61,
	 Stand_R_BeHit = 62,
	 Hosetage_squat_idle = 63,
	 Hosetage_squat_death = 64,
	 Hosetage_stand_idle = 65,
	 Hosetage_stand_death = 66,
	 Kill_Hostage = 67,
	 Flee = 68,
	 RandomWalk = 69,
	 RandomRun = 70,
	 RandomIdle = 71,
	 OpenUmbrella = 72,
	 OpenUmbrellaIdle = 73,
	 OpenUmbrellaWalk = 74
}

/// <summary>
/// Numbering starts at 1, so default(AideSubType), which is 0, matches no member; FragmentSubType,
/// ConsumableSubType and MaterialSubType start at 1 the same way.
/// </summary>
public enum AideSubType : int
{
	 Assault = 1,
	 Sniper = 2,
	 Shotgun = 3,
	 Marine = 4,
	 PlayerAvatar = 5
}

public enum AnimationType : int
{
	 None = 0,
	 Before_Attack = 1,
	 After_Attack = 2
}

public enum AnimatorLayer : int
{
	 Base = 0,
	 Layer1 = 1
}

public enum AtmType : int
{
	 First = 1,
	 Second = 2
}

public enum AutoSizeType : int
{
	 AutoWidth = 0,
	 AutoHeight = 1
}

public enum AvatarState : int
{
	 None = 0,
	 NotOwn = 1,
	 Own = 2,
	 InUse = 3
}

public enum BattlePointType : int
{
	 Hit = 0,
	 HeadShot = 1,
	 Break = 2,
	 Execute = 3,
	 Kill = 4
}

public enum BindType : int
{
	 None = 0,
	 FaceBook = 1,
	 GameCenter = 2,
	 GooglePlay = 3
}

/// <summary>
/// The value 9 is skipped between UpAideHP and UpAideArmor, so Enum.IsDefined returns false for 9
/// and the later members are not one more than the member before them.
/// </summary>
public enum BlessType : int
{
	 None = 0,
	 UpPlayerDamage = 1,
	 UpPlayerHP = 2,
	 UpScore = 3,
	 UpExp = 4,
	 UpPlayerCrit = 5,
	 UpPlayerArmor = 6,
	 UpAideDamage = 7,
	 UpAideHP = 8,
	 UpAideArmor = 10,
	 UpAideCrit = 11,
	 UpVehicleDamage = 12,
	 UpVehicleHP = 13,
	 UpVehicleClip = 14,
	 UpVehicleCrit = 15
}

public enum BodyPart : int
{
	 DEFAULT = 0,
	 HEAD = 1,
	 WEAPON = 2,
	 CHEST = 3,
	 LEG = 4,
	 AIMING_POINT1 = 5,
	 AIMING_POINT2 = 6
}

/// <summary>
/// Null is declared as None, so both names stand for 0 and compare equal; Enum.ToString picks one
/// of them for 0 without a fixed rule.
/// </summary>
public enum BossMode : int
{
	 None = 0,
	 First = 1,
	 Chase = 2,
	 Stand = 3,
	 Null = None
}

/// <summary>
/// Max is 1 and sits between members, so BotHittingOther at 2 lies past it; a count or bound taken
/// from Max covers UseSkill alone.
/// </summary>
public enum BotEvent : int
{
	 UseSkill = 0,
	 Max = 1,
	 BotHittingOther = 2
}

public enum BoxType : int
{
	 PurchaseItem = 0,
	 Props = 1
}

public enum BreakState : int
{
	 Enter = 0,
	 Exit = 1
}

public enum BulletType : int
{
	 None = 0,
	 Warhead = 1,
	 Bomb = 2
}

public enum BunkerSideType : int
{
	 Left = 0,
	 Right = 1
}

public enum BuyType : int
{
	 None = 0,
	 One = 1,
	 Ten = 2
}

public enum CellAlign : int
{
	 LeftOrTop = 0,
	 Center = 1,
	 RightOrBot = 2
}

public enum ChapterType : int
{
	 None = 0,
	 Normal = 1,
	 Difficult = 2,
	 NightMare = 3
}

public enum ClickMode : int
{
	 Master = 0,
	 DaliyTask = 1,
	 BlackList = 2,
	 Reward = 3
}

/// <summary>
/// The value 19 is skipped between XiQuYi and RebornCoin.
/// </summary>
public enum ConsumableSubType : int
{
	 MedicalKit = 1,
	 RPG = 2,
	 Grenade = 3,
	 FocusFire = 4,
	 WeaponExp = 5,
	 AideExp = 6,
	 VehicleExp = 7,
	 AirSupport = 8,
	 ArmorRepair = 9,
	 WeaponCrazy = 10,
	 InvincibleArmor = 11,
	 NoCD = 12,
	 UAV = 13,
	 RaidTicket = 14,
	 GiftTicket = 15,
	 Goods = 16,
	 Card = 17,
	 XiQuYi = 18,
	 RebornCoin = 20,
	 LoudSpeaker = 21,
	 Box = 22,
	 StarBox = 23
}

/// <summary>
/// Sniper is a second name for SnipeAim and equals 2.
/// </summary>
public enum CrosshairType : int
{
	 Default = 0,
	 OtherAim = 1,
	 SnipeAim = 2,
	 LightAim = 3,
	 RocketAim = 4,
	 BattleUp = 5,
	 Sniper = SnipeAim
}

public enum CurlanguageS : int
{
	 en = 0,
	 ch_s = 1,
	 ch_t = 2,
	 fr = 3,
	 de = 4,
	 jp = 5,
	 es = 6,
	 pt = 7,
	 be = 8
}

public enum CurrentBuyType : int
{
	 free = 0,
	 week = 1,
	 mouth = 2,
	 year = 3
}

public enum DAMAGE_TYPE : int
{
	 NONE = 0,
	 blood = 1,
	 ice = 2
}

/// <summary>
/// Values are sparse task identifiers that jump from 1 to 13 and from 18 to 33, so they cannot
/// index a dense array.
/// </summary>
public enum DailyTaskType : int
{
	 BuyDiamondTime = 1,
	 EquipUpgrade = 13,
	 LansquennetUpgrade = 15,
	 WeaponUpgrade = 17,
	 WeaponEquipUpgrade = 18,
	 Combo = 33,
	 SingleLevelShootKill = 34,
	 KillTarget = 35,
	 HostageRescue = 36,
	 MultipleKill = 37,
	 ChestKill = 38,
	 LimbaKill = 39,
	 Advertisement = 40,
	 CompleteSingleMode = 41,
	 KillEnemy = 42,
	 HeadShootEnemy = 43,
	 CompleteRewardMode = 44,
	 HoldBreath = 45,
	 UseSkill = 46
}

/// <summary>
/// Insert and Update both have the value 0, so a comparison against either name is true for both;
/// only Delete is distinct, at 1.
/// </summary>
public enum DataStoreEventType : int
{
	 Update = 0,
	 Delete = 1,
	 Insert = 0
}

/// <summary>
/// Serializable lets Unity store and show its public fields, including the widgets array, inside a
/// serialized component.
/// </summary>
[Serializable]
public struct DebugWeapon
{
	 public int id;
	 public int level;
	 public int star;
	 public int[] widgets;
}

/// <summary>
/// Starts at 2; 0 and 1 have no name, so default(DecorationType) matches no member.
/// </summary>
public enum DecorationType : int
{
	 HAT = 2,
	 MASK = 3
}

public enum Flymode : int
{
	 Time = 0,
	 Distace = 1
}

public enum EHiddenPoseType : int
{
	 None = 0,
	 Crouch_L = 1,
	 Crouch_R = 2,
	 Stand_Shoot = 3,
	 Crouch = 4,
	 Stand_L = 5,
	 Stand_R = 6
}

public enum EPoolType : int
{
	 Default = 0,
	 Effect = 1,
	 Unit = 2
}

public enum ElansType : int
{
	 None = 0,
	 Assist = 1,
	 Protecte = 2,
	 Violent = 3
}

public enum EventKeys : int
{
	 OnAttackStart = 0,
	 OnAttackStop = 1,
	 OnUnitDead = 2,
	 Buff_Attach = 3,
	 Buff_Dttach = 4,
	 TcpConnectClose = 5,
	 CameraEvent = 6,
	 BossThrowCar = 7,
	 BossChase = 8,
	 SpawnVehicle = 9,
	 StartExecut = 10
}

public enum F3DFXType : int
{
	 Vulcan = 0,
	 SoloGun = 1,
	 Sniper = 2,
	 ShotGun = 3,
	 Seeker = 4,
	 RailGun = 5,
	 PlasmaGun = 6,
	 PlasmaBeam = 7,
	 PlasmaBeamHeavy = 8,
	 LightningGun = 9,
	 FlameRed = 10,
	 LaserImpulse = 11
}

public enum FBTokenState : int
{
	 valid = 0,
	 invalid_popView = 1,
	 invalid = 2
}

public enum FragmentSubType : int
{
	 Assault = 1,
	 Sniper = 2,
	 Shotgun = 3,
	 Marine = 4,
	 AssaultComponent = 5,
	 SniperComponent = 6,
	 ShotgunComponent = 7,
	 MarineComponent = 8
}

public enum GameEndCloseUpType : int
{
	 Default = 0,
	 FailOnPlayerDead = 1,
	 FailOnNpc = 2,
	 SuccessPlayerExit = 3,
	 SuccessPlayerPose = 4,
	 SuccessBulletTime = 5,
	 BoosMotion = 6
}

public enum GameUpdateType : int
{
	 DontNeedUpdate = 0,
	 ForceUpgrade = 1,
	 NormalUpgrade = 2,
	 UpdateData = 3
}

/// <summary>
/// None is -1 even though it is declared last, so the default value 0 is Sender; an unset
/// GestureType field reads as Sender, not None.
/// </summary>
public enum GestureType : int
{
	 Sender = 0,
	 Roger = 1,
	 None = -1
}

public enum Guns : int
{
	 weapon_AK47 = 0,
	 weapon_AWP = 1,
	 weapon_Knife = 2,
	 weapon_M4 = 3,
	 weapon_M16 = 4,
	 weapon_M24 = 5,
	 weapon_M25 = 6,
	 weapon_M107 = 7,
	 weapon_Pistol = 8,
	 weapon_Slap = 9,
	 weapon_Sniper = 10,
	 weapon_SVD = 11,
	 weapon_SVU = 12,
	 weapon_VIP = 13
}

/// <summary>
/// Max is 29 but PlayerTrigerWarning is 30, one past it, so a table sized by Max has no slot for
/// PlayerTrigerWarning; the aliases below add names, not values.
/// </summary>
public enum HAIEventFlag : int
{
	 None = 0,
	 AvoidShooting = 1,
	 AvoidGrenade = 2,
	 AvoidAim = 3,
	 AvoidRocket = 4,
	 ActiveShooting = 5,
	 ActiveThrowGrenade = 6,
	 ActiveLaunchRocket = 7,
	 ActiveAssault = 8,
	 ActiveThrowMedicKit = 9,
	 OrderLansquenetAttack = 10,
	 EndLansquenetAttack = 11,
	 PlayerCrouching = 12,
	 CycleUseSkill = 13,
	 CycleAssault = 14,
	 Gesture = 15,
	 ActiveThrowPoison = 16,
	 ActiveUseSkill = 17,
	 SkillInterrupt = 18,
	 ActiveCallAircraft = 19,
	 ActiveLaunchDoubleRocket = 20,
	 Idle = 21,
	 Reload = 22,
	 InHealth1 = 23,
	 InHealth2 = 24,
	 InHealth3 = 25,
	 LansquenetAvoidSkill = 26,
	 OrderLansquenetSwitchSkillWeapon = 27,
	 PlayerAttack = 28,
	 Max = 29,
	 PlayerTrigerWarning = 30,
	 // Other names the AI code gives to the timer slots above.
	 PlayerHealth0_1 = InHealth1, PlayerHealth0_2 = InHealth2, PlayerHealth0_3 = InHealth3,
	 /// <summary>
	 /// Each alias equals the member it names; for example Assault is ActiveAssault, 8, and
	 /// AddEnergy is SkillInterrupt, 18, so a switch cannot use both names of a pair as case
	 /// labels.
	 /// </summary>
	 CycleAddSkill = CycleUseSkill, AssaultAll = CycleAssault, Assault = ActiveAssault, AddEnergy = SkillInterrupt,
	 UseBullet = ActiveThrowGrenade, UseFrozenBullet = ActiveThrowPoison, UseRepairKit = ActiveThrowMedicKit,
	 /// <summary>
	 /// UseRage is ActiveLaunchRocket, 7, and UseLightningStorm is ActiveCallAircraft, 19.
	 /// </summary>
	 UseRage = ActiveLaunchRocket, UseLightningStorm = ActiveCallAircraft
}

public enum HAIEventFlag_Boss : int
{
	 None = 0,
	 Attack = 1,
	 BreakBefore = 2,
	 Breaking = 3,
	 BreakLimb = 4,
	 Death = 5
}

/// <summary>
/// Each nonzero member is a distinct power of two, so kinds combine with | and are tested with
/// &amp;; for example Enemy | Boss is 2048 + 16384 = 18432, and (value &amp; HFlagType.Boss) != 0
/// finds Boss in it. There is no Flags attribute, so ToString on such a combined value prints the
/// number.
/// </summary>
public enum HFlagType : int
{
	 None = 0,
	 Flyable = 1,
	 Aggressive = 2,
	 StrongFirepower = 4,
	 LightFirepower = 8,
	 Vehicle = 16,
	 Explosible = 32,
	 Ranged = 64,
	 Melee = 128,
	 Curable = 256,
	 Grende = 512,
	 Rocket = 1024,
	 Enemy = 2048,
	 Ally = 4096,
	 Self = 8192,
	 Boss = 16384,
	 Hostage = 32768,
	 Enginner = 65536
}

public enum HIT_TYPE : int
{
	 NONE = 0,
	 NORMAL = 1,
	 BACK = 2
}

public interface HLAgent
{
	 void Init(HObject owner);
}

/// <summary>
/// Max is 15, equal to the count of members below it: None plus the 14 unit kinds from Infantry to
/// Armored_Car.
/// </summary>
public enum HUnitType : int
{
	 None = 0,
	 Infantry = 1,
	 Grenade = 2,
	 Assult = 3,
	 Cure = 4,
	 Sniper = 5,
	 RPG_Sniper = 6,
	 Shotgun = 7,
	 Grenade_Shotgun = 8,
	 Explosion_Dog = 9,
	 Enginner = 10,
	 Heilicopter = 11,
	 Truck = 12,
	 Tank = 13,
	 Armored_Car = 14,
	 Max = 15
}

public enum HeartSta : int
{
	 Clam = 0,
	 Nervous = 1,
	 Panic = 2,
	 HoldBreath = 3
}

public enum ItemOpType : int
{
	 Init = 0,
	 Pickup = 1,
	 Consume = 2
}

/// <summary>
/// Callback signature that hands one item id to its handler.
/// </summary>
public delegate void ItemWeightClick(int id);

public enum KillAwardType : int
{
	 HeadKillAward = 1,
	 BodyKillAward = 2,
	 LimbKillAward = 3,
	 SpecialKillAward = 4,
	 ComboKillAward = 5,
	 ComboHeadKillAward = 6,
	 DoubleHeatShootAward = 7,
	 ReDoubleHeatShootAward = 8,
	 DoubleKillAward = 9,
	 ReDoubleKillAward = 10
}

/// <summary>
/// Members are out of numeric order, with drops at 17 declared after Closeup at 20, and 1 to 7, 16,
/// 18, 19 and 21 up have no name. Every value lies in 0 to 31, the range of Unity layer indices; a
/// one-layer mask is 1 &lt;&lt; value, so Enemy at 14 gives 16384.
/// </summary>
public enum Layer : int
{
	 Default = 0,
	 Trigger = 8,
	 Hero = 9,
	 Effect = 10,
	 PLANE = 11,
	 Player_Weapon = 12,
	 Enemy_Weapon = 13,
	 Enemy = 14,
	 None = 15,
	 Closeup = 20,
	 drops = 17
}

/// <summary>
/// None is -1, so default(LevelType) is Normal, not None.
/// </summary>
public enum LevelType : int
{
	 None = -1,
	 Normal = 0,
	 Elite = 1
}

public enum LoadType : int
{
	 LoginLoad = 0,
	 ManualLoad = 1
}

public enum LoginType : int
{
	 None = 0,
	 AutoLogin = 1,
	 ManualLogin = 2
}

/// <summary>
/// Values are sparse, 0 to 4 and then 10, 150 and 400, so they do not form a contiguous range.
/// </summary>
public enum ManagerNetID : int
{
	 pvpManager = 0,
	 eotManager = 1,
	 roomManger = 2,
	 notifyMsgManager = 3,
	 gveManager = 4,
	 obstacleManager = 10,
	 pvpItemsManager = 150,
	 pvpBunker = 400
}

/// <summary>
/// After the five equipment pieces at 1 to 5, values come in runs of six per gun family in the same
/// part order; for example SniperGunStock, 12, is AssaultGunStock, 6, plus 6.
/// </summary>
public enum MaterialSubType : int
{
	 Helmet = 1,
	 Armor = 2,
	 Uniform = 3,
	 Gloves = 4,
	 Boots = 5,
	 AssaultGunStock = 6,
	 AssaultGunBody = 7,
	 AssaultGunAim = 8,
	 AssaultGunPoint = 9,
	 AssaultGunClip = 10,
	 AssaultGunBullet = 11,
	 SniperGunStock = 12,
	 SniperGunBody = 13,
	 SniperGunAim = 14,
	 SniperGunPoint = 15,
	 SniperGunClip = 16,
	 SniperGunBullet = 17,
	 ShotgunGunStock = 18,
	 ShotgunGunBody = 19,
	 ShotgunGunAim = 20,
	 ShotgunGunPoint = 21,
	 ShotgunGunClip = 22,
	 ShotgunGunBullet = 23,
	 MarineGunStock = 24,
	 MarineGunBody = 25,
	 MarineGunAim = 26,
	 MarineGunPoint = 27,
	 MarineGunClip = 28,
	 MarineGunBullet = 29
}

public enum OnlineState : int
{
	 Update = 0,
	 Comeplete = 1,
	 Fin = 2
}

/// <summary>
/// Member names serve as page names: WeponPartSelect compares the current page name with
/// Pages.Weaponpartinfopage.ToString(), so renaming a member changes the text it is matched
/// against.
/// </summary>
public enum Pages : int
{
	 EnterBlackList = 0,
	 EnterPage = 1,
	 GameMainPage = 2,
	 LoadingPage = 3,
	 LosePage = 4,
	 WinPage = 5,
	 EvaluatePopPage = 6,
	 PropPage = 7,
	 StorePageLS = 8,
	 SurvivalModePage = 9,
	 WeaponDisplayPage = 10,
	 Weaponpartinfopage = 11,
	 WeaponSystemPage = 12,
	 ActivityAwardShowPage = 13,
	 ATMPage = 14,
	 EquipPopPage = 15,
	 MissionPage = 16,
	 NewAchievementsPopPage = 17,
	 PackagePopPage = 18,
	 PopTiliPage = 19,
	 Sign7PopPage = 20,
	 VideoRandomPopPage = 21,
	 VIPGameClubPage = 22,
	 Player3D = 23,
	 ItemWeight = 24,
	 SimpleAlertWidget = 25,
	 SimpleAlertWidget1 = 26,
	 SimplePopView = 27,
	 TaskCell = 28,
	 UserLevelUpView = 29,
	 Hero_Animation_Animator = 30
}

/// <summary>
/// table_count is 28, the number of members before it, which run 0 to 27 without gaps, so it can
/// serve as an array length over them.
/// </summary>
public enum PlayerDBTableNameIndex : int
{
	 user = 0,
	 player = 1,
	 player_lansq_force = 2,
	 player_friend = 3,
	 player_pvp_rank = 4,
	 player_daily_task = 5,
	 player_main_task = 6,
	 player_daily_stats = 7,
	 player_decoration = 8,
	 player_stage_level = 9,
	 player_settings = 10,
	 player_money = 11,
	 player_force = 12,
	 player_team = 13,
	 player_consumable = 14,
	 player_material = 15,
	 player_fragment = 16,
	 player_weapon = 17,
	 player_lansq = 18,
	 player_module_status = 19,
	 player_avatar = 20,
	 player_signed = 21,
	 player_event_item = 22,
	 player_gve_stage = 23,
	 player_skill = 24,
	 player_achivement = 25,
	 player_challenge = 26,
	 player_multiple_stage = 27,
	 table_count = 28
}

/// <summary>
/// Max is 18 but TrigerWarning is 19, past it, so a range bounded by Max leaves TrigerWarning out.
/// </summary>
public enum PlayerEvent : int
{
	 AimingStart = 0,
	 AimingEnd = 1,
	 StartShootting = 2,
	 ShootingSound = 3,
	 ThrowGrenade = 4,
	 LaunchRocket = 5,
	 Stand = 6,
	 Crouch = 7,
	 StartChangeWeapon = 8,
	 FinishChangeWeapon = 9,
	 OrderLansquenetAttack = 10,
	 EndLansquenetAttack = 11,
	 InHealth0 = 12,
	 InHealth1 = 13,
	 InHealth2 = 14,
	 InHealth3 = 15,
	 LaunchLightning = 16,
	 LansquenetSwitchSkillWeapon = 17,
	 Max = 18,
	 TrigerWarning = 19
}

public enum PlayerTowards : int
{
	 Facing = 0,
	 BackTo = 1
}

/// <summary>
/// The value 3 has no name between Diamond and PKCoin.
/// </summary>
public enum PriceType : int
{
	 None = 0,
	 Gold = 1,
	 Diamond = 2,
	 PKCoin = 4,
	 ChlgCoin = 5
}

public enum PropColor : int
{
	 White = 1,
	 Green = 2,
	 Blue = 3,
	 Purple = 6,
	 Orange = 10
}

/// <summary>
/// HWeapon is 12 even though it is declared before Item, which is 9; 10 and 11 have no name.
/// </summary>
public enum PropType : int
{
	 Unknow = 0,
	 Weapon = 1,
	 Aide = 2,
	 Consumable = 3,
	 Fragment = 4,
	 Material = 5,
	 Vehicle = 6,
	 VehicleWeapon = 7,
	 Avatar = 8,
	 HWeapon = 12,
	 Item = 9
}

public enum RequestFrom : int
{
	 CloseUp = 0,
	 Http = 1
}

public enum ResponseType : int
{
	 Success = 0,
	 LogicError = 1,
	 SystemError = 2
}

public enum RotateDirection : int
{
	 X = 0,
	 Y = 1,
	 Z = 2
}

/// <summary>
/// Max is 11, in the middle of the list, with Firebat through Animal at 12 to 27 after it, so Max
/// neither bounds nor counts all spawn kinds.
/// </summary>
public enum SPawnType : int
{
	 None = 0,
	 Grenade = 1,
	 Rocket = 2,
	 Assault = 3,
	 Sniper = 4,
	 Cure = 5,
	 Boss = 6,
	 FixBomb = 7,
	 Kidnapper = 8,
	 Hostage = 9,
	 AirCraft = 10,
	 Max = 11,
	 Firebat = 12,
	 Executioner = 13,
	 Hoplite = 14,
	 HopliteOnlyBeHitByBomb = 15,
	 Politicians = 16,
	 FriendlyForces = 17,
	 People = 18,
	 Informer = 19,
	 Killer = 20,
	 Commander = 21,
	 Car = 22,
	 Car_FriendlyForces = 23,
	 OilDrum = 24,
	 Helicopter = 25,
	 UAV = 26,
	 Animal = 27
}

public enum Scan : int
{
	 Close = 0,
	 Open = 1
}

public enum SceneSoundEffect : int
{
	 CarBoomSE = 0,
	 SniperAimSE = 1,
	 CivilianShockSE = 2,
	 EnemyShockSE = 3
}

public enum SeatType : int
{
	 AUTO = 0,
	 LEFT = 1,
	 RIGHT = 2
}

public enum SensitiveMode : int
{
	 origin = 0,
	 sniper = 1
}

public enum Sign7Mode : int
{
	 show = 0,
	 cliam = 1
}

public enum SkillSource : int
{
	 Equiped = 0,
	 Picked = 1
}

public enum SkillType : int
{
	 NONE = 0,
	 Grenade = 1,
	 Cure = 2,
	 RPG = 3,
	 CallUAV = 4,
	 Poison = 5,
	 Focus = 6,
	 MachineCrazy = 7,
	 UAV_RPG = 8,
	 Plane = 9,
	 Jet = 10,
	 Ball = 11,
	 Needling = 12,
	 Lightning = 13,
	 BaluThrow = 14,
	 BaluStomp = 15
}

public enum SlotState : int
{
	 None = 0,
	 Exist = 1,
	 Add = 2,
	 Lock = 3
}

public enum SlotType : int
{
	 None = 0,
	 Lans1 = 1,
	 Lans2 = 2,
	 Lans3 = 3,
	 Vehicle = 4
}
