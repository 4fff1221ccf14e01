// Stand-in for Unity's NavMeshAgent and NavMeshPath (UnityEngine namespace, as in Unity 5): the agent
// walks its object straight toward its destination while not stopped. There is no navigation mesh.
namespace UnityEngine
{
    public class NavMeshPath
    {
    }

    public class NavMeshAgent : Behaviour, IFrameUpdate
    {
        public float speed = 3.5f;
        Vector3 m_Destination;
        bool m_HasDestination;
        bool m_Stopped;

        public Vector3 destination
        {
            get { return m_HasDestination ? m_Destination : transform.position; }
            set
            {
                m_Destination = value;
                m_HasDestination = true;
            }
        }

        public void Stop()
        {
            m_Stopped = true;
        }

        public void Resume()
        {
            m_Stopped = false;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return true;
        }

        void IFrameUpdate.FrameUpdate()
        {
            if (isActiveAndEnabled && m_HasDestination && !m_Stopped)
                transform.position = Vector3.MoveTowards(transform.position, m_Destination, speed * Time.deltaTime);
        }
    }
}
