// Stand-in for NGUI's UIGrid, not the real one.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public OnReposition onReposition;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Inactive children take cells here too, while NGUI skips them when hideInactive is
            // set.
            list.Add(transform.GetChild(i));
        }
        return list;
    }

    // Lays the children out in cells, row by row (or column by column), from the top left.
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            Vector3 pos = t.localPosition;
            if (arrangement == Arrangement.Horizontal)
            {
                pos.x = cellWidth * x;
                pos.y = -cellHeight * y;
            }
            else
            {
                pos.x = cellWidth * y;
                pos.y = -cellHeight * x;
            }
            t.localPosition = pos;
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null) onReposition();
    }
}
