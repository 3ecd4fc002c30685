/*
 * Empty component that adds no behavior to its game object.
 */
using UnityEngine;

public class CharacterStatus : MonoBehaviour {
}
