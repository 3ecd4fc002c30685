using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Virtual joystick: dragging the finger from where it pressed moves the thumb inside a circle,
/// and value is that offset with length up to 1. onChange runs on every change, with current
/// pointing at this slider while it runs.
/// </summary>
public class UICircleSlider : MonoBehaviour
{
    public static UICircleSlider current;

    public GameObject body;
    public Transform thumb;
    public float radius = 100f;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    Vector2 mValue;
    Vector2 mDrag;

    public Vector2 value
    {
        get
        {
            return mValue;
        }
        set
        {
            Vector2 v = value.magnitude > 1f ? value.normalized : value;
            if (mValue == v)
                return;

            mValue = v;

            if (thumb != null)
            {
                thumb.localPosition = new Vector3(v.x * radius, v.y * radius, 0f);
            }

            UICircleSlider previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    void OnPress(bool pressed)
    {
        mDrag = Vector2.zero;

        // Letting go springs the stick back to the centre.
        if (!pressed)
        {
            value = Vector2.zero;
        }
    }

    void OnDrag(Vector2 delta)
    {
        mDrag += delta;
        value = radius > 0f ? mDrag / radius : Vector2.zero;
    }
}
