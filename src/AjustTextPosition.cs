using UnityEngine;

public class AjustTextPosition : MonoBehaviour
{
    private void Update()
    {
        // Disabling here does not stop this frame; the position is still applied below before the
        // component disables itself.
        if (Screen.height < 800)
        {
            base.enabled = false;
        }
        // Local y of 0.75, or 1 for Russian.
        float num = 0.75f;
        if (Constants.LANGUAGE == Constants.LANGUAGES.Russian)
        {
            num = 1f;
        }
        if (base.transform.localPosition.y != num)
        {
            base.transform.localPosition = new Vector3(base.transform.localPosition.x, num, base.transform.localPosition.z);
        }
        base.enabled = false;
    }
}
