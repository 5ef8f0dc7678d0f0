/// <summary>
/// Layer numbers of the battle objects, compared with GameObject.layer.
/// </summary>
public static class GameLayer
{
    public const int Player = (int)Layer.Hero;
    public const int Monster = (int)Layer.Enemy;
    public const int Weakness = 16;
    public const int Boss = 18;
}
