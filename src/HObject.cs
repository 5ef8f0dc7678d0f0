/// <summary>
/// A unit or thing of the battle known to HObjectManager by its id.
/// </summary>
public class HObject
{
    public readonly int Id;

    public HObject()
    {
        Id = Outset.HObjectManager.Register(this);
    }
}
