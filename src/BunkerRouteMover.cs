/*
 * Loads the current bunker's route into MoveInfo.wayPoints, then lets BunkerPathMover walk those
 * points in order.
 */
using System.Collections.Generic;

/// <summary>
/// Walks the route that leaves the current bunker.
/// </summary>
public class BunkerRouteMover : BunkerPathMover
{
    public override void Start(PVEMoveAgent.MoveInfo info)
    {
        if (info.curBunker != null && info.curBunker.Route != null)
        {
            Route route = info.curBunker.Route.GetComponent<Route>();
            if (route != null)
            {
                // Copied into a new list; with no bunker, route object or Route component,
                // info.wayPoints stays as the caller passed it.
                info.wayPoints = new List<WayPoint>(route.PathWayPoints);
            }
        }
        base.Start(info);
    }
}
