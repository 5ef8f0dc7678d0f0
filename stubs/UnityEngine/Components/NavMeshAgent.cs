// Stand-in for UnityEngine.AI.NavMeshAgent and OffMeshLinkData: no nav mesh; an agent walks straight to its destination at its speed, moving its transform each frame.
using System;

namespace UnityEngine.AI
{
    public struct OffMeshLinkData
    {
        public Vector3 startPos { get; internal set; }

        public Vector3 endPos { get; internal set; }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 _destination;
        private bool _hasPath;

        public float speed { get; set; } = 3.5f;

        public float angularSpeed { get; set; } = 120f;

        public float stoppingDistance { get; set; }

        public bool isStopped { get; set; }

        public bool updatePosition { get; set; } = true;

        public bool updateRotation { get; set; } = true;

        public Vector3 velocity { get; set; }

        // The straight line needs no planning, so a path is never pending.
        public bool pathPending
        {
            get { return false; }
        }

        // With no nav mesh to leave, an enabled agent on an active object counts as on it.
        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        // There are no off-mesh links on a straight walk.
        public bool isOnOffMeshLink
        {
            get { return false; }
        }

        public OffMeshLinkData currentOffMeshLinkData
        {
            get { return default(OffMeshLinkData); }
        }

        // Straight-line distance left to the destination; 0 without a path.
        public float remainingDistance
        {
            get { return _hasPath ? ComponentMath.Length(ComponentMath.Sub(_destination, transform.position)) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
            velocity = new Vector3(0f, 0f, 0f);
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Stop(bool stopUpdates)
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        public void CompleteOffMeshLink()
        {
        }

        private void Update()
        {
            if (!_hasPath || isStopped)
            {
                velocity = new Vector3(0f, 0f, 0f);
                return;
            }
            Vector3 position = transform.position;
            Vector3 toTarget = ComponentMath.Sub(_destination, position);
            float distance = ComponentMath.Length(toTarget);
            float step = Math.Min(speed * Time.deltaTime, distance - stoppingDistance);
            if (step <= 0f || Time.deltaTime <= 0f)
            {
                velocity = new Vector3(0f, 0f, 0f);
                return;
            }
            Vector3 direction = ComponentMath.Mul(toTarget, 1f / distance);
            velocity = ComponentMath.Mul(direction, step / Time.deltaTime);
            if (updatePosition)
            {
                transform.position = step >= distance ? _destination : ComponentMath.Add(position, ComponentMath.Mul(direction, step));
            }
            // The agent turns about the vertical axis to face where it walks.
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (updateRotation && ComponentMath.Length(flat) > 1e-4f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
            // Reaching the destination itself ends the path.
            if (step >= distance)
            {
                _hasPath = false;
            }
        }
    }
}
