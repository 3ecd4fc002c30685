using UnityEngine;

/// <summary>
/// Sits on a unit's health bar. While deactiveBar is set (the HUD is hidden) every bar is hidden;
/// clearing it shows again the bars this hid.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public static bool deactiveBar;

    protected Renderer barRenderer;
    bool hiddenByHUD;

    /// <summary>Whether the hidden HUD hides this kind of bar (NetHealthBar keeps its own flag).</summary>
    protected virtual bool hudHidden
    {
        get { return deactiveBar; }
    }

    void Awake()
    {
        barRenderer = GetComponent<Renderer>();
    }

    void LateUpdate()
    {
        if (barRenderer == null)
            return;

        if (hudHidden)
        {
            if (barRenderer.enabled)
            {
                barRenderer.enabled = false;
                hiddenByHUD = true;
            }
        }
        else if (hiddenByHUD)
        {
            barRenderer.enabled = true;
            hiddenByHUD = false;
        }
    }
}
