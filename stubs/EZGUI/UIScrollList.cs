// Stand-in for EZGUI's UIScrollList, its item interfaces and UIListItemContainer, not the real ones.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject
{
    GameObject gameObject { get; }
    Transform transform { get; }
}

public interface IUIListObject : IUIObject
{
    int Index { get; set; }
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    [SerializeField] int m_index;

    public int Index
    {
        get { return m_index; }
        set { m_index = value; }
    }

    // A finger on an item drags the list until that item snaps in the middle.
    void OnClick()
    {
        UIScrollList list = transform.parent != null ? transform.parent.GetComponent<UIScrollList>() : null;
        if (list != null) list.ScrollToItem(this, 0f);
    }
}

// Holds its items as children, in order; scrolling is a position from 0 (first item) to 1 (last item).
public class UIScrollList : MonoBehaviour
{
    public delegate void ItemSnappedDelegate(IUIListObject item);

    public bool touchScroll = true;
    public Vector2 viewableArea;

    List<IUIListObject> items = new List<IUIListObject>();
    float scrollPos;
    IUIListObject snappedItem;
    ItemSnappedDelegate itemSnappedDel;

    public int Count
    {
        get { return items.Count; }
    }

    public IUIListObject SnappedItem
    {
        get { return snappedItem; }
    }

    public IUIListObject GetItem(int index)
    {
        if (index < 0 || index >= items.Count) return null;
        return items[index];
    }

    public void AddItem(IUIListObject item)
    {
        if (item == null) return;
        item.transform.parent = transform;
        items.Add(item);
        PositionItems();
    }

    public void AddItem(GameObject itemGO)
    {
        if (itemGO == null) return;
        AddItem(ListObject(itemGO));
    }

    // Instantiates the prefab under the list and adds it as the last item.
    public IUIListObject CreateItem(GameObject prefab)
    {
        if (prefab == null) return null;
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        IUIListObject item = ListObject(go);
        AddItem(item);
        return item;
    }

    static IUIListObject ListObject(GameObject go)
    {
        MonoBehaviour[] behaviours = go.GetComponents<MonoBehaviour>();
        for (int i = 0; i < behaviours.Length; ++i)
        {
            IUIListObject item = behaviours[i] as IUIListObject;
            if (item != null) return item;
        }
        return go.AddComponent<UIListItemContainer>();
    }

    public void ClearList(bool destroy)
    {
        for (int i = 0; i < items.Count; ++i)
        {
            if (Gone(items[i])) continue;
            if (destroy) Destroy(items[i].gameObject);
            else items[i].transform.parent = null;
        }
        items.Clear();
        snappedItem = null;
        scrollPos = 0f;
    }

    /// <summary>
    /// This stub only drops destroyed items and renumbers the rest, while EZGUI's UIScrollList also
    /// lays its items out in space.
    /// </summary>
    public void PositionItems()
    {
        items.RemoveAll(Gone);
        for (int i = 0; i < items.Count; ++i)
        {
            items[i].Index = i;
        }
    }

    // Destroyed items compare equal to null the engine's way.
    static bool Gone(IUIListObject item)
    {
        return (item as Object) == null;
    }

    /// <summary>
    /// The camera is ignored and the pixels are kept as the area, while EZGUI converts them to
    /// world units through that camera.
    /// </summary>
    public void SetViewableAreaPixelDimensions(Camera cam, int width, int height)
    {
        viewableArea = new Vector2(width, height);
    }

    public void ScrollListTo(float pos)
    {
        scrollPos = Mathf.Clamp01(pos);
        if (items.Count > 0) Snap(items[Mathf.RoundToInt(scrollPos * (items.Count - 1))]);
    }

    public void ScrollToItem(int index, float scrollTime = 0f)
    {
        ScrollToItem(GetItem(index), scrollTime);
    }

    /// <summary>
    /// scrollTime is ignored, so the list jumps at once and snaps the item, while EZGUI's
    /// UIScrollList scrolls there over that time.
    /// </summary>
    public void ScrollToItem(IUIListObject item, float scrollTime)
    {
        int index = items.IndexOf(item);
        if (index < 0) return;
        scrollPos = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
        Snap(item);
    }

    void Snap(IUIListObject item)
    {
        if (item == snappedItem) return;
        snappedItem = item;
        if (itemSnappedDel != null) itemSnappedDel(item);
    }

    public void AddItemSnappedDelegate(ItemSnappedDelegate del)
    {
        itemSnappedDel += del;
    }
}
