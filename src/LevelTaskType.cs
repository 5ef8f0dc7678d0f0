/// <summary>
/// Task kinds of a LevelResult row (its type column).
/// </summary>
public enum LevelTaskType
{
    KILLALL = 1,
    TIMELIMIT,
    COMBO,
    HEADSHOT,
    GRENADE,
    HEALTH,
    ROCKET,
    FOCUS,
    KILLTARGET,
    BARREL,
    VEHICLE,
    BOMB,
    PLAYERDIE,
    TIMEREACHED,
    BOSSESCAPE,
    HPLIMIT,
    ONLYWEAPON,
    NOCHINA,
    SAVEHOSTAGE,
    PROTECT,
    EXECUTE,
    RANKLEVEL,
    ONLYKILLESCAPE,
    ROUNDREACHED,
    SHOOTTARGER
}
