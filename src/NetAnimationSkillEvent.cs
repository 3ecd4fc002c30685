using UnityEngine;

/// <summary>
/// Has no members, so it adds nothing to its GameObject beyond a component of this type.
/// </summary>
public class NetAnimationSkillEvent : MonoBehaviour {

}
