/*
 * Green-drawn spawn waypoint that holds attack-position sets, a route and root objects for patrol,
 * retreat and route points.
 */
using UnityEngine;

public class SpawnPoint : WayPoint
{
	[Tooltip("可攻击距离权重数组")]
	public AttackPositionSet[] attackPositionSets;
	[Tooltip("行动路线信息")]
	[HideInInspector]
	public Route path;
	[Tooltip("巡逻点ROOT")]
	public GameObject patrolPoints;
	[Tooltip("逃跑点ROOT")]
	public GameObject retreatPoints;
	[Tooltip("路径点ROOT")]
    [HideInInspector]
	public GameObject routePoints;
	public override Color GetPointColor()
	{
		return Color.green;
	}
}
