// Stand-in for the engine's NavMeshAgent: on the open ground of the NavMesh stand-in a destination is reached at once
// (the transform moves there, nothing remains, no path is left); a stopped agent keeps its destination until it goes on.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        bool _isStopped;
        bool _hasPath;
        Vector3 _destination;
        Vector3 _nextPosition;
        bool _updatePosition = true;
        static bool _told;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float radius { get; set; } = 0.5f;
        public float stoppingDistance { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public int agentTypeID { get; set; }
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public bool updateUpAxis { get; set; } = true;
        public Vector3 velocity { get; set; }

        /// <summary>
        /// Any active, enabled agent counts as on the mesh in this stub, unlike Unity, which also
        /// needs the agent placed on a baked navigation mesh.
        /// </summary>
        public bool isOnNavMesh => isActiveAndEnabled;
        /// <summary>
        /// Always false in this stub; Unity reports true while a requested path is still being
        /// computed.
        /// </summary>
        public bool pathPending => false;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 steeringTarget => _hasPath ? _destination : nextPosition;
        public float remainingDistance => _hasPath ? Vector3.Distance(nextPosition, _destination) : 0f;

        public Vector3 destination
        {
            get => _destination;
            set => SetDestination(value);
        }

        /// <summary>When off, the agent moves on its own (nextPosition) and leaves the transform where it is.</summary>
        public bool updatePosition
        {
            get => _updatePosition;
            set
            {
                if (_updatePosition && !value)
                {
                    _nextPosition = transform.position;
                }
                _updatePosition = value;
            }
        }

        public Vector3 nextPosition => _updatePosition ? transform.position : _nextPosition;

        public bool isStopped
        {
            get => _isStopped;
            set
            {
                _isStopped = value;
                if (!value && _hasPath)
                {
                    Arrive();
                }
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            if (!_told)
            {
                _told = true;
                Debug.Log("NavMeshAgent.SetDestination: no navigation is simulated here; agents reach their destination at once.");
            }
            _destination = target;
            _hasPath = true;
            if (!_isStopped)
            {
                // An unstopped agent jumps to the target within this call in this stub, unlike
                // Unity, which computes a path and moves the agent over later frames at its speed.
                Arrive();
            }
            return true;
        }

        void Place(Vector3 position)
        {
            _nextPosition = position;
            if (_updatePosition)
            {
                transform.position = position;
            }
        }

        void Arrive()
        {
            Place(_destination);
            velocity = Vector3.zero;
            _hasPath = false;
        }

        public void ResetPath() => _hasPath = false;

        public bool Warp(Vector3 newPosition)
        {
            _hasPath = false;
            _destination = newPosition;
            Place(newPosition);
            return true;
        }

        public void Move(Vector3 offset) => Place(nextPosition + offset);

        /// <summary>True when something blocks the straight line to the target; on open ground nothing does.</summary>
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit) => NavMesh.Raycast(nextPosition, targetPosition, out hit, areaMask);

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(nextPosition, targetPosition, areaMask, path);
    }
}
