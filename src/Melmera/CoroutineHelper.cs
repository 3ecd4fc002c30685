using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Melmera
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour, on a hidden object kept across scenes.
    /// A named coroutine replaces a running one of the same name.
    /// </summary>
    public static class CoroutineHelper
    {
        private static CoroutineHelperRunner m_runner;
        private static Dictionary<string, Coroutine> m_named = new Dictionary<string, Coroutine>();

        private static CoroutineHelperRunner runner
        {
            get
            {
                if (m_runner == null)
                {
                    m_named.Clear();
                    GameObject go = new GameObject("[CoroutineHelper]");
                    Object.DontDestroyOnLoad(go);
                    m_runner = go.AddComponent<CoroutineHelperRunner>();
                }
                return m_runner;
            }
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            return runner.StartCoroutine(routine);
        }

        public static Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            CoroutineHelperRunner r = runner;
            Coroutine running;
            if (m_named.TryGetValue(name, out running) && running != null)
            {
                r.StopCoroutine(running);
            }
            m_named[name] = r.StartCoroutine(routine);
            return m_named[name];
        }
    }

    public class CoroutineHelperRunner : MonoBehaviour
    {
    }
}
