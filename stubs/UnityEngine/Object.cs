// Stand-in for Unity's UnityEngine.Object, written for this project from the calls its scripts make.
namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public string name { get; set; }

        // Clones a GameObject into the scene at the given world pose, under the parent if one is given.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone(position, rotation, parent);
        }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            obj.m_destroyed = true;
            Engine.s_objects.Remove(obj as GameObject);
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
