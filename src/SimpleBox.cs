/*
 * Builds a resizable nine-piece frame from a background sprite, four edge sprites stretched to fit
 * and four corner buttons placed at its corners. Awake finds the parts under the "Card" child and
 * records edge pixel sizes in static fields that every box shares. Start records the box's local
 * position. CreateFrame then sizes the parts, places them for the chosen anchor and moves the box
 * vertically from that start position. CreateFrame needs Awake to have run; if it is called before
 * Start, the offset is measured from zero.
 */
using UnityEngine;

public class SimpleBox : MonoBehaviour
{
    [SerializeField]
    private PopUpFrame.PopUpAnchor anchor;
    [SerializeField]
    private bool AutoScale = false;

	private Transform myTransform;
    private int ScreenWidth;
    private int ScreenHeight;
    private SimpleSprite background;
    private EZGUIButton upperLeft;
    private EZGUIButton upperRight;
    private EZGUIButton bottomLeft;
    private EZGUIButton bottomRight;
    private SimpleSprite upper;
    private SimpleSprite bottom;
    private SimpleSprite left;
    private SimpleSprite right;
    /// <summary>
    /// Makes the corner colliders get disabled only on the first CreateFrame.
    /// </summary>
    private bool removedColliders = false;
    private float SPACE = 40.0F;
    
    /// <summary>
    /// These static values hold edge sizes for all boxes; zero means not yet captured, so the first
    /// box to wake fills them and later boxes reuse them.
    /// </summary>
    public static Vector2 upperPixel = Vector2.zero;
    public static Vector2 upperDimensions = Vector2.zero;
    public static Vector2 bottomPixel = Vector2.zero;
    public static Vector2 bottomDimensions = Vector2.zero;
    /// <summary>
    /// Only the x component is used, as the fixed width of the left edge.
    /// </summary>
    private static Vector2 leftPixel = Vector2.zero;
    public static Vector2 rightPixel = Vector2.zero;
    public static Vector2 rightDimensions = Vector2.zero;
    /// <summary>
    /// This is static too, so each Start overwrites it with the position of the last box that
    /// started; each frame offsets from its own box's start position instead.
    /// </summary>
    public static Vector2 originalPos = Vector2.zero;
    /// <summary>
    /// This is the per-instance base that CreateFrame offsets from.
    /// </summary>
    private Vector3 startPos = Vector3.zero;
	
	/// <summary>
	/// Width and height read through to the background, so they reflect the last CreateFrame.
	/// </summary>
	public float width{
		get { return background.width; }
	}
	public float height{
		get { return background.height; }
	}
    public Vector2 pixelDimensions
    {
        get { return background.pixelDimensions; }
    }
	void Awake(){
        ScreenWidth = Screen.width;
        ScreenHeight = Screen.height;
		myTransform = transform;
		Transform cardTransform = myTransform.Find("Card");
		background = cardTransform.Find("Background").GetComponent<SimpleSprite>();		
		upperLeft = cardTransform.Find("UpperLeft").GetComponent<EZGUIButton>();
		upperRight = cardTransform.Find("UpperRight").GetComponent<EZGUIButton>();
		bottomLeft = cardTransform.Find("BottomLeft").GetComponent<EZGUIButton>();
		bottomRight = cardTransform.Find("BottomRight").GetComponent<EZGUIButton>();
		
		upper = cardTransform.Find("Upper").GetComponent<SimpleSprite>();
        // An edge that really measures zero pixels is measured again on every Awake.
        if (upperPixel == Vector2.zero)
        {
            upperPixel = new Vector2(upper.pixelDimensions.x, upper.pixelDimensions.y);
            upperDimensions = new Vector2(upper.width, upper.height);
        }
        
        bottom = cardTransform.Find("Bottom").GetComponent<SimpleSprite>();
        if (bottomPixel == Vector2.zero)
        {
            bottomPixel = new Vector2(bottom.pixelDimensions.x, bottom.pixelDimensions.y);
            bottomDimensions = new Vector2(bottom.width, bottom.height);
        }
		
        left = cardTransform.Find("Left").GetComponent<SimpleSprite>();
        if (leftPixel == Vector2.zero)
        {
            leftPixel = new Vector2(left.pixelDimensions.x, left.pixelDimensions.y);
        }
        
        right = cardTransform.Find("Right").GetComponent<SimpleSprite>();
        if (rightPixel == Vector2.zero)
        {
            rightPixel = new Vector2(right.pixelDimensions.x, right.pixelDimensions.y);
            rightDimensions = new Vector2(right.width, right.height);
        }
	}
	
	void Start () {
        originalPos = myTransform.localPosition;
        startPos = myTransform.localPosition;
	}

    public void CreateFrame(float frameWidth, float frameHeight, float yOffSet)
    {
        RemoveColliders();
        Debug.Log("setup simplebox (" + frameWidth + ", " + frameHeight + ")");
        background.pixelPerfect = true;
        // The background keeps its lower-left pixel and gets the requested size for both its size
        // and pixel dimensions.
        background.Setup(frameWidth, frameHeight, background.lowerLeftPixel, new Vector2(frameWidth, frameHeight));

        // Each edge stretches along one axis only: upper and bottom take the frame width with
        // their cached pixel height, and left and right take their cached pixel width with the
        // frame height.
        upper.Setup(1f, 1f, Vector2.zero, new Vector2(frameWidth, upperPixel.y));
        bottom.Setup(1f, 1f, Vector2.zero, new Vector2(frameWidth, bottomPixel.y));
        right.Setup(1f, 1f, Vector2.zero, new Vector2(rightPixel.x, frameHeight));
        left.Setup(1f, 1f, Vector2.zero, new Vector2(leftPixel.x, frameHeight));

        // The positions below use the background's width and height after Setup, not the requested
        // arguments.
        frameWidth = background.width;
        frameHeight = background.height;
        switch (anchor)
        {
            // The frame is centred on the box: at 200 by 100, upper sits at y 50, bottom at y -50,
            // and the corners at x ±100, y ±50.
            case PopUpFrame.PopUpAnchor.CENTER:
                upper.transform.localPosition = new Vector3(0, frameHeight / 2, 0);
                bottom.transform.localPosition = new Vector3(0, -frameHeight / 2, 0);

                right.transform.localPosition = new Vector3(frameWidth / 2, 0, 0);
                left.transform.localPosition = new Vector3(-frameWidth / 2, 0, 0);
                upperLeft.transform.localPosition = new Vector3(-frameWidth / 2, frameHeight / 2, 0);
                upperRight.transform.localPosition = new Vector3(frameWidth / 2, frameHeight / 2, 0);
                bottomLeft.transform.localPosition = new Vector3(-frameWidth / 2, -frameHeight / 2, 0);
                bottomRight.transform.localPosition = new Vector3(frameWidth / 2, -frameHeight / 2, 0);
                break;
            // The top edge sits on the box origin and the frame hangs down: at 200 by 100, bottom
            // is at y -100 and the sides at y -50.
            case PopUpFrame.PopUpAnchor.UPPER_CENTER:
                upperLeft.transform.localPosition = new Vector3(-frameWidth / 2, 0, 0);
                upperRight.transform.localPosition = new Vector3(frameWidth / 2, 0, 0);
                bottomLeft.transform.localPosition = new Vector3(-frameWidth / 2, -frameHeight, 0);
                bottomRight.transform.localPosition = new Vector3(frameWidth / 2, -frameHeight, 0);

                upper.transform.localPosition = new Vector3(0, 0, 0);
                bottom.transform.localPosition = new Vector3(0, -frameHeight, 0);
                right.transform.localPosition = new Vector3(frameWidth / 2, -frameHeight / 2, 0);
                left.transform.localPosition = new Vector3(-frameWidth / 2, -frameHeight / 2, 0);
                break;
            // With any other anchor the parts are resized but keep their positions.
            default:
                break;
        }
        // Measuring from startPos, not the current position, keeps repeated calls from adding up
        // their offsets.
        myTransform.localPosition = startPos + new Vector3(0, yOffSet, 0);
    }

	private void RemoveColliders(){
		// Only upperLeft is checked, so the other three corners are expected to have colliders
		// too.
		if (!removedColliders && upperLeft.GetComponent<Collider>() != null) {
			upperLeft.GetComponent<Collider>().enabled = false;	
			upperRight.GetComponent<Collider>().enabled = false;	
			bottomLeft.GetComponent<Collider>().enabled = false;	
			bottomRight.GetComponent<Collider>().enabled = false;	
			removedColliders = true;
		}
	}
}
