using UnityEngine;

/// <summary>
/// Has no behaviour at present.
/// </summary>
public class MinionCheat : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
}
