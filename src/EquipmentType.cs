/// <summary>
/// Body equipment slots.
/// </summary>
public enum EquipmentType
{
    Helmet = 1,
    Vest = 2,
    Uniform = 3,
    Boot = 4,
    Glove = 5
}
