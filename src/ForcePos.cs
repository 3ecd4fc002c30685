/*
 * Resets the object's local position to a fixed serialized value every frame, undoing any earlier
 * moves.
 */
using UnityEngine;

public class ForcePos : MonoBehaviour
{

    [SerializeField]
    private Vector3 m_position;

    private Transform myTransform;

    private void Awake()
    {
        this.myTransform = transform;

    }

    /// <summary>
    /// LateUpdate runs after all Update calls, so this write overrides position changes made there.
    /// </summary>
    private void LateUpdate()
    {
        if (this.myTransform.localPosition != m_position)
        {
            this.myTransform.localPosition = m_position;
        }
    }
}
