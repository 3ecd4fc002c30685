// Stand-in for Unity's coroutine yield instructions and AsyncOperation (not the real engine)
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal int m_kind;          // see EngineHost.Wait*
        internal double m_until;
        internal int m_notBefore;     // frame (or fixed step) before which it may not resume
        internal object m_waitOn;

        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;
        bool m_allow = true;

        public bool isDone { get { return m_isDone; } }

        public bool allowSceneActivation
        {
            get { return m_allow; }
            set { m_allow = value; }
        }

        /// <summary>
        /// A handler added after Complete has run is never called in this stub; Unity calls such a
        /// late handler at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_isDone = true;
            m_progress = 1f;
            if (completed != null) completed(this);
        }
    }
}
