/*
 * Seats riders in an elevator and lets them off one seat at a time. LoadPassenger lets the Vehicle
 * base seat the rider, then moves its AI straight into the riding state with no blend.
 * PopupPassengers starts a coroutine that goes through the left seats and then the right ones. For
 * each occupied seat it shows the rider again, tells its AI it has left the vehicle, turns its UI
 * panel back on and empties the seat.
 */
using System.Collections;
using UnityEngine;

public class Elevator : Vehicle
{
	protected override void Awake()
	{
		base.Awake();
		_vehicleType = VehicleType.Elevator;
	}

	protected override void OnBorn()
	{
	}

	public override void LoadPassenger(ActionController passenger)
	{
		base.LoadPassenger(passenger);
		passenger.AIAgent.StateMech.SetNextState(AI_STATE.Riding, blend: false);
	}

	public override void PopupPassengers()
	{
		StartCoroutine(PopPassenger());
	}

	/// <summary>
	/// The coroutine waits 0.3 s after every seat, empty or occupied, so four left seats and two
	/// right seats take 1.8 s to clear.
	/// </summary>
	private IEnumerator PopPassenger()
	{
		WaitForSeconds wfs = new WaitForSeconds(0.3f);
		for (int i = 0; i < LeftSeats.Length; i++)
		{
			if ((Object)LeftSeats[i].passenger != (Object)null)
			{
				LeftSeats[i].passenger.gameObject.SetActive(value: true);
				LeftSeats[i].passenger._aiAgent.OnNotifyTakeOff(_vehicleType);
				LeftSeats[i].passenger.SelfUIAgent.SetPanelEnable(flag: true);
			}
			LeftSeats[i].passenger = null;
			yield return wfs;
		}
		for (int i = 0; i < RightSeats.Length; i++)
		{
			if ((Object)RightSeats[i].passenger != (Object)null)
			{
				RightSeats[i].passenger.gameObject.SetActive(value: true);
				RightSeats[i].passenger._aiAgent.OnNotifyTakeOff(_vehicleType);
				RightSeats[i].passenger.SelfUIAgent.SetPanelEnable(flag: true);
			}
			RightSeats[i].passenger = null;
			yield return wfs;
		}
	}

	public override void PlayPause()
	{
	}

	public override void PlayMove()
	{
	}
}
