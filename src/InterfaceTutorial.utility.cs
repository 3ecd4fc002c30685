/*
 * Overlay helpers shared by every tutorial: a text popup, a highlight arrow that can be mirrored
 * and rotated, and a click mask sized to the target widget. The mask and the anywhere trigger are
 * switched on together. So whenever a target is masked, OnClickAnywhere stops advancing and only a
 * click on the mask does.
 */
using UnityEngine;

using Melmera;
using Loot;

public partial class InterfaceTutorial
{
	private void DisplayPopup(string text)
	{
		if ( ! m_tutorialPopup.activeSelf) m_tutorialPopup.SetActive(true);

		m_tutorialPopupLabel.text = text;
	}

	private void DismissPopup()
	{
		if (m_tutorialPopup.activeSelf) m_tutorialPopup.SetActive(false);
	}

	private void HighlightInterfaceObject(Transform target, bool left = false, float zRotation = 0, bool ngui = false)
	{
		// Switching the highlight off before switching it on re-runs its components' OnEnable,
		// even when it was already active.
		m_interfaceHighLights.gameObject.SetActive(false);

		if ( ! m_interfaceHighLights.gameObject.activeSelf) m_interfaceHighLights.gameObject.SetActive(true);

		// With ngui set, the target's world position is copied as is. Otherwise a main-camera
		// world point is converted into the mask's local space through the NGUI-layer camera, and
		// the mask is moved there as well.
		if (ngui)
		{
			m_interfaceHighLights.position = target.position;
		}
		else
		{
			Vector2 target2 = NGUIMath.WorldToLocalPoint(
				target.position, 
				Camera.main, 
				NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI")), 
				m_mask.transform
			);

			m_mask.transform.localPosition = target2;
			m_interfaceHighLights.localPosition = target2;
		}

		Vector3 NGUIScale = m_interfaceHighLights.localScale;
		Vector3 NGUIRotation = m_interfaceHighLights.localEulerAngles;

		// Taking the absolute value first keeps repeated calls from flipping back and forth; left
		// gives -|x|, so 1 becomes -1.
		NGUIScale.x = Mathf.Abs(NGUIScale.x) * (left ? -1 : 1);
		NGUIRotation.z = zRotation;

		m_interfaceHighLights.localScale = NGUIScale;
		m_interfaceHighLights.localEulerAngles = NGUIRotation;
	}

	private void HideHighlight()
	{
		if (m_interfaceHighLights.gameObject.activeSelf) m_interfaceHighLights.gameObject.SetActive(false);
	}

	private void ToggleAnywhereClick(bool value)
	{
		if (m_anywhereTrigger.gameObject.activeSelf != value) m_anywhereTrigger.gameObject.SetActive(value);
	}

	private void ToggleNoClick()
	{
		// Uses the first skin frame of the character selection skin UI as the mask target, which
		// also switches on the anywhere trigger.
		var target = NGSetupMatch.instance.charSelectionUI.skinUI.skinsUI[0].frame;

		ToggleMaskClick(target.transform, target.localSize, true);
	}

	private void TargetNextButton(float zRotation = 0)
	{
		var target = NGSetupMatch.instance.nextBtn;

		HighlightInterfaceObject(target.transform, false, zRotation, true);
		ToggleMaskClick(target.transform, target.widget.localSize, true);
	}

	private void ToggleMaskClick()
	{
		// A null target switches the mask off.
		ToggleMaskClick(null, Vector2.zero, false);
	}

	private void ToggleMaskClick(Transform target, Vector2 size, bool ngui = false)
	{
		if (target != null)
		{
			if (! m_mask.gameObject.activeSelf) m_mask.gameObject.SetActive(true);
			ToggleAnywhereClick(true);

			if (ngui)
			{
				m_mask.transform.position = target.position;
				// Sizes are truncated to whole units; for example, 120.7 by 40.2 becomes 120 by
				// 40.
				m_mask.SetDimensions((int) size.x, (int) size.y);
			}
			else
			{
				Vector2 target2 = NGUIMath.WorldToLocalPoint(
					target.position, 
					Camera.main, 
					NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUI")), 
					m_mask.transform
				);

				m_mask.transform.localPosition = target2;
				m_mask.SetDimensions((int) size.x, (int) size.y);
			}
		}
		else
		{
			// The anywhere trigger is switched off only when the mask was on; if the mask is
			// already off, the trigger's state is left unchanged.
			if (m_mask.gameObject.activeSelf)
			{
				m_mask.gameObject.SetActive(false);
				ToggleAnywhereClick(false);
			}
		}
	}
}
