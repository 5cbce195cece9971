// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Ray, Plane, RaycastHit, Pose),
// written for this project from the calls its scripts make.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// A zero vector gives NaN components here, whereas Unity's normalized returns a zero
        /// vector for one too small to normalize.
        /// </summary>
        internal Vector3 normalized => this * (1f / (float)Math.Sqrt(Dot(this, this)));

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return From(a.ToNumerics() * b.ToNumerics());
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            System.Numerics.Vector3 rotated = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), q.ToNumerics());
            return new Vector3(rotated.X, rotated.Y, rotated.Z);
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            return From(System.Numerics.Quaternion.Inverse(q.ToNumerics()));
        }

        // The rotation whose forward (z) axis is along forward and whose up (y) axis is nearest to upwards.
        internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            // A zero forward gives NaN components here, whereas Unity returns the identity
            // rotation.
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            var axes = new System.Numerics.Matrix4x4(r.x, r.y, r.z, 0f, u.x, u.y, u.z, 0f, f.x, f.y, f.z, 0f, 0f, 0f, 0f, 1f);
            return From(System.Numerics.Quaternion.CreateFromRotationMatrix(axes));
        }

        private System.Numerics.Quaternion ToNumerics()
        {
            return new System.Numerics.Quaternion(x, y, z, w);
        }

        private static Quaternion From(System.Numerics.Quaternion q)
        {
            return new Quaternion(q.X, q.Y, q.Z, q.W);
        }
    }

    public struct Ray
    {
        internal readonly Vector3 m_origin;
        internal readonly Vector3 m_direction;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            m_origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return m_origin + m_direction * distance;
        }
    }

    public struct Plane
    {
        private readonly Vector3 m_normal;
        private readonly float m_distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_normal = inNormal.normalized;
            m_distance = -Vector3.Dot(m_normal, inPoint);
        }

        // True where the ray meets the plane in front of its origin; enter is the distance along the ray.
        public bool Raycast(Ray ray, out float enter)
        {
            float denominator = Vector3.Dot(ray.m_direction, m_normal);
            if (Math.Abs(denominator) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = -(Vector3.Dot(ray.m_origin, m_normal) + m_distance) / denominator;
            return enter > 0f;
        }
    }

    /// <summary>
    /// Has no members in this stub, while Unity's RaycastHit carries the hit point, normal,
    /// distance and collider.
    /// </summary>
    public struct RaycastHit
    {
    }

    public struct Pose
    {
        public Vector3 position;
        public Quaternion rotation;

        public Pose(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }
}
