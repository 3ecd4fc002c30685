/*
 * Rocks the object between two orientations. Every second of fixed time it rotates by
 * rotationEuler, alternating sign and starting negative.
 */
using UnityEngine;

public class PivotRotation : MonoBehaviour 
{
    public Vector3 rotationEuler;
    private int direction = -1;
    float timer = 0;

    void FixedUpdate()
    {
        timer += Time.fixedDeltaTime;
        if (timer >= 1)
        {
            transform.Rotate(rotationEuler * direction);
            direction = direction * -1;
            timer = 0;
        }

    }
}
