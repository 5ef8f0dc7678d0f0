/// <summary>
/// Tutorial phases that pages compare against.
/// </summary>
public static class MiscType
{
    // The main-page tutorial is over once the player is past equipping the first weapon.
    public const TutorialPhase GameMainPage = TutorialPhase.TutorialEquipWeapon;
}
