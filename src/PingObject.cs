/*
 * Displays one ping marker made of a 3D target and a minimap target. ShowPing, ShowPingStructure
 * and ShowPingHero place the marker at a point or on a hero, enable both renderers and schedule
 * HidePing after 4, 12 or 10 seconds. Update then makes the minimap target grow and fade in a
 * repeating pulse and makes the 3D target's alpha throb until HidePing clears the showing flag.
 * Start caches the transform and renderers, so it must run before any Show call.
 */
using UnityEngine;

public class PingObject : MonoBehaviour 
{
    public Transform target_3D;
    public Transform target_mini_map;
    private Renderer target_3D_renderer;
    private Renderer target_mini_map_renderer;

    private Transform m_transform;

    float minSizeMultiplier = 0.2f;
    float scaleAnimationSpeed = 2f;

    bool showing = false;

    Vector3 minSize;
    Vector3 maxSize;

    Color target_3D_color;
    Color target_mini_map_color;

    void Start()
    {
        m_transform = transform;
        target_3D_renderer = target_3D.GetComponent<Renderer>();
        target_3D_renderer.enabled = false;
        target_mini_map_renderer = target_mini_map.GetComponent<Renderer>();
        target_mini_map_renderer.enabled = false;

        target_3D_color = Color.gray;
        target_mini_map_color = Color.gray;

        maxSize = target_mini_map.localScale;
        // The minimap pulse grows from 20% of the authored scale toward full scale.
        minSize = target_mini_map.localScale * minSizeMultiplier;
        target_mini_map.localScale = minSize;
    }

    public void ShowPing(Vector3 pos)
    {
        // Detached first, so the unit scale applies in world space rather than under a previous
        // parent.
        m_transform.parent = null;
        m_transform.localScale = Vector3.one;
        m_transform.position = pos;
        target_mini_map.localScale = minSize;
        target_mini_map_color.a = 1;
        target_mini_map_renderer.enabled = true;
        target_3D_renderer.enabled = true;

        showing = true;

        // A new ping cancels the pending hide, so the marker stays for its full new duration.
        if (IsInvoking("HidePing"))
        {
            CancelInvoke("HidePing");
        }
        Invoke("HidePing", 4);
    }

    public void ShowPingStructure(Vector3 pos)
    {
        m_transform.parent = null;
        m_transform.localScale = Vector3.one;
        m_transform.position = pos;
        target_mini_map.localScale = minSize;
        target_mini_map_color.a = 1;
        target_mini_map_renderer.enabled = true;
        target_3D_renderer.enabled = true;

        showing = true;

        if (IsInvoking("HidePing"))
        {
            CancelInvoke("HidePing");
        }
        Invoke("HidePing", 12);
    }

    public void ShowPingHero(Transform hero)
    {
        m_transform.parent = null;
        m_transform.localScale = Vector3.one;
        // Scale is reset before reparenting. The marker then sits at the hero's origin and follows
        // it.
        m_transform.parent = hero;
        m_transform.localPosition = Vector3.zero;

        target_mini_map.localScale = minSize;
        target_mini_map_color.a = 1;
        target_mini_map_renderer.enabled = true;
        target_3D_renderer.enabled = true;

        showing = true;

        if (IsInvoking("HidePing"))
        {
            CancelInvoke("HidePing");
        }
        Invoke("HidePing", 10);
    }

    void Update()
    {
        if (showing)
        {
            // Each frame covers a fraction deltaTime x 2 of the remaining distance, which is about
            // 3% per frame at 60 fps.
            target_mini_map.localScale = Vector3.Lerp(target_mini_map.localScale, maxSize, Time.deltaTime * scaleAnimationSpeed);

            target_mini_map_color.a = Mathf.Lerp(target_mini_map_color.a, 0f, Time.deltaTime * scaleAnimationSpeed);

            target_mini_map_renderer.material.color = target_mini_map_color;

            // PingPong over 0..0.5 makes the 3D alpha oscillate between 0.5 and 1.
            target_3D_color.a = 0.5f + Mathf.PingPong(Time.time, 0.5f);
            target_3D_renderer.material.color = target_3D_color;

            // Once the alpha has faded below 0.04, the minimap pulse restarts from minimum size at
            // full alpha.
            if (target_mini_map_color.a <= 0.04f)
            {
                target_mini_map.localScale = minSize;

                target_mini_map_color.a = 1;
                target_mini_map_renderer.material.color = target_mini_map_color;
            }
        }

    }

    void HidePing()
    {
        showing = false;
        target_3D_renderer.enabled = false;
        target_mini_map_renderer.enabled = false;
    }
}
