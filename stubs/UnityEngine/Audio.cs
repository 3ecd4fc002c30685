// Stand-in for Unity's audio (not the real engine): sources keep their play state, nothing is heard
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    // isPlaying holds from Play until the clip's length has passed (unscaled time, divided by pitch) unless looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float dopplerLevel = 1f;

        private bool m_Playing;
        private bool m_Paused;
        private float m_Start;
        private float m_Offset;
        private float m_OneShotEnd = -1f;

        public float time
        {
            get
            {
                if (!m_Playing || m_Paused)
                {
                    return m_Offset;
                }
                // Playback position here follows Time.unscaledTime, so it moves only when
                // EngineHost ticks a frame; in Unity it follows the audio system's own clock.
                float t = m_Offset + (Time.unscaledTime - m_Start) * Mathf.Abs(pitch);
                float len = clip != null ? clip.length : 0f;
                return loop && len > 0 ? t % len : t;
            }
            set
            {
                m_Offset = value;
                m_Start = Time.unscaledTime;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (m_OneShotEnd >= Time.unscaledTime)
                {
                    return true;
                }
                if (!m_Playing || m_Paused || clip == null)
                {
                    return false;
                }
                if (!loop && time >= clip.length)
                {
                    m_Playing = false;
                    m_Offset = 0;
                    return false;
                }
                return true;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_Offset = 0;
            m_Start = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>
        /// volumeScale is ignored and the one-shot only extends m_OneShotEnd; Unity mixes the clip
        /// in at the source volume times volumeScale alongside the main clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.unscaledTime + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f));
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Offset = 0;
            m_OneShotEnd = -1f;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_Offset = time;
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_Start = Time.unscaledTime;
            }
        }
    }
}
