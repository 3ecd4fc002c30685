// Stand-in for the path-finding asset's AI sensor (not the real asset): a component the game switches on and off.
using UnityEngine;

public class AISensor : MonoBehaviour
{
}
