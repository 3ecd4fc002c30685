// Stand-in for NGUI's NGUITools and NGUIMath, not the real ones.
using UnityEngine;

public static class NGUITools
{
    // Instantiates the prefab under the parent, keeping the prefab's name and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            go.name = prefab.name;
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        Camera[] cameras = UnityEngine.Object.FindObjectsOfType<Camera>();
        for (int i = 0; i < cameras.Length; ++i)
        {
            if (cameras[i].gameObject.layer == layer) return cameras[i];
        }
        for (int i = 0; i < cameras.Length; ++i)
        {
            if (cameras[i].GetComponent<UICamera>() != null) return cameras[i];
        }
        return null;
    }
}

public static class NGUIMath
{
    // A world point seen by worldCam, placed at the same screen spot for uiCam, in relativeTo's parent space.
    public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
    {
        Vector3 screen = worldCam.WorldToScreenPoint(worldPos);
        screen.z = 0f;
        worldPos = uiCam.ScreenToWorldPoint(screen);
        if (relativeTo == null) return worldPos;
        relativeTo = relativeTo.parent;
        if (relativeTo == null) return worldPos;
        return relativeTo.InverseTransformPoint(worldPos);
    }
}
