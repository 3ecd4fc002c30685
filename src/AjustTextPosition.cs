/*
 * On its first Update, sets local y to 1 for Russian and 0.75 otherwise, keeping x and z, then
 * disables itself. Disabling does not stop the current Update, so the move happens at any screen
 * height.
 */
using UnityEngine;

public class AjustTextPosition : MonoBehaviour
{
    private void Update()
    {
        if (Screen.height < 800)
        {
            base.enabled = false;
        }
        float localY = 0.75f;
        if (Constants.LANGUAGE == Constants.LANGUAGES.Russian)
        {
            localY = 1f;
        }
        if (base.transform.localPosition.y != localY)
        {
            base.transform.localPosition = new Vector3(base.transform.localPosition.x, localY, base.transform.localPosition.z);
        }
        base.enabled = false;
    }
}
