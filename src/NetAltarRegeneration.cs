using UnityEngine;

/// <summary>
/// This component has no members, so adding it does nothing.
/// </summary>
public class NetAltarRegeneration : MonoBehaviour {
}
