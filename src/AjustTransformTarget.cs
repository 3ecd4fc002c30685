/*
 * Inspector flags for AjustTransform, one for each screen-height range in which it moves.
 */
using UnityEngine;

[System.Serializable]
public class AjustTransformTarget
{
	public bool HVGA;
	public bool WVGA;
	public bool DOUBLE_HVGA;
	public bool XGA;
	public bool XXGA;
}
