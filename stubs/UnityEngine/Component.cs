// Stand-in for Unity's components (Component, Behaviour, MonoBehaviour, Renderer, MeshFilter, Mesh, Camera),
// written for this project from the calls its scripts make.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;

        public Transform transform => m_gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return m_gameObject.GetComponent<T>();
        }

        // A clone's component: the same field values, on the clone.
        internal Component CloneFor(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.m_gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        // Calls the method of that name, whatever its access, once that much frame time has passed.
        public void Invoke(string methodName, float time)
        {
            Engine.s_invokes.Add((this, methodName, Engine.s_time + time));
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        private Mesh m_mesh;

        public Mesh mesh => m_mesh ?? (m_mesh = new Mesh());
    }

    public class Camera : Behaviour
    {
        private const float k_fieldOfView = 60f;

        // The enabled camera of the scene tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject cameraObject in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = cameraObject.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // A perspective ray from the camera through a pixel, counted from the bottom left of the screen.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tanHalfFov = (float)Math.Tan(k_fieldOfView * Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2f * pos.x / Screen.width - 1f) * tanHalfFov * aspect, (2f * pos.y / Screen.height - 1f) * tanHalfFov, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
