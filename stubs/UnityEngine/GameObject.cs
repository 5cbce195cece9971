// Stand-in for Unity's GameObject, written for this project from the calls its scripts make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        private readonly Transform m_transform;
        private bool m_active = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_transform = (Transform)AddComponent(typeof(Transform));
            if (inScene)
            {
                Engine.s_objects.Add(this);
            }
        }

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in the
        /// project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get
            {
                CheckAlive();
                return m_transform;
            }
        }

        public bool activeSelf => m_active;

        public bool activeInHierarchy => m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            CheckAlive();
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            m_active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType);
            component.m_gameObject = this;
            m_components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Active objects of the scene with this tag; prefabs are assets and never found.
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object has gives an empty array in this stub, unlike Unity, which
            // throws for a tag that is not defined.
            return Engine.s_objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.s_objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        // Calls the method of that name, whatever its access, on every script of this object.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour script in m_components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    received = true;
                    Engine.Call(script, method, value);
                }
            }
            if (!received)
            {
                Engine.Log.Add("error: SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        internal GameObject Clone(Vector3 position, Quaternion rotation, Transform parent)
        {
            var clone = new GameObject(name + "(Clone)") { tag = tag, m_active = m_active };
            clone.m_transform.localScale = m_transform.localScale;
            clone.m_transform.position = position;
            clone.m_transform.rotation = rotation;
            clone.m_transform.parent = parent;
            foreach (Component component in m_components.Where(c => c != m_transform))
            {
                clone.m_components.Add(component.CloneFor(clone));
            }
            return clone;
        }

        private void CheckAlive()
        {
            if (m_destroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }
        }
    }

    internal class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
