// Stand-in for NGUI's UIScrollView, not the real one.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    [SerializeField] Vector3 mStartPosition;
    bool mStarted;

    void Awake()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartPosition = transform.localPosition;
        }
    }

    // Back to where the content starts, as the view was placed before any scrolling.
    public void ResetPosition()
    {
        Awake();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPosition;
    }
}
