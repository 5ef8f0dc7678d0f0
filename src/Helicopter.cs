/*
 * Controls a helicopter that carries hidden riders, turns to face a chosen target and lowers
 * riders on ropes. Awake aims it at the local player, and Update turns it toward Target every
 * frame until the move agent reports it dead. Loading a rider hides the rider and its UI panel.
 * PopupPassengers runs ShowRope alongside PopPassenger. PopPassenger waits half a second, then
 * shows the riders again and empties their seats, left side first, 0.3 s apart. PlayMove hides
 * every rope before it loops the move animation.
 */
using System.Collections;
using Outset;
using UnityEngine;

public class Helicopter : Vehicle
{
	private HelicopterMoveAgent moveAgent;

	protected override void Awake()
	{
		base.Awake();
		_vehicleType = VehicleType.Helicopter;
		moveAgent = GetComponent<HelicopterMoveAgent>();
		SetTarget(1);
	}

	public override void LoadPassenger(ActionController passenger)
	{
		base.LoadPassenger(passenger);
		passenger.gameObject.SetActive(value: false);
		passenger.SelfUIAgent.SetPanelEnable(flag: false);
	}

	public override void PopupPassengers()
	{
		StartCoroutine(PopPassenger());
	}

	private IEnumerator PopPassenger()
	{
		WaitForSeconds wfs = new WaitForSeconds(0.3f);
		// ShowRope runs alongside this coroutine and checks each seat only when it reaches it, so
		// a seat emptied here before that moment gets no rope.
		StartCoroutine(ShowRope());
		yield return new WaitForSeconds(0.5f);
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

	private IEnumerator ShowRope()
	{
		WaitForSeconds wfs = new WaitForSeconds(0.5f);
		for (int i = 0; i < LeftSeats.Length; i++)
		{
			if ((Object)LeftSeats[i].passenger != (Object)null)
			{
				LeftSeats[i].seatPositionObject.transform.Find("rope").gameObject.SetActive(value: true);
				yield return wfs;
			}
		}
		for (int i = 0; i < RightSeats.Length; i++)
		{
			if ((Object)RightSeats[i].passenger != (Object)null)
			{
				RightSeats[i].seatPositionObject.transform.Find("rope").gameObject.SetActive(value: true);
				yield return wfs;
			}
		}
	}

	/// <summary>
	/// Turns off the rope on every seat, empty or occupied. Each seat object needs a child named
	/// rope, because Find returns null when there is none.
	/// </summary>
	private void HideRope()
	{
		for (int i = 0; i < LeftSeats.Length; i++)
		{
			LeftSeats[i].seatPositionObject.transform.Find("rope").gameObject.SetActive(value: false);
		}
		for (int j = 0; j < RightSeats.Length; j++)
		{
			RightSeats[j].seatPositionObject.transform.Find("rope").gameObject.SetActive(value: false);
		}
	}

	public override void PlayMove()
	{
		HideRope();
		if ((Object)_aniAgent.animator != (Object)null)
		{
			_aniAgent.Play("mov_loop", 0f);
		}
	}

	public void PlayDie()
	{
		if ((Object)_aniAgent.animator != (Object)null)
		{
			_aniAgent.Play("Die", 0f);
		}
	}

	public void SetTarget(int type)
	{
		Target = GetTargetByType(type);
	}

	private void Update()
	{
		if ((Object)Target != (Object)null && !moveAgent.dead)
		{
			base.transform.LookAt(Target.transform);
		}
	}

	/// <summary>
	/// A value of 1 picks the local player, 2 the nearest friendly force and 3 the nearest person.
	/// Any other value logs an error and sets the target to null.
	/// </summary>
	private Pawn GetTargetByType(int type)
	{
		switch (type)
		{
		case 1:
			return ActorManager.Instance.LocalPlayer;
		case 2:
			return GetNearnestPawnByType(SPawnType.FriendlyForces);
		case 3:
			return GetNearnestPawnByType(SPawnType.People);
		default:
			Log.E("-------------->>>请配置攻击优先级!!!");
			return null;
		}
	}

	/// <summary>
	/// Only pawns closer than 100 units count, and a later pawn must be strictly nearer to replace
	/// the current pick. With matching pawns at 30 and 120 units, the one at 30 wins. With none
	/// under 100 units, the result is null.
	/// </summary>
	private Pawn GetNearnestPawnByType(SPawnType specifiedType)
	{
		float num = 100f;
		Pawn result = null;
		foreach (Pawn alivedPawn in Pawn.AlivedPawns)
		{
			if (alivedPawn.Type == specifiedType)
			{
				float num2 = Vector3.Distance(alivedPawn.transform.position, base.transform.position);
				if (num2 < num)
				{
					num = num2;
					result = alivedPawn;
				}
			}
		}
		return result;
	}
}
