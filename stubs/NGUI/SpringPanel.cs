// Stand-in for NGUI's SpringPanel, not the real one.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        float f = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 pos = Vector3.Lerp(transform.localPosition, target, f);
        if (Vector3.Distance(pos, target) < 0.1f)
        {
            pos = target;
            enabled = false;
        }
        // Only the local position moves here; NGUI's SpringPanel also shifts the panel's clip
        // offset to match.
        transform.localPosition = pos;
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
