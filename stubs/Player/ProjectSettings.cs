// Stands in for the project's physics settings (its layer collision matrix), which Unity keeps in the
// project beside the scenes: the side trigger layers (the units' attack, view, chase and minimap
// spheres, the towers' range) and the skill areas (on Ignore Raycast, out of the taps' way) see units
// and structures only, never other triggers, skill areas or the ground.
using UnityEngine;

public static partial class Scenes
{
    static void ApplyProjectSettings()
    {
        int seen = LayerMask.GetMask("BlueSide", "RedSide", "BlueStructures", "RedStructures", "Morto");
        foreach (string name in new[] { "TriggerBlue", "TriggerRed", "Ignore Raycast" })
        {
            int trigger = LayerMask.NameToLayer(name);
            for (int layer = 0; layer < 32; layer++)
                Physics.IgnoreLayerCollision(trigger, layer, (seen & (1 << layer)) == 0);
        }
    }
}
