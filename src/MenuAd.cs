using UnityEngine;

/// <summary>
/// Has no behaviour at present.
/// </summary>
public class MenuAd : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
}
