/*
 * Fits an EZ GUI object to the current screen when it starts. StartME runs once, from Awake or
 * Start depending on onAwake. It sizes an attached UIScrollList and its collider from screen
 * fractions, then sets up an EZScreenPlacement (reusing one or adding one) from AbstractPosition
 * and the alignment enums. LateUpdate applies the AutoScale factor once and grows a FullScreen
 * sprite until it covers the screen. It then removes this component, unless DebugMode or
 * InvokeDestroy keeps it alive. In DebugMode, Update re-applies the position every frame.
 */
using System;
using UnityEngine;

[AddComponentMenu("EZ GUI/Melrolia/Abstract Screen Placement")]
public class AbstractScreenPlacement : MonoBehaviour
{
	/// <summary>
	/// Maps one-to-one onto EZScreenPlacement.HORIZONTAL_ALIGN in StartME; VerticalAlignment maps
	/// the same way.
	/// </summary>
	public enum HorizontalAlignment
	{
		NONE,
		LEFT,
		CENTER,
		RIGHT,
		OBJECT
	}

	public enum VerticalAlignment
	{
		NONE,
		TOP,
		CENTER,
		BOTTOM,
		OBJECT
	}

	public HorizontalAlignment horizontalAlignment;

	public VerticalAlignment verticalAlignment;

	/// <summary>
	/// Copied to the placement only when non-null, so otherwise any value already on the placement
	/// is kept.
	/// </summary>
	public Transform relativeObject;

	/// <summary>
	/// When null and a scroll list is sized, this is filled from the object named "GUICamera" or
	/// else Camera.main. When set, it becomes the placement's RenderCamera.
	/// </summary>
	public Camera GUICamera;

	public bool AutoScale;

	public bool FullScreen;

	public bool AdjustPosition;

	public bool AdjustScrollArea;

	/// <summary>
	/// Fractions of screen width and height. A component that works out to zero keeps the scroll
	/// list's current viewableArea for that axis.
	/// </summary>
	public Vector2 scrollViewArea;

	public bool ignoreZ;

	public bool DebugMode;

	public bool InvokeDestroy;

	public bool reduceItemSpace;

	public int reduceValue;

	public bool onAwake;

	/// <summary>
	/// x and y are fractions of screen width and height, and z is passed through as depth. The
	/// default (0,0,1) puts the object at the anchor at depth 1.
	/// </summary>
	public Vector3 AbstractPosition = Vector3.forward;

	public bool alwaysRecursive = true;

	private EZScreenPlacement screenPlacement;

	/// <summary>
	/// Scratch values shared by scroll sizing, positioning and Update; each of these overwrites
	/// them.
	/// </summary>
	private float tmpX;

	private float tmpY;

	/// <summary>
	/// Makes the AutoScale multiplication in LateUpdate happen only once, because it compounds on
	/// the current localScale.
	/// </summary>
	private bool scaled;

	private void Awake()
	{
		if (onAwake)
		{
			StartME();
		}
	}

	private void Start()
	{
		if (!onAwake)
		{
			StartME();
		}
	}

	private void StartME()
	{
		if (AdjustScrollArea && GetComponent<UIScrollList>() != null)
		{
			UIScrollList scrollList = GetComponent<UIScrollList>();
			Camera namedGuiCamera = GameObject.Find("GUICamera").GetComponent<Camera>();
			Plane plane = new Plane(namedGuiCamera.transform.forward, namedGuiCamera.transform.position);
			float distanceToPoint = plane.GetDistanceToPoint(base.transform.position);
			// pixelHeight is the world-space length of one screen pixel at this object's depth. It
			// is found by unprojecting two points one pixel apart at the object's distance from
			// the camera plane, so tmpX and tmpY come out in world units.
			float pixelHeight = Vector3.Distance(namedGuiCamera.ScreenToWorldPoint(new Vector3(0f, 1f, distanceToPoint)), namedGuiCamera.ScreenToWorldPoint(new Vector3(0f, 0f, distanceToPoint)));
			// Below 640 px tall the width is scaled by height; otherwise by width against a 960 px
			// reference with a 5% boost. E.g. a 1920x1080 screen with x = 0.5 gives
			// 0.5*1920*pixelHeight*1.05/2 = 504*pixelHeight.
			if (AutoScale && (float)Screen.height < 640f)
			{
				tmpX = scrollViewArea.x * (float)Screen.width * pixelHeight * (1f / ((float)Screen.height / 640f));
				tmpY = scrollViewArea.y * (float)Screen.height * pixelHeight * (1f / ((float)Screen.height / 640f));
			}
			else
			{
				tmpX = scrollViewArea.x * (float)Screen.width * pixelHeight * (1.05f / ((float)Screen.width / 960f));
				// In both branches the height term cancels to scrollViewArea.y * 640 *
				// pixelHeight, whatever the real screen height; for example, y = 0.5 gives 320
				// pixel heights.
				tmpY = scrollViewArea.y * (float)Screen.height * pixelHeight * (1f / ((float)Screen.height / 640f));
			}
			if (GUICamera == null)
			{
				if (GUICamera == null && GameObject.Find("GUICamera") != null)
				{
					GUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();
				}
				else
				{
					GUICamera = Camera.main;
				}
			}
			if (tmpX == 0f)
			{
				tmpX = scrollList.viewableArea.x;
				MonoBehaviour.print("test x0");
			}
			if (tmpY == 0f)
			{
				tmpY = scrollList.viewableArea.y;
				MonoBehaviour.print("test y0");
			}
			// The int casts drop fractions for the pixel call, but viewableArea is then set to the
			// unrounded values.
			scrollList.SetViewableAreaPixelDimensions(GUICamera, (int)tmpX, (int)tmpY);
			scrollList.viewableArea = new Vector2(tmpX, tmpY);
			BoxCollider boxCollider = scrollList.GetComponent<BoxCollider>();
			if (boxCollider != null)
			{
				// The collider is resized to the new area so input matches it; its depth is kept.
				boxCollider.size = new Vector3(tmpX, tmpY, boxCollider.size.z);
			}
			scrollList.PositionItems();
		}
		if (AdjustPosition)
		{
			if (GetComponent<EZScreenPlacement>() != null)
			{
				screenPlacement = GetComponent<EZScreenPlacement>();
			}
			else
			{
				screenPlacement = base.gameObject.AddComponent<EZScreenPlacement>();
			}
			screenPlacement.DontForceToInt = true;
			screenPlacement.ignoreZ = ignoreZ;
			if (relativeObject != null)
			{
				screenPlacement.relativeObject = relativeObject;
			}
			if (GUICamera != null)
			{
				screenPlacement.RenderCamera = GUICamera;
			}
			// Example: on 1920x1080 with AbstractPosition (0.5, 0.25, 1), tmpX is 960 and tmpY is
			// 270, so screenPos becomes (960, -270, 1), with y negated.
			tmpX = (float)Screen.width * AbstractPosition.x;
			tmpY = (float)Screen.height * AbstractPosition.y;
			switch (verticalAlignment)
			{
			default:
				break;
			case VerticalAlignment.NONE:
				screenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.NONE;
				break;
			case VerticalAlignment.TOP:
				screenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.TOP;
				break;
			case VerticalAlignment.CENTER:
				screenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.CENTER;
				break;
			case VerticalAlignment.BOTTOM:
				screenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.BOTTOM;
				break;
			case VerticalAlignment.OBJECT:
				screenPlacement.relativeTo.vertical = EZScreenPlacement.VERTICAL_ALIGN.OBJECT;
				break;
			}
			switch (horizontalAlignment)
			{
			default:
				break;
			case HorizontalAlignment.NONE:
				screenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.NONE;
				break;
			case HorizontalAlignment.LEFT:
				screenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.LEFT;
				break;
			case HorizontalAlignment.CENTER:
				screenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.CENTER;
				break;
			case HorizontalAlignment.RIGHT:
				screenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.RIGHT;
				break;
			case HorizontalAlignment.OBJECT:
				screenPlacement.relativeTo.horizontal = EZScreenPlacement.HORIZONTAL_ALIGN.OBJECT;
				break;
			}
			screenPlacement.screenPos = new Vector3(tmpX, 0f - tmpY, AbstractPosition.z);
			// Startup uses the recursive call, while the DebugMode refresh in Update uses
			// PositionOnScreen.
			screenPlacement.PositionOnScreenRecursively();
		}
		if (InvokeDestroy)
		{
			// The 0.25 s delay lets LateUpdate run first; with InvokeDestroy set, LateUpdate does
			// not destroy this component itself.
			Invoke("DestroyThis", 0.25f);
		}
	}

	/// <summary>
	/// Removes whatever EZScreenPlacement is attached, even one that existed before this component
	/// added anything, and then removes this component.
	/// </summary>
	private void DestroyThis()
	{
		if (GetComponent<EZScreenPlacement>() != null)
		{
			UnityEngine.Object.Destroy(GetComponent<EZScreenPlacement>());
		}
		UnityEngine.Object.Destroy(this);
	}

	private void LateUpdate()
	{
		if (AutoScale && !scaled)
		{
			// The factor is height/640 below 640 px and height/640 * 0.85 above it; exactly 640 px
			// changes nothing. For example, 480 px gives 0.75 and 1080 px gives about 1.434. z is
			// left alone.
			if (AutoScale && (float)Screen.height < 640f)
			{
				base.gameObject.transform.localScale = new Vector3(base.gameObject.transform.localScale.x * ((float)Screen.height / 640f), base.gameObject.transform.localScale.y * ((float)Screen.height / 640f), base.gameObject.transform.localScale.z);
			}
			if (AutoScale && (float)Screen.height > 640f)
			{
				base.gameObject.transform.localScale = new Vector3(base.gameObject.transform.localScale.x * ((float)Screen.height / 640f * 0.85f), base.gameObject.transform.localScale.y * ((float)Screen.height / 640f * 0.85f), base.gameObject.transform.localScale.z);
			}
			scaled = true;
		}
		if (FullScreen && GetComponent<SimpleSprite>() != null && GetComponent<Collider>() != null)
		{
			Vector3 rightEdge = GUICamera.WorldToScreenPoint(new Vector3(GetComponent<Collider>().bounds.center.x + GetComponent<Collider>().bounds.extents.x, GetComponent<Collider>().bounds.center.y, GetComponent<Collider>().bounds.center.z));
			Vector3 topEdge = GUICamera.WorldToScreenPoint(new Vector3(GetComponent<Collider>().bounds.center.x, GetComponent<Collider>().bounds.center.y + GetComponent<Collider>().bounds.extents.y, GetComponent<Collider>().bounds.center.z));
			Vector3 widthStep = new Vector3(0.05f, 0f, 0f);
			Vector3 heightStep = new Vector3(0f, 0.05f, 0f);
			// Each axis grows by 0.05 per pass until the collider's right or top edge projects at
			// or beyond the screen edge. The two axes stop independently, and the edges are
			// re-projected after every step.
			while (topEdge.y < (float)Screen.height || rightEdge.x < (float)Screen.width)
			{
				if (rightEdge.x < (float)Screen.width)
				{
					base.transform.localScale += widthStep;
				}
				if (topEdge.y < (float)Screen.height)
				{
					base.transform.localScale += heightStep;
				}
				rightEdge = GUICamera.WorldToScreenPoint(new Vector3(GetComponent<Collider>().bounds.center.x + GetComponent<Collider>().bounds.extents.x, GetComponent<Collider>().bounds.center.y, GetComponent<Collider>().bounds.center.z));
				topEdge = GUICamera.WorldToScreenPoint(new Vector3(GetComponent<Collider>().bounds.center.x, GetComponent<Collider>().bounds.center.y + GetComponent<Collider>().bounds.extents.y, GetComponent<Collider>().bounds.center.z));
			}
			// The collider served only as the measure, so it is removed once sizing is done.
			UnityEngine.Object.Destroy(GetComponent<Collider>());
		}
		if (!DebugMode && !InvokeDestroy)
		{
			// Without DebugMode or InvokeDestroy, LateUpdate runs only this once.
			UnityEngine.Object.Destroy(this);
		}
	}

	private void Update()
	{
		// Outside DebugMode, Update does nothing; in DebugMode, edits to AbstractPosition take
		// effect every frame, using the screenPlacement set up in StartME.
		if (!DebugMode)
		{
			return;
		}
		if (AdjustPosition)
		{
			tmpX = (float)Screen.width * AbstractPosition.x;
			tmpY = (float)Screen.height * AbstractPosition.y;
			screenPlacement.screenPos = new Vector3(tmpX, 0f - tmpY, AbstractPosition.z);
			screenPlacement.PositionOnScreen();
		}
		if (AdjustScrollArea && GetComponent<UIScrollList>() != null)
		{
			UIScrollList scrollList = GetComponent<UIScrollList>();
			tmpX = scrollViewArea.x * (float)Screen.width;
			tmpY = scrollViewArea.y * (float)Screen.height;
			if (GUICamera == null)
			{
				GUICamera = Camera.main;
			}
			if (tmpX == 0f)
			{
				tmpX = scrollList.viewableArea.x;
			}
			if (tmpY == 0f)
			{
				tmpY = scrollList.viewableArea.y;
			}
		}
	}
}
