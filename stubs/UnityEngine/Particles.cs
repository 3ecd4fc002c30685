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
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
