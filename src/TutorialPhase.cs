/// <summary>
/// The main tutorial's phases in the order a player goes through them (kept as an int in module
/// status 300: a new player starts at 2, TutorialEquipWeapon). Phases are compared by order; each
/// phase names the next one when it saves. CompleteGravity and EndBaseBuild mark the points after
/// which the sub-tutorials may run.
/// </summary>
public enum TutorialPhase
{
    TutorialEntrance = 0,
    TutorialShoot = 1,
    TutorialEquipWeapon = 2,
    TutorialHeartbeat = 3,
    TutorialUpgradeWeaponPart = 4,
    TutorialSkill = 5,
    TutorialBattle = 6,
    TutorialSkillSecond = 7,
    CompleteGravity = 8,
    EndBaseBuild = 9,
    TutorialSkillThird = 10,
    TutorialReMode = 11,
    TutorialBlackListMode = 12,
    TutorialBodyArmor = 13,
    TutorialBulletFull = 14,
    TutorialBulletFullSc = 15,
    TutorialBulletFull3rd = 16,
    TutorialBulletWind = 17,
    TutorialBulletWindSc = 18,
    TutorialBulletWind3rd = 19,
    End = 20
}
