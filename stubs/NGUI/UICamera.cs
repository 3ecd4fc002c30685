// Stand-in for NGUI's UICamera, not the real one.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // A touch screen has no pointer hovering over anything.
    public static bool IsHighlighted(GameObject go)
    {
        return false;
    }
}
