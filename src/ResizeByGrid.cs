/*
 * Sizes the attached NGUI widget to fit the grid's active children plus a fixed offset. Awake
 * finds the grid, falling back to one on the same object, and hooks Resize to the grid's
 * onReposition so each reposition fits the widget again. Start also resizes once, at the end of
 * the first frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/Interaction/Resize by Grid")]
[ExecuteInEditMode]
public class ResizeByGrid : MonoBehaviour {

    [SerializeField]
    UIGrid m_grid;
    [SerializeField]
    Vector2 m_offset;

    UIWidget m_widget;

    void Awake()
    {
        if (!m_grid)
            m_grid = GetComponent<UIGrid>();

        // With no grid there is nothing to measure, so the component disables itself and never
        // subscribes.
        if (!m_grid) {
            enabled = false;
            return;
        }

        m_widget = GetComponent<UIWidget>();

        m_grid.onReposition += Resize;
    }

    IEnumerator Start()
    {
        // Delays the first fit until the end of the frame rather than doing it during Start
        // itself.
        yield return new WaitForEndOfFrame();
        Resize();
    }

    [ContextMenu("Execute")]
    void Resize()
    {
        List<Transform> children = m_grid.GetChildList();

        int childrenCount = children.Count;
        // Only children whose own active flag is set are counted; GetChildList also returns the
        // inactive ones.
        int visibleCount = 0;
        for (int i = 0; i < childrenCount; i++)
        {
            if (children[i].gameObject.activeSelf)
                visibleCount++;
        }

        switch (m_grid.arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                {
                    // Horizontal: the width covers maxPerLine cells, or every visible cell when
                    // maxPerLine is 0, and the rows are ceil(visible / maxPerLine). For example, 7
                    // visible, 3 per line and cellHeight 50 give 3 rows, so the height is 150 plus
                    // offset.y. With no limit there is a single row.
                    m_widget.width = (int)(m_grid.cellWidth * (m_grid.maxPerLine > 0 ? m_grid.maxPerLine : visibleCount) + m_offset.x);
                    m_widget.height = m_grid.maxPerLine > 0 ? (int)(m_grid.cellHeight * Mathf.Ceil((float)visibleCount / (float)m_grid.maxPerLine) + m_offset.y) : (int)(m_grid.cellHeight + m_offset.y);
                }
                break;
            case UIGrid.Arrangement.Vertical:
                {
                    // Vertical mirrors the horizontal case with width and height swapped, so
                    // maxPerLine limits the cells in each column.
                    m_widget.height = (int)(m_grid.cellHeight * (m_grid.maxPerLine > 0 ? m_grid.maxPerLine : visibleCount) + m_offset.y);
                    m_widget.width = m_grid.maxPerLine > 0 ? (int)(m_grid.cellWidth * Mathf.Ceil((float)visibleCount / (float)m_grid.maxPerLine) + m_offset.x) : (int)(m_grid.cellWidth + m_offset.x);
                }
                break;
        }
    }
}
