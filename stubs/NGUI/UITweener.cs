// Stand-in for NGUI's UITweener and its tweens, not the real ones.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mDelayLeft = 0f;
    float mFactor = 0f;
    float mDirection = 1f;

    // Runs on unscaled game time, as NGUI tweens do by default, so menus move while the game is paused.
    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        // The factor moves linearly and plays only once. NGUI's UITweener also has Loop and
        // PingPong styles, and it passes the factor through its animation curve before OnUpdate.
        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
        if (duration <= 0f || mFactor >= 1f || mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            // NGUI sets the static UITweener.current while these run; this stub has no current.
            EventDelegate.Execute(onFinished);
        }
        else
        {
            OnUpdate(mFactor, false);
        }
    }

    public void AddOnFinished(EventDelegate del)
    {
        onFinished.Add(del);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    [SerializeField] float mValue = 1f;

    // The alpha of the widget or panel on the same object.
    public float value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            UIRect r = GetComponent<UIRect>();
            if (r != null) r.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}
