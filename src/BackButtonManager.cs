using System;
using UnityEngine;

/// <summary>
/// Routes the Android back key (Escape): each screen sets the function it should run. While
/// disabled (during scene loads) the key does nothing.
/// </summary>
public class BackButtonManager : Melmera.Singleton<BackButtonManager>
{
    public static new BackButtonManager instance
    {
        get { return FindOrCreate(); }
    }

    private Action m_function;

    protected override void Awake()
    {
        InitSinglenton(true);
    }

    public void SetButtonFunction(Action function)
    {
        m_function = function;
    }

    public void ResetButtonFunction()
    {
        m_function = null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && m_function != null)
            m_function();
    }
}
