// Stand-in for EZGUI's UIButton (named EZGUIButton here) and UIBtnChangePanel, not the real ones.
using System.Reflection;
using UnityEngine;

public class EZGUIButton : SpriteRoot
{
    public enum CONTROL_STATE
    {
        Default,
        Disabled,
    }

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

    [SerializeField] CONTROL_STATE m_ctrlState = CONTROL_STATE.Default;

    public CONTROL_STATE controlState
    {
        get { return m_ctrlState; }
    }

    public void SetControlState(CONTROL_STATE s)
    {
        m_ctrlState = s;
    }

    // A finger down (PRESS) or lifted (RELEASE) on the button, for the buttons invoked then.
    void OnPress(bool down)
    {
        if (whenToInvoke == (down ? POINTER_INFO.INPUT_EVENT.PRESS : POINTER_INFO.INPUT_EVENT.RELEASE)) Call();
    }

    // A tap calls methodToInvoke by name on scriptWithMethodToInvoke, unless the button shows disabled.
    protected virtual void OnClick()
    {
        if (whenToInvoke == POINTER_INFO.INPUT_EVENT.TAP) Call();
    }

    void Call()
    {
        if (controlState == CONTROL_STATE.Disabled) return;
        if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
        MethodInfo method = null;
        for (System.Type t = scriptWithMethodToInvoke.GetType(); t != null && method == null; t = t.BaseType)
        {
            method = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
        }
        if (method != null)
        {
            object result = method.Invoke(scriptWithMethodToInvoke, null);
            System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
            if (routine != null) scriptWithMethodToInvoke.StartCoroutine(routine);
        }
        else
        {
            Debug.LogError("[EZGUI] " + name + ": no method " + methodToInvoke + " on " + scriptWithMethodToInvoke.GetType().Name);
        }
    }
}

public struct POINTER_INFO
{
    public enum INPUT_EVENT
    {
        PRESS,
        RELEASE,
        TAP,
    }
}

public class UIBtnChangePanel : EZGUIButton
{
    public string panel;

    // After the button's own method, the manager holding the named panel brings it in.
    protected override void OnClick()
    {
        if (controlState == CONTROL_STATE.Disabled) return;
        base.OnClick();
        if (string.IsNullOrEmpty(panel)) return;
        EZGUIPanelManager[] managers = FindObjectsOfType<EZGUIPanelManager>();
        for (int i = 0; i < managers.Length; ++i)
        {
            if (managers[i].HasPanel(panel))
            {
                managers[i].BringIn(panel);
                return;
            }
        }
    }
}
