// Stand-in for NGUI's UIProgressBar, not the real one.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
