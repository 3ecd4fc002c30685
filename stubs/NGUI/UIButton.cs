// Stand-in for NGUI's UIButton, not the real one.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public GameObject tweenTarget;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mEnabled = true;
    [SerializeField] string mNormalSprite;

    /// <summary>
    /// This is only a stored flag; NGUI's UIButton reads and switches the button's collider
    /// instead.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set { mEnabled = value; }
    }

    public string normalSprite
    {
        get
        {
            if (string.IsNullOrEmpty(mNormalSprite))
            {
                UISprite sprite = targetObject.GetComponent<UISprite>();
                if (sprite != null) return sprite.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sprite = targetObject.GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    public UIWidget widget
    {
        get { return targetObject.GetComponent<UIWidget>(); }
    }

    GameObject targetObject
    {
        get { return tweenTarget != null ? tweenTarget : gameObject; }
    }

    void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
