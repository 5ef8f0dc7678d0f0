/// <summary>
/// Which unit a vehicle's gun picks as its target.
/// </summary>
public enum VehicleTargetPriority
{
    LocalPlayer
}
