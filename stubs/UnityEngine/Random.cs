// Stand-in for Unity's Random: seeded differently at each start, repeatable after InitState (not the real engine)
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        internal static void ResetState() { rng = new System.Random(); }

        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return rng.Next(min, max);
        }
    }
}
