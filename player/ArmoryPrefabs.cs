// What the armory, weapon, prop and store prefabs hold beside their scripts and the blank placeholders lack, laid
// out on the prefabs once, as the game's prefabs hold them.
public static class ArmoryPrefabs
{
    public static void LayOut()
    {
    }
}
