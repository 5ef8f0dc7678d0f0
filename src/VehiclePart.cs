/*
 * Base for vehicle components: Vehicle.Start calls Init with the vehicle and its owning
 * controller, and UpdatePart runs on each vehicle update.
 */
using UnityEngine;

public abstract class VehiclePart : MonoBehaviour
{
    protected VehicleController _controller;
	protected Vehicle _vehicle;

    protected virtual void Awake()
    {
    }
	// Use this for initialization
	protected virtual void Start () 
	{
    }

    public virtual void Init(Vehicle vehicle)
    {
        _controller = vehicle.Owner;
        _vehicle = vehicle;
    }

	public virtual void UpdatePart()
	{
	}
}
