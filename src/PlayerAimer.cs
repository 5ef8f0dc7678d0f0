/*
 * Works out where a shot starts and which way it travels, for bots and for the local player.
 * Callers pass origin and direction by ref, and each subclass overwrites them. BotAimer rolls
 * against hitPercent to either aim straight at the target point or push the aim onto a ring around
 * it. ExecutionerAimer instead compares its running hit rate with hitPercent and offsets the aim
 * toward or away from the target. PlayerAimer casts from the camera's screen centre, and its
 * layer-masked form also records the hit distance and may switch to a ray through the crosshair
 * centre. Init must run before a bot aimer shoots, because the bot aimers read weapon._port.
 */
using UnityEngine;
using FrameWork;

public class Aimer
{
	/// <summary>
	/// Distance in world units along the screen-centre ray, read through AimDistance. PlayerAimer's
	/// layer-masked overload sets it, using 5000 when its raycast hits nothing.
	/// </summary>
	protected float aimDistance;
	
	protected HWeapon weapon;
	/// <summary>
	/// Chance in percent that a bot shot aims straight at the target. It is 5 until SetHitPercent
	/// is called.
	/// </summary>
	protected int hitPercent = 5;

	public float AimDistance
	{
		get { return aimDistance; }
	}
	public virtual void Init(HWeapon weapon)
	{
		this.weapon = weapon;
	}

	public virtual void SetHitPercent(int newhitPercent)
	{
		hitPercent = newhitPercent;
	}

	/// <summary>
	/// The base versions leave origin and dir exactly as the caller passed them.
	/// </summary>
	public virtual void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 dir)
	{

	}

	public virtual void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 dir, int layermask)
	{
	}

	public virtual void OnHitTarget()
	{
	}

	public virtual void OnMissTarget()
	{
	
	}
}

[System.Serializable]
public class BotAimer : Aimer
{
	/// <summary>
	/// Shot counters fed by OnHitTarget and OnMissTarget. GetShootRadiusScale turns them into a
	/// running hit rate.
	/// </summary>
	public int totalShootCount;
	public int totalHitCount;
	/// <summary>
	/// Clamp range for the scale returned by GetShootRadiusScale. SetHitPercent rewrites both
	/// values.
	/// </summary>
	public float minRadiusScale = 0.1f;
	public float maxRadiusScale = 1f;
	/// <summary>
	/// hitRadius sizes the offset in AdjustBulletTrace and bigRadius sizes the fixed miss offset in
	/// AdjustBulletDirection, both in world units at the target's distance.
	/// </summary>
	public float hitRadius = 0.5f;
	public float bigRadius = 2f;

	public override void Init (HWeapon weapon)
	{
		base.Init (weapon);
	}

	public override void OnHitTarget()
	{
		totalHitCount++;
		totalShootCount++;

	}

	public override void OnMissTarget ()
	{
		totalShootCount++;
	}

	public override void GetShootOriginAndDirection (ref Vector3 origin, ref Vector3 dir)
	{
		origin = weapon._port.position;
		Vector3 aimDr = weapon.GetPointOnTartgetPawn() - weapon._port.position;
		// Values of 100 and 0 skip the roll, so the shot is always on target or always offset.
		if(hitPercent == 100)
		{
			dir = aimDr;
		}
		else if(hitPercent == 0)
		{
			dir = AdjustBulletDirection(aimDr);
		}
		else
		{
			// Range with int bounds excludes the upper bound, so ran is 0 to 100. With hitPercent
			// 30, the values 0 to 29 aim true, which is 30 of 101 outcomes.
			int ran = UnityEngine.Random.Range(0, 101);
			if(ran < hitPercent)
			{
				dir = aimDr;
			}
			else
			{
				dir = AdjustBulletDirection(aimDr);
			}
		}
	}

	public override void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 dir, int layermask)
	{
		origin = weapon._port.position;
		Vector3 aimDr = weapon.GetPointOnTartgetPawn() - weapon._port.position;
		if (hitPercent == 100)
		{
			dir = aimDr;
		}
		else if (hitPercent == 0)
		{
			dir = AdjustBulletDirection(aimDr);
		}
		else
		{
			int ran = UnityEngine.Random.Range(0, 101);
			if (ran < hitPercent)
			{
				dir = aimDr;
			}
			else
			{
				dir = AdjustBulletDirection(aimDr);
			}
		}
	}

	/// <summary>
	/// Picks a random direction on the unit circle, stretches it to bigRadius, rotates it from the
	/// XY plane into the plane perpendicular to aimDr, and adds it. Because aimDr is not
	/// normalized, the angular miss shrinks with range: at 10 units the offset of 2 tilts the shot
	/// about 11.3 degrees, and at 40 units about 2.9 degrees.
	/// </summary>
	public virtual Vector3 AdjustBulletDirection(Vector3 aimDr)
	{
		Vector2 circleOffset = UnityEngine.Random.insideUnitCircle.normalized * bigRadius;
		Vector3 targetOffset = Quaternion.FromToRotation(Vector3.forward, aimDr) * circleOffset;
		return (aimDr + targetOffset).normalized;
	}

	public override void SetHitPercent (int newhitPercent)
	{
		base.SetHitPercent (newhitPercent);
		maxRadiusScale = 1.0f;
		// The floor falls as hitPercent rises: 70 gives 0.3, and 100 gives 0, which the next line
		// lifts to 0.01.
		minRadiusScale = 1.0f - ((float)newhitPercent / 100);
		minRadiusScale = Mathf.Max(minRadiusScale, 0.01F);
	}

	/// <summary>
	/// shouldHit is true while the running hit rate is below hitPercent. Example: with hitPercent
	/// 50 and 3 hits in 10 shots, rate is 30, shouldHit is true, and the scale is 30/50 = 0.6,
	/// inside the clamp range of 0.5 to 1.
	/// </summary>
	public virtual float GetShootRadiusScale(out bool shouldHit)
	{
		shouldHit = true;
		if(hitPercent >= 100)
		{
			return 0;
		}
		// With zero or one shot counted there is no rate yet, so the method returns a full-size
		// circle with shouldHit true. This also keeps the division below from dividing by zero.
		if(totalShootCount <= 1)
		{
			return 1;
		}
		// Integer division truncates, so 2 hits in 3 shots gives 66, not 66.7.
		int rate = totalHitCount * 100 / totalShootCount;
		shouldHit = (rate < hitPercent);
		if(hitPercent == 0)
		{
			return 1;
		}
		float scale = Mathf.Clamp(rate * 1f / hitPercent, this.minRadiusScale, this.maxRadiusScale);
		return scale;
	}

	/// <summary>
	/// A hit offset lands anywhere inside the circle of hitRadius, while a miss offset lands
	/// exactly on its rim. The scale then shrinks both, so a low running hit rate pulls shots
	/// closer to the aim point.
	/// </summary>
	public virtual Vector3 AdjustBulletTrace(Vector3 aimDr, float scale, bool shouldHit)
	{
		Vector2 circleOffset;

		if (shouldHit)
		{
			circleOffset = UnityEngine.Random.insideUnitCircle * hitRadius;
		}
		else
		{
			circleOffset = UnityEngine.Random.insideUnitCircle.normalized * hitRadius;
		}

		circleOffset *= scale;
		Vector3 targetOffset = Quaternion.FromToRotation(Vector3.forward, aimDr) * circleOffset;
		return (aimDr + targetOffset).normalized;
	}
}

public class ExecutionerAimer : BotAimer
{
	public override void GetShootOriginAndDirection (ref Vector3 origin, ref Vector3 dir)
	{
		origin = weapon._port.position;
		bool shouldHit = true;
		// Scale and shouldHit come from counters that earlier OnHitTarget and OnMissTarget calls
		// updated.
		float scale = GetShootRadiusScale(out shouldHit);
		Vector3 botSwerPos = Vector3.zero;

		// isHit is kept from this sweep. It chooses between the exact vector and AdjustBulletTrace
		// below, whichever of the two vectors ends up in botSwerPos.
		bool isHit = weapon.GetBotSweepPosition(out botSwerPos);
		botSwerPos = botSwerPos - weapon._port.position;

		//玩家没躲起来，瞄准玩家拍头
		if(Outset.ActorManager.Instance.LocalPlayer._aiAgent.StateMech.CurrentState != AI_STATE.Hiding)
			botSwerPos = weapon.GetBotAimPosition() - weapon._port.position;

        // A sweep hit fires along the unmodified vector. Otherwise the hit-rate logic offsets the
        // trace.
        if (isHit)
		{
			dir = botSwerPos;
		}
		else
		{
			dir = AdjustBulletTrace(botSwerPos, scale, shouldHit);
		}
	}

	public override void GetShootOriginAndDirection (ref Vector3 origin, ref Vector3 dir, int layermask)
	{
		origin = weapon._port.position;
		bool shouldHit = true;
		float scale = GetShootRadiusScale(out shouldHit);

		Vector3 botSwerPos = Vector3.zero;

		bool isHit = weapon.GetBotSweepPosition(out botSwerPos);
		botSwerPos = botSwerPos - weapon._port.position;

		//玩家没躲起来，瞄准玩家拍头
		if (Outset.ActorManager.Instance.LocalPlayer._aiAgent.StateMech.CurrentState != AI_STATE.Hiding)
			botSwerPos = weapon.GetBotAimPosition() - weapon._port.position;

		if (isHit)
		{
			dir = botSwerPos;
		}
		else
		{
			dir = AdjustBulletTrace(botSwerPos, scale, shouldHit);
		}
	}
}

public class PlayerAimer : Aimer
{
	public override void GetShootOriginAndDirection (ref Vector3 origin, ref Vector3 dir)
	{
        // The ray passes through the exact centre of the screen from the Core camera. The raycast
        // below only draws a debug line and leaves origin and dir as set here.
        Ray ray = PVECameraController.Instance.Core.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0F));
		origin = ray.origin;
        dir = ray.direction;
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000f))
        {
            Debug.DrawLine(origin, hit.point, Color.yellow, 0.0f, true);
        }
	}

    public override void GetShootOriginAndDirection(ref Vector3 origin, ref Vector3 dir, int layermask)
    {
        //屏幕中心的射线
        Ray ray = PVECameraController.Instance.Core.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0F));
        //射线图的碰撞类
        RaycastHit hit;
        //其他的坐标位置
        Vector2 pos = new Vector2();

        //因为英雄面朝的是屏幕的中心  所以用这个方法 计算和目标的距离
        if (Physics.Raycast(ray, out hit, 10000f, layermask))
        {
            Debug.DrawLine(ray.origin, hit.point, Color.yellow, 0.0f, true);
            aimDistance = hit.distance;
        }
        else
        {
            // When nothing on layermask is hit within 10000 units, the distance is taken as 5000.
            aimDistance = 5000f;
        }

        // Scales the aim distance by the stage's distance factor. A factor of 0 gives 0, which
        // lands in the first branch.
        float slopeDis = aimDistance * SectionManager.Instance.stageLevel.distance;

        // Below 100 the value snaps to 0. Otherwise it rounds up to the next multiple of 200: 350
        // gives a remainder of 150 and becomes 400, and 400 stays 400.
        if (slopeDis < 100)
        {
            slopeDis = 0;
        }
        else
        {
            float dis = slopeDis % 200;
            if (dis > 0)
            {
                slopeDis = slopeDis - dis + 200;
            }
        }

        pos = PVEUIManager.Instance.crosshairMng.CS.ChangeDistance((int)slopeDis);

        //这里是 计算屏幕中心。根据调节的坐标，计算当前的屏幕的中心。
        pos = PVEUIManager.Instance.crosshairMng.CS.GetScreenCenter();

        //根据当前屏幕的中心计算屏幕中心的射线图
        Ray ray1 = PVECameraController.Instance.Core.ScreenPointToRay(new Vector3(pos.x, pos.y, 0F));


        // When chapter 2 is unlocked and the stage has a distance factor, or chapter 3 is unlocked
        // and the stage has wind, the shot follows ray1 through the crosshair centre. Otherwise it
        // follows the plain screen-centre ray. The chapter 2 test is checked first, so when both
        // apply only its crosshair call runs.
        if (StageManager.Instance.CheckNewChapterUnLocked(2) && SectionManager.Instance.stageLevel.distance > 0f)
        {
            PVEUIManager.Instance.crosshairMng.CS.OpenOrCloseKeDu(true);
            
			//坐标
			origin = ray1.origin;
            //朝向
            dir = ray1.direction;
        }
        else if (StageManager.Instance.CheckNewChapterUnLocked(3) && SectionManager.Instance.stageLevel.wind_direction != 0f)
        {
            PVEUIManager.Instance.crosshairMng.CS.ShowWindKeDu(true);

			//坐标
			origin = ray1.origin;
			//朝向
			dir = ray1.direction;
        }
        else
        {
			//坐标
			origin = ray.origin;
			//朝向
			dir = ray.direction;
        }

		RaycastHit hitb;
		// This raycast along ray1 only draws a blue debug line and sets nothing.
		if (Physics.Raycast (ray1, out hitb, 10000f, layermask)) 
		{
			Debug.DrawLine (ray1.origin, hitb.point, Color.blue, 0.0f, true);
		}

    }
}
