/// <summary>
/// Kinds of vehicle that carry bots.
/// </summary>
public enum VehicleType
{
    None,
    Elevator,
    Helicopter,
    Truck
}
