/*
 * Plays a badge effect and calls back once after 1.5 seconds; Start sizes every listed transform
 * to the widget's size.
 */
using System;
using UnityEngine;

public class NGBadge : MonoBehaviour
{
    [SerializeField]
    private Transform[] m_transforms;

    private GameObject m_fxGO;
    private UIWidget m_widget;

    private Action m_onComplete;
    
    private void Awake()
    {
        m_widget = GetComponent<UIWidget>();
        // The second transform is the effect object that Play restarts.
        m_fxGO = m_transforms[1].gameObject;
    }
    
    private void Start()
    {
        for (int i = 0, length = m_transforms.Length; i < length; i++)
            m_transforms[i].localScale = new Vector3(m_widget.localSize.x, m_widget.localSize.y, m_widget.localSize.y);
    }

    private void OnComplete()
    {
        if (m_onComplete != null)
        {
            m_onComplete();
            m_onComplete = null;
        }
    }

    public void Play(Action onComplete = null)
    {
        m_fxGO.SetActive(false);
        // Off then on restarts the effect even if it was already active.
        m_fxGO.SetActive(true);
        m_onComplete = onComplete;

        Invoke("OnComplete", 1.5f);
    }

    public void Reset()
    {
        m_fxGO.SetActive(false);
        // Cancels every pending Invoke on this component, OnComplete included.
        CancelInvoke();
        m_onComplete = null;
    }
}
