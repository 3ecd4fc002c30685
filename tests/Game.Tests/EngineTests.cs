/*
 * Tests of the engine host's copy of Unity's behaviour: the life-cycle order, coroutines, Invoke,
 * SendMessage, Instantiate and Destroy, scene loading and PlayerPrefs persistence. The small
 * MonoBehaviours above the test class only log their callbacks into lists or counters, and the
 * tests assert on those. Each test first calls Begin, which resets EngineHost and points
 * PLAYER_PREFS_DIR at a new temporary directory, so saved prefs never carry over between tests.
 * The recorders' static lists outlive a reset, so tests that read them clear them first. The
 * "engine" xUnit collection keeps these tests from running in parallel with the other engine-bound
 * tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Logs each callback as "id.Callback" into one static list shared by every instance. The tests
    /// set id only after AddComponent, so the names come out right only because Awake runs later,
    /// when the builder returns or the object is activated.
    /// </summary>
    public class EngineLifeRecorder : MonoBehaviour
    {
        public static List<string> calls = new List<string>();
        public string id;

        void Awake() { calls.Add(id + ".Awake"); }
        void OnEnable() { calls.Add(id + ".OnEnable"); }
        void Start() { calls.Add(id + ".Start"); }
        void Update() { calls.Add(id + ".Update"); }
    }

    /// <summary>
    /// steps records the order that coroutine code runs in, and frames counts how often Count
    /// resumed.
    /// </summary>
    public class EngineCoroutineRunner : MonoBehaviour
    {
        public List<string> steps = new List<string>();
        public int frames;

        public IEnumerator WaitOne()
        {
            // Game time, not ticks: the test checks that nothing has resumed after 0.98 seconds
            // and that one more tick crosses the one-second mark.
            yield return new WaitForSeconds(1f);
            steps.Add("waited");
        }

        public IEnumerator Outer()
        {
            steps.Add("outer start");
            // Yielding an enumerator runs Inner to its end before Outer continues, so "outer end"
            // follows "inner 2" on the same frame.
            yield return Inner();
            steps.Add("outer end");
        }

        IEnumerator Inner()
        {
            steps.Add("inner 1");
            yield return null;
            steps.Add("inner 2");
        }

        public IEnumerator Count()
        {
            // Never ends by itself; only destroying its object stops it, which the destroy test
            // relies on.
            while (true)
            {
                frames++;
                yield return null;
            }
        }
    }

    public class EngineInvokeTarget : MonoBehaviour
    {
        public int fired;
        public int repeated;

        /// <summary>
        /// Private and without parameters, so they are reached only by name through Invoke and
        /// InvokeRepeating.
        /// </summary>
        void Fire() { fired++; }
        void Repeat() { repeated++; }
    }

    /// <summary>
    /// A serializable nested object: a copy of the holder must get its own instance, and its target
    /// must point at the copy's child.
    /// </summary>
    [Serializable]
    public class EngineCopyData
    {
        public int amount;
        public GameObject target;
    }

    public class EngineCopyHolder : MonoBehaviour
    {
        public GameObject child;
        public GameObject outside;
        public EngineCopyData data = new EngineCopyData();
        /// <summary>
        /// Private but serialized, so Instantiate copies it (the test expects 5 on the clone).
        /// </summary>
        [SerializeField] private int hidden;
        /// <summary>
        /// Not serialized, so a clone keeps the default 0 even though the prefab holds 9.
        /// </summary>
        private int runtimeOnly;

        public int Hidden { get { return hidden; } set { hidden = value; } }
        public int RuntimeOnly { get { return runtimeOnly; } set { runtimeOnly = value; } }
    }

    public class EngineReceiver : MonoBehaviour
    {
        public int got;
        /// <summary>
        /// SendMessage passes its argument here: SendMessage("Hit", 3) makes got 3.
        /// </summary>
        void Hit(int amount) { got += amount; }
    }

    public class EngineSceneProbe : MonoBehaviour
    {
        public static List<string> events = new List<string>();

        /// <summary>
        /// Logs with the object's name so the scene test can tell which objects were kept and which
        /// were dropped.
        /// </summary>
        void Awake() { events.Add("Awake " + name); }
        void OnDestroy() { events.Add("OnDestroy " + name); }
    }

    [Collection("engine")]
    public class EngineTests
    {
        static void Begin()
        {
            // Reset comes before the prefs directory is set, so the prefs are read again from a
            // directory that holds nothing yet.
            EngineHost.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PLAYER_PREFS_DIR", dir);
        }

        /// <summary>
        /// Messages count as failures only when the engine log has an entry that starts with
        /// [Error] or [Exception].
        /// </summary>
        static bool HasError() { return EngineHost.log.Exists(l => l.StartsWith("[Error]") || l.StartsWith("[Exception]")); }

        // ---- life cycle ----

        [Fact]
        public void LifeCycle_AwakeAndOnEnableWaitForTheBuilder_ThenStartBeforeUpdate()
        {
            Begin();
            EngineLifeRecorder.calls.Clear();
            EngineHost.Build(() =>
            {
                new GameObject("A").AddComponent<EngineLifeRecorder>().id = "A";
                new GameObject("B").AddComponent<EngineLifeRecorder>().id = "B";
                // Inside the builder no callback has run yet, though both components were added.
                Assert.Empty(EngineLifeRecorder.calls);
            });
            // When the builder returns, each object gets Awake and then OnEnable, in creation
            // order.
            Assert.Equal(new[] { "A.Awake", "A.OnEnable", "B.Awake", "B.OnEnable" }, EngineLifeRecorder.calls);
            EngineHost.Tick();
            EngineHost.Tick();
            // Every Start runs on the first tick before any Update, and later ticks only call
            // Update.
            Assert.Equal(new[] { "A.Awake", "A.OnEnable", "B.Awake", "B.OnEnable", "A.Start", "B.Start", "A.Update", "B.Update", "A.Update", "B.Update" }, EngineLifeRecorder.calls);
        }

        [Fact]
        public void LifeCycle_InactiveObjectAwakesWhenActivated()
        {
            Begin();
            EngineLifeRecorder.calls.Clear();
            GameObject go = new GameObject("C");
            // Deactivated before the component is added, so its Awake and OnEnable wait for
            // SetActive(true), and Tick does not call them.
            go.SetActive(false);
            go.AddComponent<EngineLifeRecorder>().id = "C";
            EngineHost.Tick();
            Assert.Empty(EngineLifeRecorder.calls);
            go.SetActive(true);
            Assert.Equal(new[] { "C.Awake", "C.OnEnable" }, EngineLifeRecorder.calls);
        }

        // ---- coroutines ----

        [Fact]
        public void Coroutine_WaitForSecondsResumesAfterThatMuchGameTime()
        {
            Begin();
            EngineCoroutineRunner r = new GameObject("R").AddComponent<EngineCoroutineRunner>();
            r.StartCoroutine(r.WaitOne());
            EngineHost.RunSeconds(0.98f);
            Assert.Empty(r.steps);
            EngineHost.Tick();
            Assert.Equal(new[] { "waited" }, r.steps);
        }

        [Fact]
        public void Coroutine_NestedEnumeratorRunsToTheEndBeforeTheOuterGoesOn()
        {
            Begin();
            EngineCoroutineRunner r = new GameObject("R").AddComponent<EngineCoroutineRunner>();
            r.StartCoroutine(r.Outer());
            // StartCoroutine runs at once up to the first yield of the nested enumerator, which is
            // inside Inner.
            Assert.Equal(new[] { "outer start", "inner 1" }, r.steps);
            EngineHost.Tick();
            Assert.Equal(new[] { "outer start", "inner 1", "inner 2", "outer end" }, r.steps);
        }

        [Fact]
        public void Coroutine_StopsWhenItsObjectIsDestroyed()
        {
            Begin();
            EngineCoroutineRunner r = new GameObject("R").AddComponent<EngineCoroutineRunner>();
            r.StartCoroutine(r.Count());
            EngineHost.Tick();
            EngineHost.Tick();
            int before = r.frames;
            // Destroy is deferred to the end of the frame, so the first tick below still resumes
            // Count once (frames becomes before + 1) and the second tick does not.
            UnityEngine.Object.Destroy(r.gameObject);
            EngineHost.Tick();
            EngineHost.Tick();
            Assert.Equal(before + 1, r.frames);
        }

        // ---- Invoke ----

        [Fact]
        public void Invoke_FiresOnceAfterTheDelay()
        {
            Begin();
            EngineInvokeTarget t = new GameObject("T").AddComponent<EngineInvokeTarget>();
            t.Invoke("Fire", 0.5f);
            // 0.48 seconds is still short of the 0.5-second delay, so the call is pending and
            // IsInvoking is true.
            EngineHost.RunSeconds(0.48f);
            Assert.Equal(0, t.fired);
            Assert.True(t.IsInvoking("Fire"));
            EngineHost.Tick();
            Assert.Equal(1, t.fired);
            // A one-shot Invoke does not fire again: a further second of game time leaves fired at
            // 1.
            EngineHost.RunSeconds(1f);
            Assert.Equal(1, t.fired);
        }

        [Fact]
        public void InvokeRepeating_FiresAtEveryRateUntilCancelled()
        {
            Begin();
            EngineInvokeTarget t = new GameObject("T").AddComponent<EngineInvokeTarget>();
            // First call at 0.1 seconds, then every 0.2 seconds: within one second it fires at
            // 0.1, 0.3, 0.5, 0.7 and 0.9, which makes 5.
            t.InvokeRepeating("Repeat", 0.1f, 0.2f);
            EngineHost.RunSeconds(1f);
            Assert.Equal(5, t.repeated);
            t.CancelInvoke("Repeat");
            EngineHost.RunSeconds(1f);
            Assert.Equal(5, t.repeated);
        }

        // ---- messages ----

        [Fact]
        public void SendMessage_CallsTheMethodWithItsArgument()
        {
            Begin();
            EngineReceiver r = new GameObject("Rx").AddComponent<EngineReceiver>();
            r.gameObject.SendMessage("Hit", 3);
            Assert.Equal(3, r.got);
        }

        [Fact]
        public void SendMessage_MissingMethodIsQuietWithDontRequireReceiver()
        {
            Begin();
            GameObject go = new GameObject("Rx");
            go.AddComponent<EngineReceiver>();
            go.SendMessage("NoSuchMethod", SendMessageOptions.DontRequireReceiver);
            Assert.False(HasError());
        }

        [Fact]
        public void SendMessage_MissingMethodLogsAnErrorWithRequireReceiver()
        {
            Begin();
            GameObject go = new GameObject("Rx");
            go.AddComponent<EngineReceiver>();
            // The same missing method as in the test before, but RequireReceiver makes the host
            // log an error.
            go.SendMessage("NoSuchMethod", SendMessageOptions.RequireReceiver);
            Assert.True(HasError());
        }

        // ---- Instantiate and Destroy ----

        [Fact]
        public void Instantiate_ReferencesInsideTheTreePointAtTheCopies()
        {
            Begin();
            GameObject outside = new GameObject("Outside");
            // BuildPrefab keeps the returned root out of the scene, which the Find check below
            // confirms.
            GameObject prefab = EngineHost.BuildPrefab(() =>
            {
                GameObject root = new GameObject("Prefab");
                GameObject child = new GameObject("Child");
                child.transform.SetParent(root.transform);
                EngineCopyHolder h = root.AddComponent<EngineCopyHolder>();
                h.child = child;
                h.outside = outside;
                h.data.amount = 7;
                h.data.target = child;
                h.Hidden = 5;
                h.RuntimeOnly = 9;
                return root;
            });
            Assert.Null(GameObject.Find("Prefab"));

            GameObject copy = UnityEngine.Object.Instantiate(prefab);
            EngineCopyHolder c = copy.GetComponent<EngineCopyHolder>();
            EngineCopyHolder p = prefab.GetComponent<EngineCopyHolder>();
            Assert.Equal("Prefab(Clone)", copy.name);
            // References to objects inside the copied tree are remapped to the copies, while
            // outside stays the same object.
            Assert.Same(copy.transform.Find("Child").gameObject, c.child);
            Assert.NotSame(p.child, c.child);
            Assert.Same(outside, c.outside);
            Assert.NotSame(p.data, c.data);
            Assert.Equal(7, c.data.amount);
            Assert.Same(c.child, c.data.target);
            Assert.Equal(5, c.Hidden);
            Assert.Equal(0, c.RuntimeOnly);
            Assert.Same(copy, GameObject.Find("Prefab(Clone)"));
        }

        [Fact]
        public void Destroy_ObjectEqualsNullAfterTheFrame()
        {
            Begin();
            GameObject go = new GameObject("Doomed");
            UnityEngine.Object.Destroy(go);
            // Destroy is deferred, so the object still compares unequal to null until the frame
            // ends.
            Assert.True(go != null);
            EngineHost.Tick();
            // After the tick the destroyed object compares equal to null and converts to false, as
            // Unity objects do.
            Assert.True(go == null);
            Assert.False(go);
            Assert.Null(GameObject.Find("Doomed"));
        }

        // ---- scenes ----

        [Fact]
        public void LoadScene_SingleDropsTheOldSceneButKeepsDontDestroyOnLoad()
        {
            Begin();
            EngineSceneProbe.events.Clear();
            UnityEngine.SceneManagement.SceneManager.RegisterScene("First", () =>
            {
                new GameObject("Keeper").AddComponent<EngineSceneProbe>();
                new GameObject("Plain").AddComponent<EngineSceneProbe>();
            });
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Second", () => new GameObject("Menu").AddComponent<EngineSceneProbe>());
            UnityEngine.SceneManagement.SceneManager.LoadScene("First");
            // Marked only after First has loaded, so Keeper survives the next single-mode load and
            // Plain is destroyed.
            UnityEngine.Object.DontDestroyOnLoad(GameObject.Find("Keeper"));
            // Subscribed after First loaded, so only the load of Second is recorded.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => EngineSceneProbe.events.Add("loaded " + scene.name);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Second");
            // The old scene's objects are destroyed before the new scene's objects awake, and
            // sceneLoaded fires last.
            Assert.Equal(new[] { "Awake Keeper", "Awake Plain", "OnDestroy Plain", "Awake Menu", "loaded Second" }, EngineSceneProbe.events);
            Assert.NotNull(GameObject.Find("Keeper"));
            Assert.Null(GameObject.Find("Plain"));
            Assert.Equal("Second", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Contains("[Scene] loaded Second", EngineHost.log);
        }

        [Fact]
        public void LoadSceneAsync_CompletesOnTheNextFrame()
        {
            Begin();
            UnityEngine.SceneManagement.SceneManager.RegisterScene("Map", () => new GameObject("Ground"));
            AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Map", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            // An async load does not finish inside the call; it completes on the next tick.
            Assert.False(op.isDone);
            EngineHost.Tick();
            Assert.True(op.isDone);
            Assert.NotNull(GameObject.Find("Ground"));
        }

        // ---- PlayerPrefs ----

        [Fact]
        public void PlayerPrefs_SurviveAReloadFromFile()
        {
            Begin();
            PlayerPrefs.SetInt("coins", 42);
            // The tab inside the value checks that strings survive being saved to the file and
            // read back unchanged.
            PlayerPrefs.SetString("name", "a\tb");
            PlayerPrefs.SetFloat("volume", 0.25f);
            PlayerPrefs.Save();
            // The reset drops the prefs held in memory, so the reads below come from the saved
            // file.
            EngineHost.Reset();
            Assert.Equal(42, PlayerPrefs.GetInt("coins"));
            Assert.Equal("a\tb", PlayerPrefs.GetString("name"));
            Assert.Equal(0.25f, PlayerPrefs.GetFloat("volume"));
            Assert.False(PlayerPrefs.HasKey("missing"));
        }
    }
}
