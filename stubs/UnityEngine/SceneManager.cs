// Stand-in for Unity's SceneManager: scenes are built by builders the player registers (not the real engine)
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal class SceneData
    {
        static int nextHandle;
        public string name;
        public int buildIndex = -1;
        public bool isLoaded;
        public int handle = ++nextHandle;
    }

    public struct Scene
    {
        internal SceneData d;

        internal Scene(SceneData data) { d = data; }

        public string name { get { return d == null ? null : d.name; } }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> list = new List<GameObject>();
            // A scene with no data gives an empty array here; Unity throws an ArgumentException
            // for an invalid scene.
            if (d == null) return list.ToArray();
            foreach (GameObject go in EngineHost.objects)
                if (go.m_transform.m_parent == null && go.m_scene == d && !go.m_destroyed) list.Add(go);
            return list.ToArray();
        }

        public override bool Equals(object other) { return other is Scene && ((Scene)other).d == d; }
        public override int GetHashCode() { return d == null ? 0 : d.handle; }
    }

    public static class SceneManager
    {
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static List<string> buildOrder = new List<string>();
        static List<SceneData> loaded = new List<SceneData>();
        static SceneData active;
        static SceneData building;
        static SceneData ddol;
        static List<Pending> pending = new List<Pending>();
        static int loading;

        class Pending
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation op;
            public int notBefore;
            public SceneData unload;
        }

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager() { Reset(); }

        /// <summary>Host API: the builder that creates a scene's GameObjects when it is loaded (its build index is the registration order).</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!builders.ContainsKey(name)) buildOrder.Add(name);
            builders[name] = build;
        }

        internal static SceneData DontDestroyScene
        {
            get
            {
                if (ddol == null) ddol = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
                return ddol;
            }
        }

        internal static SceneData SceneForNewObjects { get { return building ?? active; } }

        internal static void Reset()
        {
            pending.Clear();
            loading = 0;
            loaded.Clear();
            ddol = null;
            building = null;
            active = new SceneData { name = "", isLoaded = true };
            loaded.Add(active);
            sceneLoaded = null;
            sceneUnloaded = null;
        }

        public static Scene GetActiveScene() { return new Scene(active); }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in loaded)
                if (s.name == name) return new Scene(s);
            return new Scene(null);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // A null object, an invalid scene or a non-root object is silently ignored here; Unity
            // raises an error for these.
            if (go == null || scene.d == null || go.m_transform.m_parent != null) return;
            go.m_scene = scene.d;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            EngineHost.Write("[Scene] LoadScene " + sceneName + " (" + mode + ")");
            // Outside a frame, deferral or another load, the scene is built at once, before this
            // call returns; otherwise it is queued with the current frame as its earliest frame.
            // Unity always loads it in the next frame.
            if (!EngineHost.inFrame && EngineHost.deferDepth == 0 && loading == 0)
            {
                Load(sceneName, mode, null);
                EngineHost.AfterHostBuild();
            }
            else pending.Add(new Pending { name = sceneName, mode = mode, notBefore = Time.frameCount });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            EngineHost.Write("[Scene] LoadScene " + sceneName + " (" + mode + ")");
            AsyncOperation op = new AsyncOperation();
            pending.Add(new Pending { name = sceneName, mode = mode, op = op, notBefore = Time.frameCount + 1 });
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (Time.frameCount < p.notBefore) continue;
                if (p.op != null && !p.op.allowSceneActivation)
                {
                    p.op.m_progress = 0.9f;
                    continue;
                }
                pending.Remove(p);
                if (p.unload != null) Unload(p.unload, p.op);
                else Load(p.name, p.mode, p.op);
            }
        }

        static void Unload(SceneData s, AsyncOperation op)
        {
            foreach (GameObject go in new Scene(s).GetRootGameObjects())
                EngineHost.DestroyNow(go);
            s.isLoaded = false;
            loaded.Remove(s);
            if (active == s && loaded.Count > 0) active = loaded[0];
            if (op != null) op.Complete();
            if (sceneUnloaded != null) sceneUnloaded(new Scene(s));
        }

        static void Load(string name, LoadSceneMode mode, AsyncOperation op)
        {
            loading++;
            try { DoLoad(name, mode, op); }
            finally { loading--; }
        }

        static void DoLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in loaded.ToArray())
                    Unload(s, null);
            }
            SceneData sd = new SceneData { name = name, buildIndex = buildOrder.IndexOf(name) };
            loaded.Add(sd);
            if (mode == LoadSceneMode.Single)
            {
                active = sd;
            }
            Action build;
            builders.TryGetValue(name, out build);
            SceneData prev = building;
            building = sd;
            EngineHost.BeginDefer();
            try
            {
                // An unregistered name still gives an empty loaded scene with buildIndex -1 and
                // fires sceneLoaded; Unity refuses to load a scene that is not in the build
                // settings and logs an error.
                if (build != null) build();
                else EngineHost.Write("[Scene] unknown scene " + name + ": loaded empty");
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = prev;
                sd.isLoaded = true;
                EngineHost.EndDefer();
            }
            EngineHost.Write("[Scene] loaded " + name);
            if (op != null) op.Complete();
            if (sceneLoaded != null) sceneLoaded(new Scene(sd), mode);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
