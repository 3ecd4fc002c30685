// Stand-in for EZGUI's SpriteRoot and SimpleSprite, not the real ones.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD
    {
        MIDDLE_CENTER,
        UPPER_CENTER,
    }

    public float width;
    public float height;
    public bool pixelPerfect;
    public Vector2 lowerLeftPixel;
    public Vector2 pixelDimensions;
    public Camera renderCamera;

    [SerializeField] ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
    [SerializeField] Material material;

    public Vector2 ImageSize
    {
        get { return pixelDimensions; }
    }

    public Vector2 PixelSize
    {
        get { return new Vector2(width, height); }
    }

    /// <summary>
    /// This stub only stores the camera, while EZGUI's SpriteRoot also recalculates a pixel-perfect
    /// sprite's size for it.
    /// </summary>
    public void SetCamera(Camera c)
    {
        renderCamera = c;
    }

    public void SetAnchor(ANCHOR_METHOD a)
    {
        anchor = a;
    }

    public void SetSize(float w, float h)
    {
        width = w;
        height = h;
    }

    public void SetMaterial(Material mat)
    {
        material = mat;
    }

    public void SetPixelDimensions(Vector2 size)
    {
        pixelDimensions = size;
        if (pixelPerfect) SetSize(size.x, size.y);
    }

    public void SetLowerLeftPixel(Vector2 lowerLeft)
    {
        lowerLeftPixel = lowerLeft;
    }

    // A pixel-perfect sprite takes its size from its pixels (one unit a pixel: there is no screen to fit).
    public void Setup(float w, float h, Vector2 lowerleftPixel, Vector2 pixeldimensions)
    {
        lowerLeftPixel = lowerleftPixel;
        pixelDimensions = pixeldimensions;
        if (pixelPerfect) SetSize(pixeldimensions.x, pixeldimensions.y);
        else SetSize(w, h);
    }
}

public class SimpleSprite : SpriteRoot
{
}
