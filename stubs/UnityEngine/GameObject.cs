// Stand-in for Unity's GameObject (not the real engine)
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true;
        internal bool m_isPrefab;
        internal SceneData m_scene;
        string m_tag = "Untagged";
        int m_layer;

        public bool isStatic;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            rawName = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineHost.RegisterGameObject(this);
        }

        /// <summary>Host API: a prefab asset that lives outside every scene (not found by Find, not ticked).</summary>
        public static GameObject CreatePrefab(string name)
        {
            EngineHost.prefabDepth++;
            try { return new GameObject(name); }
            finally { EngineHost.prefabDepth--; }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_active) return false;
                Transform p = m_transform.m_parent;
                return p == null || p.m_gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Any string is stored as the tag here, and null becomes Untagged, unlike Unity, which
        /// throws when the tag is not defined in the project's tag settings.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored as the layer here, whereas Unity accepts only layers 0 to 31 and
        /// reports an error for other values.
        /// </summary>
        public int layer { get { return m_layer; } set { m_layer = value; } }

        public Scene scene { get { return new Scene(sceneData); } }

        internal SceneData sceneData
        {
            get
            {
                Transform t = m_transform;
                while (t.m_parent != null) t = t.m_parent;
                return t.m_gameObject.m_scene;
            }
        }

        public bool CompareTag(string tag) { return m_tag == tag; }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            EngineHost.ActiveChanged(this, was);
        }

        // Components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return m_transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type rt in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null && !rt.IsAbstract)
                        AddComponent(rt);
            }
            Component c;
            EngineHost.constructingGameObject = this;
            try { c = (Component)Activator.CreateInstance(componentType, true); }
            finally { EngineHost.constructingGameObject = null; }
            c.m_gameObject = this;
            m_components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (c.GetType().Name == type || c.GetType().FullName == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_components)
                if (c is T) results.Add((T)(object)c);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (Transform t in EngineHost.Tree(m_transform))
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                T c = t.m_gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Transform t in EngineHost.Tree(m_transform))
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                Component c = t.m_gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (Transform t in EngineHost.Tree(m_transform))
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_gameObject.m_components)
                    if (c is T) results.Add((T)(object)c);
            }
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
                T c = t.m_gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        // Messages

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = activeInHierarchy && EngineHost.Deliver(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (Transform t in EngineHost.Tree(m_transform))
                if (t.m_gameObject.activeInHierarchy && EngineHost.Deliver(t.m_gameObject, methodName, parameter))
                    received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // Find

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in EngineHost.LiveObjects())
                {
                    if (go.m_transform.m_parent != null || go.name != rootName) continue;
                    Transform t = rest == null ? go.m_transform : go.m_transform.Find(rest);
                    if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
                }
                if (!name.StartsWith("/"))
                {
                    foreach (GameObject go in EngineHost.LiveObjects())
                    {
                        if (go.name != rootName || !go.activeInHierarchy) continue;
                        Transform t = rest == null ? go.m_transform : go.m_transform.Find(rest);
                        if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that no object uses just gives an empty array in this stub, unlike Unity, which
        /// throws when the tag is not defined in the project's tag settings.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineHost.LiveObjects())
                if (go.m_tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

}
