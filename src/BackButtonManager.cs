using System;
using UnityEngine;

/// <summary>
/// Routes the Android back key (Escape): each screen sets the function it should run. While
/// disabled (during scene loads) the key does nothing.
/// </summary>
public class BackButtonManager : MonoBehaviour
{
    private static BackButtonManager m_instance;

    public static BackButtonManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<BackButtonManager>();
                if (m_instance == null)
                {
                    GameObject go = new GameObject("BackButtonManager");
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<BackButtonManager>();
                }
            }
            return m_instance;
        }
    }

    private Action m_function;

    void Awake()
    {
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);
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
