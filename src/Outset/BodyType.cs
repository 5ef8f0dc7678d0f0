// Files outside namespace Outset name the same enum unqualified.
global using BodyType = Outset.BodyType;

namespace Outset
{
    /// <summary>
    /// Body part a hit lands on; weapons scale damage by it.
    /// </summary>
    public enum BodyType
    {
        None,
        Head,
        Chest,
        Limb,
        Shield
    }
}
