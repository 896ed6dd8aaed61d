// Stand-in for the engine's NavMeshAgent: it holds what the scripts set and moves nothing.
namespace UnityEngine.AI
{
    /// <summary>
    /// Paths always report complete; isOnNavMesh mirrors enabled, not the engine's placement check.
    /// </summary>
    public enum NavMeshPathStatus
    {
        PathComplete
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status => NavMeshPathStatus.PathComplete;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 destination;
        public bool isStopped;
        public Vector3 velocity;
        public bool updatePosition = true;
        public NavMeshPath path = new NavMeshPath();

        public bool isOnNavMesh => enabled;

        public bool isOnOffMeshLink => false;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }
}
