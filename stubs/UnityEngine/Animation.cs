// Stand-in for Unity's legacy Animation and the Animator (not the real engine): play state over game time, nothing moves
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum AnimationPlayMode
    {
        Stop = 0,
        Queue = 1,
        Mix = 2
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Default;
    }

    // time runs from an anchor: time = anchor time + (Time.time - anchor clock) * speed while enabled
    public class AnimationState
    {
        internal Animation owner;
        public AnimationClip clip;
        public string name;
        public float weight;
        public int layer;
        public WrapMode wrapMode;
        private bool m_Enabled;
        private float m_Speed = 1f;
        private float m_Time;
        private float m_Clock;

        public float length
        {
            get { return clip.length; }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Time = time; m_Clock = Time.time; m_Speed = value; }
        }

        public float time
        {
            get { return m_Enabled ? m_Time + (Time.time - m_Clock) * m_Speed : m_Time; }
            set { m_Time = value; m_Clock = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0f; }
            set { time = value * length; }
        }

        internal WrapMode mode
        {
            get
            {
                WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
                return m == WrapMode.Default ? WrapMode.Once : m;
            }
        }

        // a Once clip ends (disabled and rewound) when its time leaves the clip
        public bool enabled
        {
            get
            {
                if (m_Enabled && mode == WrapMode.Once)
                {
                    float t = time;
                    if ((m_Speed >= 0 && t >= length) || (m_Speed < 0 && t <= 0))
                    {
                        m_Enabled = false;
                        m_Time = 0;
                    }
                }
                return m_Enabled;
            }
            set
            {
                if (value != m_Enabled)
                {
                    m_Time = time;
                    m_Clock = Time.time;
                    m_Enabled = value;
                }
            }
        }

        internal void Start()
        {
            if (!enabled)
            {
                m_Time = m_Speed < 0 ? length : 0;
                m_Clock = Time.time;
                m_Enabled = true;
            }
            weight = 1f;
        }

        internal void Halt()
        {
            m_Enabled = false;
            m_Time = 0;
            weight = 0f;
        }
    }

    // Clips come from AddClip; an unknown name gets a 1 s clip of that name, as the prefabs here carry no art.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private WrapMode m_WrapMode = WrapMode.Default;
        private List<AnimationState> states = new List<AnimationState>();

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set
            {
                m_WrapMode = value;
                foreach (AnimationState s in states)
                {
                    s.wrapMode = value;
                }
            }
        }

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s == null)
            {
                s = new AnimationState();
                s.owner = this;
                s.name = newName;
                states.Add(s);
            }
            s.clip = clip;
            s.wrapMode = clip.wrapMode;
        }

        public AnimationClip GetClip(string name)
        {
            return State(name).clip;
        }

        private AnimationState Find(string name)
        {
            foreach (AnimationState s in states)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            return null;
        }

        private AnimationState State(string name)
        {
            AnimationState s = Find(name);
            if (s == null)
            {
                AnimationClip c = new AnimationClip();
                c.name = name;
                AddClip(c, name);
                s = Find(name);
            }
            return s;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Every call returns true and makes a 1 s state for an unknown name, whereas Unity returns
        /// false when no clip has that name.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState target = State(animation);
            foreach (AnimationState s in states)
            {
                if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer))
                {
                    s.Halt();
                }
            }
            target.Start();
            return true;
        }

        public bool Play(string animation, AnimationPlayMode mode)
        {
            return Play(animation);
        }

        // fades are instant here
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        /// <summary>
        /// The weight jumps to 1 at once and a stopped state starts, whereas Unity fades the weight
        /// toward 1 over 0.3 s by default.
        /// </summary>
        public void Blend(string animation)
        {
            State(animation).Start();
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.enabled;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.Halt();
            }
        }

        /// <summary>
        /// Empty here, whereas Unity applies the current states' poses to the object at once;
        /// nothing moves in this stub.
        /// </summary>
        public void Sample()
        {
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float length;
        public float normalizedTime;

        /// <summary>
        /// Only the exact string given to Animator.Play matches, whereas Unity also accepts the
        /// layer-qualified name, such as "Base Layer.Run".
        /// </summary>
        public bool IsName(string name)
        {
            return this.name == name;
        }
    }

    // states are names only: each lasts stateLength seconds of game time (times speed), transitions are instant
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public float stateLength = 1f;
        private string m_State = "";
        private float m_Start;

        public void Play(string stateName)
        {
            m_State = stateName;
            m_Start = Time.time;
        }

        /// <summary>
        /// The layerIndex is ignored: every layer reports the one state set by Play, unlike Unity,
        /// which tracks each layer on its own. For example, 0.5 s after Play with stateLength 1 and
        /// speed 1, normalizedTime reads 0.5.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.name = m_State;
            info.length = stateLength;
            info.normalizedTime = stateLength > 0 ? (Time.time - m_Start) * speed / stateLength : 1f;
            return info;
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }
    }
}
