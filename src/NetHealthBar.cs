using UnityEngine;

/// <summary>
/// Sits on a multiplayer unit's health bar: it takes the colour of the unit's side, and while
/// deactiveBar is set (the HUD is hidden) it is hidden; clearing it shows again the bars this hid.
/// </summary>
public class NetHealthBar : HealthBar
{
    public static new bool deactiveBar;

    public Material blueMaterial;
    public Material redMaterial;

    protected override bool hudHidden
    {
        get { return deactiveBar; }
    }

    public void SetLayerSide()
    {
        if (barRenderer == null)
            barRenderer = GetComponent<Renderer>();

        NetAttributesController unit = GetComponentInParent<NetAttributesController>();
        if (barRenderer == null || unit == null)
            return;

        // Blue units get the blue bar; anything else (red side, structures) the red one.
        Material sideMaterial = unit.myLayer == LayerMask.NameToLayer("BlueSide") || unit.myLayer == LayerMask.NameToLayer("BlueStructures") ? blueMaterial : redMaterial;
        if (sideMaterial != null)
        {
            barRenderer.material = sideMaterial;
        }
    }
}
