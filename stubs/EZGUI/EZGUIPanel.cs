// Stand-in for EZGUI's UIPanel and UIPanelManager (named EZGUIPanel and EZGUIPanelManager here), not the real ones.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches panels by turning GameObjects on and off. A manager owns the EZGUIPanels beneath it
/// that no nearer manager holds, and on first use it takes the first active one as current unless
/// one is already set. BringIn hides the previous panel, the Immediate variants just call their
/// plain versions, and nothing animates.
/// </summary>
public class EZGUIPanel : MonoBehaviour
{
    public void Dismiss()
    {
        EZGUIPanelManager manager = EZGUIPanelManager.Owner(this);
        if (manager != null && manager.CurrentPanel == this) manager.Dismiss();
        else gameObject.SetActive(false);
    }
}

// Shows one of its panels (the EZGUIPanels below it that no nearer manager owns) and hides the one shown before.
public class EZGUIPanelManager : MonoBehaviour
{
    [SerializeField] EZGUIPanel m_current;
    bool m_found;

    public EZGUIPanel CurrentPanel
    {
        get
        {
            FindCurrent();
            return m_current;
        }
    }

    void Start()
    {
        FindCurrent();
    }

    void FindCurrent()
    {
        if (m_found) return;
        m_found = true;
        if (m_current != null) return;
        List<EZGUIPanel> panels = Panels();
        for (int i = 0; i < panels.Count; ++i)
        {
            if (panels[i].gameObject.activeSelf)
            {
                m_current = panels[i];
                return;
            }
        }
    }

    List<EZGUIPanel> Panels()
    {
        List<EZGUIPanel> list = new List<EZGUIPanel>();
        EZGUIPanel[] all = GetComponentsInChildren<EZGUIPanel>(true);
        for (int i = 0; i < all.Length; ++i)
        {
            if (Owner(all[i]) == this) list.Add(all[i]);
        }
        return list;
    }

    public static EZGUIPanelManager Owner(EZGUIPanel panel)
    {
        for (Transform t = panel.transform.parent; t != null; t = t.parent)
        {
            EZGUIPanelManager m = t.GetComponent<EZGUIPanelManager>();
            if (m != null) return m;
        }
        return null;
    }

    EZGUIPanel Find(string panelName)
    {
        List<EZGUIPanel> panels = Panels();
        for (int i = 0; i < panels.Count; ++i)
        {
            if (panels[i].name == panelName) return panels[i];
        }
        return null;
    }

    public bool HasPanel(string panelName)
    {
        return Find(panelName) != null;
    }

    public void BringIn(EZGUIPanel panel)
    {
        FindCurrent();
        if (panel == null) return;
        if (m_current != null && m_current != panel) m_current.gameObject.SetActive(false);
        m_current = panel;
        panel.gameObject.SetActive(true);
    }

    public void BringIn(string panelName)
    {
        EZGUIPanel panel = Find(panelName);
        if (panel == null) Debug.LogWarning("[EZGUI] " + name + " has no panel " + panelName);
        BringIn(panel);
    }

    public void BringIn(int index)
    {
        List<EZGUIPanel> panels = Panels();
        if (index >= 0 && index < panels.Count) BringIn(panels[index]);
    }

    public void BringInImmediate(string panelName)
    {
        BringIn(panelName);
    }

    public void Dismiss()
    {
        FindCurrent();
        if (m_current != null) m_current.gameObject.SetActive(false);
        m_current = null;
    }

    public void DismissImmediate()
    {
        Dismiss();
    }
}
