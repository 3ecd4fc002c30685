// Stand-in for Unity's particles (not the real engine): emitters and systems keep their on/off state, nothing is drawn
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEnergy = 3f;
        public float maxEnergy = 3f;
        public void Emit()
        {
        }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
