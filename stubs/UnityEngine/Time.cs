// Stand-in for Unity's Time: a simulated clock advanced one fixed frame per EngineHost.Tick (not the real engine)
namespace UnityEngine
{
    public static class Time
    {
        internal const float frameStep = 0.02f;
        internal static double m_time, m_unscaledTime, m_fixedTime;
        internal static float m_deltaTime, m_unscaledDeltaTime;
        internal static int m_frameCount;
        internal static bool m_inFixedStep;
        static float m_timeScale = 1f;

        public static float time { get { return (float)(m_inFixedStep ? m_fixedTime : m_time); } }
        public static float unscaledTime { get { return (float)m_unscaledTime; } }
        /// <summary>
        /// Follows the simulated clock here, while Unity's value counts real seconds since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)m_unscaledTime; } }
        public static float deltaTime { get { return m_inFixedStep ? fixedDeltaTime : m_deltaTime; } }
        public static float unscaledDeltaTime { get { return m_unscaledDeltaTime; } }
        /// <summary>
        /// Gives the raw frame delta here, while Unity smooths recent frame deltas.
        /// </summary>
        public static float smoothDeltaTime { get { return m_deltaTime; } }
        public static float fixedDeltaTime { get; set; } = frameStep;
        public static int frameCount { get { return m_frameCount; } }

        public static float timeScale
        {
            get { return m_timeScale; }
            set { m_timeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            m_time = m_unscaledTime = m_fixedTime = 0;
            m_deltaTime = m_unscaledDeltaTime = 0f;
            m_frameCount = 0;
            m_inFixedStep = false;
            m_timeScale = 1f;
            fixedDeltaTime = frameStep;
        }
    }
}
