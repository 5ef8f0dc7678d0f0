/*
 * Ordered path of scene objects that Awake caches into parallel arrays of WayPoint components and
 * positions; the vehicle spawner hands it to a move agent. Position lookups use
 * WayPoint.GetPosition when the object has a WayPoint and fall back to the object's transform
 * otherwise. OnReachedPathNode passes arrival at an index on to that node's WayPoint.
 */
using UnityEngine;

public class Route : MonoBehaviour 
{
    public SeatType seatType;
	/**路线中需要经过的所有点*/
	public GameObject[] wayPoints;


    private WayPoint[] _pathWayPoints;
    private Vector3[] _pathPositions;
    private Vector3[] _attackPositions;

    public WayPoint[] PathWayPoints
    {
        get { return _pathWayPoints; }
    }
    public int Length
    {
        get { return wayPoints.Length; }
    }

    public Vector3[] PathPositions
    {
        get { return _pathPositions; }
    }

    public Vector3[] AttackPositions
    {
        get { return _attackPositions; }
    }

	/// <summary>
	/// Draws each segment between consecutive points, raised 0.2 units, in the color of the
	/// WayPoint where the segment starts.
	/// </summary>
	protected void OnDrawGizmos()
	{
		for(int i = 0;i < wayPoints.Length; i++)
		{
			if(i+1<wayPoints.Length)
			{
				if(wayPoints[i]==null )
					continue;
				WayPoint point  = wayPoints[i].GetComponent<WayPoint>();
				Gizmos.color = point.GetPointColor();
				
				Vector3 from = wayPoints[i].transform.position;
				from.y += 0.2f;
				Vector3 to = wayPoints[i+1].transform.position;
				to.y += 0.2f;
				Gizmos.DrawLine(from,to);
			}
		}
	}

    /// <summary>
    /// The arrays have the same length as wayPoints; a null entry leaves its slots at null and
    /// Vector3.zero.
    /// </summary>
    private void Awake()
    {
        if(wayPoints == null)
           return ;
        _pathWayPoints = new WayPoint[wayPoints.Length];
        _pathPositions = new Vector3[wayPoints.Length];
        _attackPositions = new Vector3[wayPoints.Length];
        for (int i = 0; i < wayPoints.Length; ++i)
        {
            if (wayPoints[i] != null)
            {
                _pathWayPoints[i] = wayPoints[i].GetComponent<WayPoint>();
                _pathPositions[i] = _pathWayPoints[i] == null ? wayPoints[i].transform.position : _pathWayPoints[i].GetPosition();
                // Filled with the same value as the path position.
                _attackPositions[i] = _pathWayPoints[i] == null ? wayPoints[i].transform.position : _pathWayPoints[i].GetPosition();
            }
        }
    }

    public Vector3 GetStartPosition()
    {
        if (_pathWayPoints[0] != null)
        {
            return _pathWayPoints[0].GetPosition();
        }
        else
        {
            return transform.position;
        }
    }

    /// <summary>
    /// Faces from the first node toward the second, and falls back to the route's own rotation when
    /// either node has no WayPoint.
    /// </summary>
    public Quaternion GetStartRotation()
    {
        if (_pathWayPoints[0] != null && _pathWayPoints[1] != null)
        {
            return Quaternion.LookRotation(_pathWayPoints[1].GetPosition() - _pathWayPoints[0].GetPosition());
        }
        else
        {
            return transform.rotation;
        }
    }

	public void OnReachedPathNode(GameObject obj,int index)
	{
        // Indices out of range and nodes without a WayPoint are ignored.
        if (index < 0 || index >= _pathWayPoints.Length || _pathWayPoints[index] == null)
        {
            return;
        }
        _pathWayPoints[index].OnReached(obj);
	}
}
