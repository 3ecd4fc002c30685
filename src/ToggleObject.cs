/*
 * Flips the active state of a scene object found by name, repeating the name lookup in Toggle
 * whenever the stored reference is still null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleObject : MonoBehaviour
{
    
	public string gameObjectName;
	public GameObject gObject;

	// Use this for initialization
	void Start () {
		gObject = GameObject.Find(gameObjectName);
	}
	
	private void Toggle()
    {
        if (gObject == null)
            gObject = GameObject.Find(gameObjectName);
        
        if (gObject != null)
            gObject.SetActive(!gObject.activeInHierarchy);
    }
}
