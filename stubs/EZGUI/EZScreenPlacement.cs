// Stand-in for EZGUI's EZScreenPlacement, not the real one.
using UnityEngine;

// Places the object at screenPos, counted from a screen edge, the centre or another object, as seen by the camera.
public class EZScreenPlacement : MonoBehaviour
{
    public enum HORIZONTAL_ALIGN
    {
        NONE,
        LEFT,
        RIGHT,
        CENTER,
        OBJECT,
    }

    public enum VERTICAL_ALIGN
    {
        NONE,
        TOP,
        BOTTOM,
        CENTER,
        OBJECT,
    }

    [System.Serializable]
    public class RelativeTo
    {
        public HORIZONTAL_ALIGN horizontal = HORIZONTAL_ALIGN.LEFT;
        public VERTICAL_ALIGN vertical = VERTICAL_ALIGN.TOP;
    }

    public Vector3 screenPos = Vector3.forward;
    public bool ignoreZ;
    public bool DontForceToInt;
    public RelativeTo relativeTo = new RelativeTo();
    public Transform relativeObject;

    [SerializeField] Camera renderCamera;

    public Camera RenderCamera
    {
        get { return renderCamera; }
        set { renderCamera = value; }
    }

    public void SetCamera(Camera c)
    {
        renderCamera = c;
        PositionOnScreen();
    }

    public void PositionOnScreen()
    {
        Camera cam = renderCamera != null ? renderCamera : Camera.main;
        if (cam == null) return;
        Vector3 objectPos = Vector3.zero;
        if (relativeObject != null) objectPos = cam.WorldToScreenPoint(relativeObject.position);

        Vector3 pos = screenPos;
        switch (relativeTo.horizontal)
        {
            case HORIZONTAL_ALIGN.RIGHT: pos.x += Screen.width; break;
            case HORIZONTAL_ALIGN.CENTER: pos.x += Screen.width * 0.5f; break;
            case HORIZONTAL_ALIGN.OBJECT: pos.x += objectPos.x; break;
        }
        switch (relativeTo.vertical)
        {
            case VERTICAL_ALIGN.TOP: pos.y += Screen.height; break;
            case VERTICAL_ALIGN.CENTER: pos.y += Screen.height * 0.5f; break;
            case VERTICAL_ALIGN.OBJECT: pos.y += objectPos.y; break;
        }
        if (!DontForceToInt)
        {
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
        }

        Vector3 world = cam.ScreenToWorldPoint(pos);
        if (ignoreZ) world.z = transform.position.z;
        transform.position = world;
    }

    public void PositionOnScreenRecursively()
    {
        EZScreenPlacement[] all = GetComponentsInChildren<EZScreenPlacement>();
        for (int i = 0; i < all.Length; ++i)
        {
            all[i].PositionOnScreen();
        }
    }
}
