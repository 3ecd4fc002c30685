/*
 * Fades the target's TweenAlpha forward on hover and plays it in reverse when the pointer leaves.
 * Start sets the target to this transform if none is given, then sets the tween's range, duration
 * and starting value and leaves it disabled. OnHover runs Start first if it has not run yet.
 * OnEnable replays the current highlight state, and OnDisable resets the alpha to the from value.
 */
using UnityEngine;

/// <summary>
/// Plays the specified tween on the target object when the mouse hovers over the collider.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Alpha")]
public class UIButtonAlpha : MonoBehaviour
{
	[SerializeField]
	Transform m_tweenTarget;
	[SerializeField]
	Vector2 m_fromTo = new Vector2(0f, 1f);
	[SerializeField]
	float m_duration = 0.2f;

    /// <summary>
    /// Makes Start's setup run at most once, whether Unity calls it or an early OnHover does.
    /// </summary>
    private bool m_started = false;

	void Start()
	{
		if (!m_started)
        {
            m_started = true;
            if (m_tweenTarget == null)
                m_tweenTarget = transform;

            TweenAlpha tweenAlpha = m_tweenTarget.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                // Value and from both take m_fromTo.x, so the target shows the starting alpha
                // before any hover.
                tweenAlpha.value = tweenAlpha.from = m_fromTo[0];
                tweenAlpha.to = m_fromTo[1];
                tweenAlpha.duration = m_duration;
                tweenAlpha.enabled = false;
            }
        }
	}

	void OnHover (bool isOver)
	{
		if (enabled)
        {
            if (!m_started)
                Start();

            if (isOver)
            {
                m_tweenTarget.GetComponent<TweenAlpha>().PlayForward();
            }
            else
            {
                m_tweenTarget.GetComponent<TweenAlpha>().PlayReverse();
            }
		}
	}

	void OnEnable ()
    {
        // Before Start has run the tween is not set up, so enabling the component does nothing.
        if (m_started)
		    OnHover(UICamera.IsHighlighted(gameObject));
	}

    void OnDisable()
    {
        if (m_started && m_tweenTarget != null)
        {
            TweenAlpha tweenAlpha = m_tweenTarget.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                // Snaps the alpha straight back to the start value instead of fading, and stops
                // the tween.
                tweenAlpha.value = m_fromTo[0];
                tweenAlpha.enabled = false;
            }
        }
    }
}
