using UnityEngine;

/// <summary>
/// Sits on a unit's health bar. While deactiveBar is set (the HUD is hidden) every bar is hidden;
/// clearing it shows again the bars this hid.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public static bool deactiveBar;

    Renderer barRenderer;
    bool hiddenByHUD;

    void Awake()
    {
        barRenderer = GetComponent<Renderer>();
    }

    void LateUpdate()
    {
        if (barRenderer == null)
            return;

        if (deactiveBar)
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
