/*
 * After the first frame ends, moves the object to m_target if the screen height falls in any range
 * whose flag is set, then destroys this component. The ranges overlap: 600 px matches WVGA,
 * DOUBLE_HVGA or XGA, HVGA needs under 550, and XXGA needs 1200 or more.
 */
using System;
using System.Collections;
using UnityEngine;

public class AjustTransform : MonoBehaviour
{
	[SerializeField]
	private Vector3 m_target;

	[SerializeField]
	private AjustTransformTarget m_resTarget;

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		int size = Screen.height;
		if (base.transform.localPosition != m_target)
		{
			if (size < 550 && m_resTarget.HVGA)
			{
				base.transform.localPosition = m_target;
			}
			if (size < 700 && m_resTarget.WVGA)
			{
				base.transform.localPosition = m_target;
			}
			if (size < 900 && m_resTarget.DOUBLE_HVGA)
			{
				base.transform.localPosition = m_target;
			}
			if (size < 1200 && m_resTarget.XGA)
			{
				base.transform.localPosition = m_target;
			}
			if (size >= 1200 && m_resTarget.XXGA)
			{
				base.transform.localPosition = m_target;
			}
		}
		UnityEngine.Object.Destroy(this);
	}
}
