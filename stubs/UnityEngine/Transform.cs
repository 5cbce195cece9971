// Stand-in for Unity's Transform, written for this project from the calls its scripts make.
// Positions and rotations nest under the parent; a parent's scale is not applied to its children.
namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform m_parent;
        private Vector3 m_localPosition;
        private Quaternion m_localRotation = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.position + m_parent.rotation * m_localPosition; }
            set { m_localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                m_parent = value;
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        /// <summary>
        /// Read-only in this stub; Unity's up can also be set.
        /// </summary>
        public Vector3 up => rotation * Vector3.up;

        // Turns the forward axis towards the point, keeping the up axis as near to worldUp as it can.
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 forward = worldPosition - position;
            if (Vector3.Dot(forward, forward) > 0f)
            {
                rotation = Quaternion.LookRotation(forward, worldUp);
            }
        }
    }
}
