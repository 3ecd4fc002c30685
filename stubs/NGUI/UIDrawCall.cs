// Stand-in for NGUI's UIDrawCall, not the real one.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        TextureMask,
    }

    // Nothing is drawn, so no draw call objects ever exist.
    public static List<UIDrawCall> activeList = new List<UIDrawCall>();
    public static List<UIDrawCall> inactiveList = new List<UIDrawCall>();
}
