using UnityEngine;

/// <summary>
/// Tweens a light's intensity from one value to another. The light itself is art this build does
/// not draw, so the tweened intensity is kept here.
/// </summary>
public class TweenLight : UITweener
{
    public float from = 0f;
    public float to = 1f;

    [SerializeField] float mIntensity;

    public float value
    {
        get { return mIntensity; }
        set { mIntensity = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}
