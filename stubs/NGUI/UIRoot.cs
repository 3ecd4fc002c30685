// Stand-in for NGUI's UIRoot, not the real one.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
}
