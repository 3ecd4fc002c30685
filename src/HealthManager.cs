using UnityEngine;

/// <summary>
/// A unit's floating health bar and its minimap marker. The bar's x scale shows the share of
/// health left.
/// </summary>
public class HealthManager : MonoBehaviour
{
    public Transform healthBar;
    public Transform mapX;

    int hpMax = 1;
    int hpCurrent = -1;
    Vector3 barScale = Vector3.one;
    bool barScaleRead;

    void Awake()
    {
        ReadBarScale();
    }

    void ReadBarScale()
    {
        if (!barScaleRead && healthBar != null)
        {
            barScale = healthBar.localScale;
            barScaleRead = true;
        }
    }

    public void StartHealth(int maxHealth)
    {
        hpMax = Mathf.Max(1, maxHealth);
        // Before any SetHp the bar shows full health.
        SetHp(hpCurrent < 0 ? hpMax : hpCurrent);
    }

    public void SetHp(int currentHealth)
    {
        hpCurrent = Mathf.Clamp(currentHealth, 0, hpMax);

        if (healthBar == null)
            return;

        ReadBarScale();
        healthBar.localScale = new Vector3(barScale.x * hpCurrent / hpMax, barScale.y, barScale.z);
    }

    public void ShowHealthBar()
    {
        SetBarVisible(true);
    }

    public void HideHealthBar()
    {
        SetBarVisible(false);
    }

    void SetBarVisible(bool visible)
    {
        if (healthBar == null)
            return;

        Renderer barRenderer = healthBar.GetComponent<Renderer>();
        if (barRenderer != null)
            barRenderer.enabled = visible;
    }
}
