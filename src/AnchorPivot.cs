/*
 * Marks a transform as one of the listed pivot positions.
 */
using UnityEngine;

public class AnchorPivot : MonoBehaviour {

	public enum PivotPosition {top, head, rip, feet, cameraTarget, cameraPivot, offsetPivot};

	public PivotPosition pivotPosition;
}
