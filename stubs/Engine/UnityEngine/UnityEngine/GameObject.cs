// Stand-in for Unity's GameObject (engine not available here): components, activity, finding by name and path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live GameObject, scene objects and prefab templates, in creation order.
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool isAsset;        // a prefab template (Resources.Load): not in the scene
        internal bool isPlaceholder;  // stands for missing scene or prefab content
        internal int placeholderDepth;
        internal bool keepOnLoad;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool withTransform)
        {
            m_Name = name;
            isPlaceholder = Lifecycle.building;
            all.Add(this);
            if (withTransform)
            {
                // Every object gets a RectTransform here, while Unity gives a plain Transform
                // unless a RectTransform is added.
                m_Transform = new RectTransform();
                m_Transform.m_GameObject = this;
                components.Add(m_Transform);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted, while Unity rejects tags that are not defined in the
            // project.
            set { m_Tag = value; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed)
                {
                    return false;
                }
                Transform p = m_Transform.m_Parent;
                return ReferenceEquals(p, null) ? !isAsset : p.m_GameObject.activeInHierarchy;
            }
        }

        internal bool inScene
        {
            get { return !m_Destroyed && !m_Transform.root.m_GameObject.isAsset; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value && !m_Destroyed)
            {
                m_ActiveSelf = value;
                Lifecycle.SyncTree(this);
            }
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                return m_Transform;
            }
            // No RequireComponent or DisallowMultipleComponent attribute is honoured here, unlike
            // Unity's AddComponent.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            components.Add(c);
            Lifecycle.Added(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Without the placeholder rule.
        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            // On a placeholder, a missing component is created and added, where Unity's
            // GetComponent returns null.
            if (ReferenceEquals(c, null) && isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !m_Destroyed)
            {
                c = AddComponent(type);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            if (found.Length > 0)
            {
                return found[0];
            }
            // A placeholder with no match creates the component on itself, while Unity returns
            // null.
            return isPlaceholder ? GetComponent<T>() : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && go.inScene && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, while Unity's GetComponentInParent skips them
            // unless asked to include them.
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                foreach (Component c in t.m_GameObject.components)
                {
                    if (c is T && !c.m_Destroyed)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        // By name, or by path ("Popups/Top/Quest_Popup"); active scene objects only.
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (bool roots in new[] { true, false })
            {
                if (!roots && rootOnly)
                {
                    break;
                }
                foreach (GameObject go in all.ToArray())
                {
                    if (go.m_Name != parts[0] || (ReferenceEquals(go.m_Transform.m_Parent, null) != roots) || !go.inScene || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (parts.Length == 1)
                    {
                        return go;
                    }
                    Transform t = go.m_Transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (!ReferenceEquals(t, null) && t.m_GameObject.activeInHierarchy)
                    {
                        return t.m_GameObject;
                    }
                }
            }
            return null;
        }
    }
}
