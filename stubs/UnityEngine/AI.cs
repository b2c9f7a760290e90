// Stand-in for the Unity engine's navigation: there is no mesh, the agent walks straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        private Vector3 _destination;
        private bool _hasDestination, _stopped;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasDestination = true;
            return true;
        }

        public void Stop() { _stopped = true; }

        public void Resume() { _stopped = false; }

        internal void Move(float deltaTime)
        {
            if (_stopped || !_hasDestination || !enabled)
            {
                return;
            }
            Vector3 way = _destination - transform.position;
            float step = speed * deltaTime;
            // Moves straight at full speed with no acceleration or path, unlike Unity's agent.
            transform.position = way.magnitude <= step ? _destination : transform.position + way.normalized * step;
        }
    }
}
