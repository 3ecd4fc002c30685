/// <summary>
/// The game's random numbers, drawn from UnityEngine.Random (seedable).
/// </summary>
public static class GameRandom
{
    /// <summary>
    /// A float in [min, max].
    /// </summary>
    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// An int in [min, max) (max excluded), as UnityEngine.Random.Range.
    /// </summary>
    public static int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
