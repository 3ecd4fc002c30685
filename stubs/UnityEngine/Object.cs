// Stand-in for Unity's Object base class: destroyed-object == null rule, Instantiate, Destroy, Find (not the real engine)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int nextId;
        int m_id = ++nextId;
        string m_name = "";
        internal bool m_destroyed;

        public HideFlags hideFlags;

        public string name
        {
            get
            {
                Component c = this as Component;
                if (c != null && (object)c.m_gameObject != null) return ((Object)c.m_gameObject).m_name;
                return m_name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && (object)c.m_gameObject != null) ((Object)c.m_gameObject).m_name = value;
                else m_name = value;
            }
        }

        internal string rawName { get { return m_name; } set { m_name = value; } }
        internal void NewId() { m_id = ++nextId; }

        internal Object ShallowCopy()
        {
            Object o = (Object)MemberwiseClone();
            o.NewId();
            o.m_destroyed = false;
            o.m_name = m_name + "(Clone)";
            return o;
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        /// <summary>
        /// Equality here is by reference only, so a destroyed object never Equals null. In Unity,
        /// Equals compares the way == does, and a destroyed object equals null.
        /// </summary>
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return m_id; }

        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // Instantiate

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }

        // Destroy

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored, so every object that is not already null goes straight
        /// to EngineHost.DestroyNow. Unity refuses to destroy an asset unless this argument is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_scene = SceneManagement.SceneManager.DontDestroyScene;
        }

        // Find

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineHost.FindObjects(type, false))
                return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineHost.FindObjects(typeof(T), false))
                list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // as in Unity, the array is made of the asked type, so callers may cast it
            List<Object> list = new List<Object>(EngineHost.FindObjects(type, false));
            Object[] found = (Object[])Array.CreateInstance(type, list.Count);
            list.CopyTo(found);
            return found;
        }
    }
}
