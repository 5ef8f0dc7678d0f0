/// <summary>
/// Plays the truck's move, pause and shake animations through the animation agent, resuming
/// playback before each move.
/// </summary>
public class Truck : Vehicle
{
	protected override void Awake()
	{
		base.Awake();
		_vehicleType = VehicleType.Truck;
	}

	public override void PlayMove()
	{
		_aniAgent.Resume();
		_aniAgent.Play("move", 0f);
	}

	public override void PlayPause()
	{
		_aniAgent.Pause();
	}

	public void PlayShakeCar()
	{
		_aniAgent.Play("shake", 0f);
	}
}
