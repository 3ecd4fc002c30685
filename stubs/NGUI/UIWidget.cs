// Stand-in for NGUI's UIRect and UIWidget, not the real ones.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // The nearest widget or panel above this one.
    public UIRect parent
    {
        get
        {
            // The parent is looked up again on every read, so it follows reparenting at once;
            // NGUI's UIRect keeps the parent it found until told that the hierarchy changed.
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                UIRect r = t.GetComponent<UIRect>();
                if (r != null) return r;
            }
            return null;
        }
    }
}

public class UIWidget : UIRect
{
    public class AnchorPoint
    {
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }
    }

    public AnchorPoint rightAnchor = new AnchorPoint();

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(value, 2); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(value, 2); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // Nothing is drawn, so there is no geometry to rebuild or anchor to recompute.
    public void SetDirty() { }

    public void UpdateAnchors() { }
}

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
