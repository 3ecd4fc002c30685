// Host API of the Unity engine stand-in (not the real engine): the frame loop, life cycle, coroutines, Invoke,
// messages and destroys, run by the player program and the tests in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Every Debug.Log/LogWarning/LogError line and engine note ("[Scene] ...").</summary>
        public static List<string> log = new List<string>();
        /// <summary>Also write each log line to the console.</summary>
        public static bool echo;
        /// <summary>Fired after each FixedUpdate pass (the physics stand-in computes overlaps here).</summary>
        public static event Action afterFixedUpdate;
        /// <summary>Set by Application.Quit: the player stops.</summary>
        public static bool quitRequested;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeCall> invokes = new List<InvokeCall>();
        static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static List<Behaviour> deferred = new List<Behaviour>();
        internal static int deferDepth;
        internal static int prefabDepth;
        internal static GameObject constructingGameObject;
        internal static bool inFrame;
        static bool inEndOfFrame;
        static int fixedSteps;
        static double fixedAccum;

        internal const int WaitFrame = 0, WaitSeconds = 1, WaitEndOfFrame = 2, WaitFixed = 3, WaitCoroutine = 4, WaitAsync = 5;

        internal class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        // ---- host API ----

        /// <summary>Runs one frame: Start, FixedUpdate (+afterFixedUpdate), Update, Invokes, coroutines, LateUpdate,
        /// end-of-frame coroutines, destroys, pending scene loads.</summary>
        public static void Tick()
        {
            inFrame = true;
            try
            {
                Time.m_frameCount++;
                // Every frame advances by the fixed Time.frameStep, not by measured real time as
                // in the Unity player.
                Time.m_unscaledDeltaTime = Time.frameStep;
                Time.m_unscaledTime += Time.frameStep;
                Time.m_deltaTime = Time.frameStep * Time.timeScale;
                Time.m_time += Time.m_deltaTime;
                Input.BeginFrame();

                foreach (Behaviour b in behaviours.ToArray())
                    if (!b.m_destroyed && b.m_enableCalled && !b.m_started) DoStart(b);

                fixedAccum += Time.m_deltaTime;
                // The frame's delta is not clamped first, so a large frameStep or timeScale runs
                // as many fixed steps as fit; Unity clamps the frame's delta to
                // Time.maximumDeltaTime before running fixed steps.
                while (Time.fixedDeltaTime > 0f && fixedAccum >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedAccum -= Time.fixedDeltaTime;
                    Time.m_fixedTime += Time.fixedDeltaTime;
                    fixedSteps++;
                    Time.m_inFixedStep = true;
                    try
                    {
                        foreach (Behaviour b in behaviours.ToArray())
                            if (Runnable(b)) CallLife(b, "FixedUpdate");
                        if (afterFixedUpdate != null) afterFixedUpdate();
                        ResumeCoroutines(WaitFixed);
                    }
                    finally { Time.m_inFixedStep = false; }
                }

                foreach (Behaviour b in behaviours.ToArray())
                {
                    if (b.m_destroyed || !b.m_enableCalled) continue;
                    if (!b.m_started) DoStart(b);
                    if (Runnable(b)) CallLife(b, "Update");
                }
                RunInvokes();
                ResumeCoroutines(WaitFrame);
                foreach (Behaviour b in behaviours.ToArray())
                    if (Runnable(b)) CallLife(b, "LateUpdate");
                inEndOfFrame = true;
                ResumeCoroutines(WaitEndOfFrame);
                inEndOfFrame = false;
                ProcessDestroys();
                SceneManager.ProcessPending();
                PlayerPrefs.Flush();
                Input.EndFrame();
            }
            finally
            {
                inFrame = false;
                inEndOfFrame = false;
            }
        }

        /// <summary>Runs frames for this many seconds of unscaled time (one frame = 0.02 s).</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.frameStep);
            for (int i = 0; i < frames; i++) Tick();
        }

        /// <summary>Drops every object and loaded scene (they compare equal to null afterwards, without callbacks),
        /// resets clock, Random, Input, log and the in-memory PlayerPrefs (re-read from file on next use).
        /// Registered scene builders and prefab builders stay registered.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
                MarkDestroyed(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            deferDepth = 0;
            prefabDepth = 0;
            inFrame = false;
            fixedSteps = 0;
            fixedAccum = 0;
            Resources.Reset();
            SceneManager.Reset();
            PlayerPrefs.Flush();
            PlayerPrefs.Unload();
            Time.Reset();
            Random.ResetState();
            Input.Reset();
            Application.Reset();
            quitRequested = false;
            log.Clear();
        }

        /// <summary>Runs a scene-style builder: Awake/OnEnable of everything it creates run after it returns, in creation order.</summary>
        public static void Build(Action build)
        {
            BeginDefer();
            try { build(); }
            finally { EndDefer(); }
            AfterHostBuild();
        }

        // A build run by the host between frames ends like a frame would: Destroy calls made in Awake take effect.
        internal static void AfterHostBuild()
        {
            if (!inFrame) ProcessDestroys();
        }

        /// <summary>Builds a prefab asset: every GameObject created inside lives outside the scenes and never runs.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            prefabDepth++;
            try { return build(); }
            finally { prefabDepth--; }
        }

        internal static void Write(string line)
        {
            log.Add(line);
            if (echo) Console.WriteLine(line);
        }

        // ---- objects ----

        internal static void RegisterGameObject(GameObject go)
        {
            if (prefabDepth > 0)
            {
                go.m_isPrefab = true;
                return;
            }
            go.m_scene = SceneManager.SceneForNewObjects;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects() { return objects; }

        internal static List<Transform> Tree(Transform root)
        {
            List<Transform> list = new List<Transform>();
            AddTree(root, list);
            return list;
        }

        static void AddTree(Transform t, List<Transform> list)
        {
            list.Add(t);
            foreach (Transform c in t.m_children) AddTree(c, list);
        }

        // callers run no game code while they walk it, so the list needs no copy
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in objects)
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void MakePrefab(Transform root)
        {
            foreach (Transform t in Tree(root))
            {
                t.m_gameObject.m_isPrefab = true;
                objects.Remove(t.m_gameObject);
                foreach (Component c in t.m_gameObject.m_components)
                    if (c is Behaviour) behaviours.Remove((Behaviour)c);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Component c in go.m_components) c.m_destroyed = true;
        }

        // ---- life cycle ----

        internal static void BeginDefer() { deferDepth++; }

        internal static void EndDefer()
        {
            if (deferDepth > 0) deferDepth--;
            if (deferDepth > 0) return;
            while (deferred.Count > 0)
            {
                Behaviour[] list = deferred.ToArray();
                deferred.Clear();
                foreach (Behaviour b in list) DoWake(b);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.m_gameObject.m_isPrefab) return;
            behaviours.Add(b);
            if (c.m_gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (deferDepth > 0) deferred.Add(b);
            else DoWake(b);
        }

        static void DoWake(Behaviour b)
        {
            if (b.m_destroyed || b.m_gameObject.m_isPrefab || !b.m_gameObject.activeInHierarchy) return;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                CallLife(b, "Awake");
            }
            if (!b.m_destroyed && b.enabledRaw && !b.m_enableCalled && b.m_gameObject.activeInHierarchy)
            {
                b.m_enableCalled = true;
                CallLife(b, "OnEnable");
            }
        }

        static void Disable(Behaviour b)
        {
            if (!b.m_enableCalled) return;
            b.m_enableCalled = false;
            CallLife(b, "OnDisable");
        }

        static void DoStart(Behaviour b)
        {
            b.m_started = true;
            object r = CallLife(b, "Start");
            if (r is IEnumerator && b is MonoBehaviour)
                StartCoroutine((MonoBehaviour)b, (IEnumerator)r, "Start");
        }

        static bool Runnable(Behaviour b) { return !b.m_destroyed && b.m_enableCalled && b.m_started; }

        internal static void ActiveChanged(GameObject root, bool was)
        {
            if (root.m_isPrefab || root.m_destroyed) return;
            bool now = root.activeInHierarchy;
            if (was == now) return;
            foreach (Transform t in Tree(root.m_transform))
            {
                GameObject go = t.m_gameObject;
                foreach (Component c in go.m_components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b == null) continue;
                    if (now)
                    {
                        if (go.activeInHierarchy) Wake(b);
                    }
                    else
                    {
                        Disable(b);
                        if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b, x => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_destroyed || b.m_gameObject == null || b.m_gameObject.m_isPrefab) return;
            if (b.enabledRaw)
            {
                if (b.m_awoken && b.m_gameObject.activeInHierarchy) Wake(b);
            }
            else Disable(b);
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, t <= 0f ? double.MinValue : Time.m_time + t));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10 && destroyQueue.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < destroyQueue.Count; i++)
                {
                    if (destroyQueue[i].Value <= Time.m_time + 1e-6)
                    {
                        due.Add(destroyQueue[i].Key);
                        destroyQueue.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if ((go != null && go.m_isPrefab) || (comp != null && comp.m_gameObject != null && comp.m_gameObject.m_isPrefab))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (go != null)
            {
                List<Transform> tree = Tree(go.m_transform);
                foreach (Transform t in tree)
                    foreach (Component c in t.m_gameObject.m_components.ToArray())
                        if (c is Behaviour) Disable((Behaviour)c);
                foreach (Transform t in tree)
                    foreach (Component c in t.m_gameObject.m_components.ToArray())
                        if (c is Behaviour && ((Behaviour)c).m_awoken && !c.m_destroyed) CallLife((Behaviour)c, "OnDestroy");
                foreach (Transform t in tree)
                {
                    foreach (Component c in t.m_gameObject.m_components) Forget(c);
                    MarkDestroyed(t.m_gameObject);
                    objects.Remove(t.m_gameObject);
                }
                if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
            }
            else if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (comp != null)
            {
                Behaviour b = comp as Behaviour;
                if (b != null)
                {
                    Disable(b);
                    if (b.m_awoken) CallLife(b, "OnDestroy");
                }
                Forget(comp);
                if (comp.m_gameObject != null) comp.m_gameObject.m_components.Remove(comp);
                comp.m_destroyed = true;
            }
            else obj.m_destroyed = true;
        }

        static void Forget(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            behaviours.Remove(b);
            deferred.Remove(b);
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, x => true);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // ---- reflection calls ----

        static Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                methodCache[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        static Dictionary<Type, Dictionary<string, MethodInfo>> parameterlessCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo Parameterless(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!parameterlessCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                parameterlessCache[type] = byName;
            }
            MethodInfo found;
            if (!byName.TryGetValue(name, out found))
            {
                foreach (MethodInfo m in Methods(type, name))
                    if (m.GetParameters().Length == 0) { found = m; break; }
                byName[name] = found;
            }
            return found;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static object CallLife(Behaviour b, string name)
        {
            MethodInfo m = Parameterless(b.GetType(), name);
            return m == null ? null : Invoke(b, m, null);
        }

        // the choice depends only on the receiver type, the name and the argument's type (or its being null)
        static Dictionary<(Type, string, Type), MethodInfo> pickCache = new Dictionary<(Type, string, Type), MethodInfo>();
        static HashSet<MethodInfo> takingArg = new HashSet<MethodInfo>();

        static MethodInfo Pick(Type type, string name, object arg, out bool takesArg)
        {
            (Type, string, Type) key = (type, name, arg == null ? null : arg.GetType());
            MethodInfo found;
            if (!pickCache.TryGetValue(key, out found))
            {
                found = DoPick(type, name, arg);
                pickCache[key] = found;
                if (found != null && found.GetParameters().Length == 1) takingArg.Add(found);
            }
            takesArg = found != null && takingArg.Contains(found);
            return found;
        }

        static MethodInfo DoPick(Type type, string name, object arg)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
            }
            if (arg != null) return one ?? none;
            return none ?? one;
        }

        /// <summary>Calls methodName on every MonoBehaviour of go that has it; true when one had it.</summary>
        internal static bool Deliver(GameObject go, string methodName, object arg)
        {
            // many messages find no receiver: look before copying the component list
            bool any = false, takesArg;
            foreach (Component c in go.m_components)
                if (c is MonoBehaviour && !c.m_destroyed && Pick(c.GetType(), methodName, arg, out takesArg) != null) { any = true; break; }
            if (!any) return false;
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed) continue;
                MethodInfo m = Pick(mb.GetType(), methodName, arg, out takesArg);
                if (m == null) continue;
                received = true;
                Invoke(mb, m, takesArg ? new object[] { arg } : null);
            }
            return received;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (Parameterless(owner.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.m_time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (!invokes.Contains(call)) continue;
                if (call.owner.m_destroyed) { invokes.Remove(call); continue; }
                if (Time.m_time + 1e-6 < call.due) continue;
                if (call.repeat > 0f) call.due += call.repeat;
                else invokes.Remove(call);
                MethodInfo m = Parameterless(call.owner.GetType(), call.method);
                if (m != null) Invoke(call.owner, m, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null");
                return null;
            }
            if (owner.m_destroyed || owner.m_gameObject.m_isPrefab || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_root = routine;
            c.m_methodName = methodName;
            c.m_stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.m_owner == (object)owner && match(c)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            while (!c.m_done)
            {
                if (c.m_stack.Count == 0) { Finish(c); return; }
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_done) return;
                if (!more) { c.m_stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
                c.m_waitOn = y;
                c.m_kind = WaitFrame;
                c.m_notBefore = Time.m_frameCount + 1;
                if (y is WaitForSeconds)
                {
                    c.m_kind = WaitSeconds;
                    c.m_until = Time.m_time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.m_kind = WaitEndOfFrame;
                    c.m_notBefore = inEndOfFrame || !inFrame ? Time.m_frameCount + 1 : Time.m_frameCount;
                }
                else if (y is WaitForFixedUpdate)
                {
                    c.m_kind = WaitFixed;
                    c.m_notBefore = fixedSteps + 1;
                }
                else if (y is Coroutine && !((Coroutine)y).m_done) c.m_kind = WaitCoroutine;
                else if (y is AsyncOperation && !((AsyncOperation)y).isDone) c.m_kind = WaitAsync;
                return;
            }
        }

        static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner.m_destroyed || !c.m_owner.m_gameObject.activeInHierarchy) { Finish(c); continue; }
                bool go = false;
                switch (c.m_kind)
                {
                    case WaitFrame: go = phase == WaitFrame && Time.m_frameCount >= c.m_notBefore; break;
                    case WaitSeconds: go = phase == WaitFrame && Time.m_frameCount >= c.m_notBefore && Time.m_time + 1e-5 >= c.m_until; break;
                    case WaitEndOfFrame: go = phase == WaitEndOfFrame && Time.m_frameCount >= c.m_notBefore; break;
                    case WaitFixed: go = phase == WaitFixed && fixedSteps >= c.m_notBefore; break;
                    case WaitCoroutine: go = phase == WaitFrame && ((Coroutine)c.m_waitOn).m_done; break;
                    case WaitAsync: go = phase == WaitFrame && ((AsyncOperation)c.m_waitOn).isDone; break;
                }
                if (go) Step(c);
            }
        }
    }
}
