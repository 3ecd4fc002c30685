using UnityEngine;

namespace Melmera
{
    /// <summary>
    /// One live instance per type. A persistent singleton keeps the first instance across scenes
    /// and destroys later copies; a scene singleton is replaced by the newest one.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T m_instance;
        private static bool m_persistent;

        public static T instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType<T>();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// For a persistent singleton made on demand: the live instance, else a new one on its own
        /// object, kept across scenes.
        /// </summary>
        protected static T FindOrCreate()
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<T>();
                m_persistent = true;
            }
            return m_instance;
        }

        public static bool hasInstance
        {
            get { return instance != null; }
        }

        protected virtual void Awake()
        {
            InitSinglenton(false);
        }

        protected void InitSinglenton(bool dontDestroyOnLoad)
        {
            if (m_instance != null && !ReferenceEquals(m_instance, this) && m_persistent)
            {
                Destroy(gameObject);
                return;
            }

            m_instance = this as T;
            m_persistent = dontDestroyOnLoad;

            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(m_instance, this))
            {
                m_instance = null;
                m_persistent = false;
            }
        }
    }

    public class StaticInstance<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T instance { get; private set; }

        protected virtual void Awake()
        {
            instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }
    }
}
