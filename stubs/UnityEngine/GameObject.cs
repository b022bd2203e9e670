// Stand-in for the Unity engine's GameObject (components, activation, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Destroying;

        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer in this stub, whereas Unity accepts only 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.s_Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
                AddComponent(type);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                    return false;
                Transform parent = m_Transform.m_Parent;
                return parent == null || parent.m_GameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            // Only the first type named by each RequireComponent attribute (m_Type0) is added in
            // this stub, whereas Unity adds every type the attribute names.
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
                    AddComponent(require.m_Type0);
            }
            // A new instance is always created and appended in this stub, so
            // DisallowMultipleComponent is ignored, whereas Unity refuses a second component of
            // such a type.
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
                Engine.Refresh(behaviour);
            return component;
        }

        // A UI object's RectTransform takes the place of its plain Transform.
        internal void ReplaceTransform(RectTransform rect)
        {
            Transform old = m_Transform;
            rect.m_GameObject = this;
            rect.m_LocalPosition = old.m_LocalPosition;
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;
            rect.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
                old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rect;
            rect.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rect.m_Children)
                child.m_Parent = rect;
            m_Components[0] = rect;
            m_Transform = rect;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>()
        {
            object component = GetComponent(typeof(T));
            return component == null ? default(T) : (T)component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_Destroyed && type.IsInstanceOfType(component))
                    return component;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false, true);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, true, includeInactive);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, true, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool children, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component component in m_Components)
            {
                if (!component.m_Destroyed && component is T)
                    found.Add((T)(object)component);
            }
            if (children)
            {
                foreach (Transform child in m_Transform.m_Children)
                    child.m_GameObject.Collect(found, true, includeInactive);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                {
                    T component = t.m_GameObject.GetComponent<T>();
                    if (component != null)
                        return component;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                received |= t.m_GameObject.Send(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Sends to every MonoBehaviour of this object while it is active; true if any has the method.
        internal bool Send(string methodName, object value)
        {
            if (!activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component component in m_Components.ToArray())
            {
                if (component is MonoBehaviour && !component.m_Destroyed)
                    received |= Engine.Send(component, methodName, value);
            }
            return received;
        }

        /// <summary>
        /// The name is compared as a whole string in this stub, so a name containing '/' is not
        /// read as a hierarchy path the way Unity reads it.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }
}
