/*
 * On start, points the EZGUIButton at the Android method name and destroys every iPhone button
 * sprite, leaving the Android sprites in place.
 */
using UnityEngine;

public class ChangeButton : MonoBehaviour {
    public GameObject[] IphoneButtonSprites;
    public string MethodToInvokeIphone;
    public GameObject[] AndroidButtonSprites;
    public string MethodToInvokeAndroid;

	void Start () {
        GetComponent<EZGUIButton>().methodToInvoke = MethodToInvokeAndroid;

        foreach (var item in IphoneButtonSprites)
        {
            Destroy(item);
        }
	}
}
