/*
 * Forces local scale to size and disables itself once it had to change the scale; if the scale
 * already matches, it keeps checking every frame.
 */
using UnityEngine;

public class AjustTextScale : MonoBehaviour
{
    public Vector3 size = Vector3.one;

    private void Start()
    {
        base.Invoke("SetS", 0.15f);
    }

    private void Update()
    {
        this.SetS();
    }

    private void SetS()
    {
        if (base.transform.localScale != this.size)
        {
            base.transform.localScale = this.size;
            base.enabled = false;
        }
    }
}
