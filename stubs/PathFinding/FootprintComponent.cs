// Stand-in for the path-finding asset's obstacle footprint (not the real asset): a component the game switches off.
using UnityEngine;

public class FootprintComponent : MonoBehaviour
{
}
