/*
 * Keeps a unit's floating health bar, level label and minimap marker up to date. The bar's
 * starting local scale is read once and used as the full-health size; SetHp shrinks its x to the
 * share of health left. The show and hide calls switch the bar's renderer on or off.
 */
using UnityEngine;

/// <summary>
/// A multiplayer unit's floating health bar, level label and minimap marker. The bar's x scale
/// shows the share of health left.
/// </summary>
public class NetHealthManager : MonoBehaviour
{
    public Transform healthBar;
    public Transform mapX;
    public SpriteText levelText;

    int hpMax = 1;
    Vector3 barScale = Vector3.one;
    /// <summary>
    /// Lets SetHp read the scale itself if it runs before Awake has done so.
    /// </summary>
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
        // Flooring at 1 keeps the division in SetHp away from zero, even when a zero or negative
        // max health is passed.
        hpMax = Mathf.Max(1, maxHealth);
    }

    public void SetHp(int maxHealth, int currentHealth)
    {
        hpMax = Mathf.Max(1, maxHealth);

        if (healthBar == null)
            return;

        ReadBarScale();
        // Example: 30 of 120 health gives 0.25, so a bar 2 units wide becomes 0.5 wide. Health
        // above max or below zero is clamped to a full or an empty bar.
        float share = Mathf.Clamp01((float)currentHealth / hpMax);
        healthBar.localScale = new Vector3(barScale.x * share, barScale.y, barScale.z);
    }

    public void UpdateLevel(int level)
    {
        if (levelText != null)
        {
            levelText.Text = level.ToString();
        }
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
