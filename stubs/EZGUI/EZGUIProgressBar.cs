// Stand-in for EZGUI's UIProgressBar (named EZGUIProgressBar here), not the real one.
using UnityEngine;

public class EZGUIProgressBar : SpriteRoot
{
    [SerializeField] float m_value;

    public float Value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp01(value); }
    }
}
