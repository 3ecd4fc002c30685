using UnityEngine;

/// <summary>
/// Easing curves for animations: each maps progress 0..1 to 0..1.
/// </summary>
public static class MathU
{
    public static float LerpDamper(DamperType type, float t)
    {
        t = Mathf.Clamp01(t);

        switch (type)
        {
            case DamperType.Inverted:
                // fast start, slow end
                return 1f - (1f - t) * (1f - t);
            case DamperType.LogBack:
                // logarithmic rise: most of the change early
                return Mathf.Log10(1f + 9f * t);
            case DamperType.RepeatedIterationQuadratic:
                return EaseInOutQuadratic(EaseInOutQuadratic(t));
        }
        return t;
    }

    private static float EaseInOutQuadratic(float t)
    {
        return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
    }
}
