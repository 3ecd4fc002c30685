/*
 * On its first LateUpdate, sets a uniform scale of sqrt(button height) * 0.7 (height 100 gives 7),
 * then disables itself.
 */
using UnityEngine;

public class AdjustModelScale : MonoBehaviour
{
	[SerializeField]
	private EZGUIButton m_sprite;

	private void LateUpdate()
	{
		Debug.Log(m_sprite.ImageSize + " " + m_sprite.PixelSize + " " + m_sprite.height);
		float scale = Mathf.Sqrt(m_sprite.height) * 0.7f;
		base.transform.localScale = new Vector3(scale, scale, scale);
		base.enabled = false;
	}
}
