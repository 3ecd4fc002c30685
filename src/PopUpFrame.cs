/*
 * Sizes and lays out a popup card built from corner buttons, edge sprites and a background, all
 * found as children in Awake. CreatePopUp and CreatePopUpButtons measure world units per screen
 * pixel from the render camera and size the text. They then pick a height from screen-height
 * rules, call CreateFrame to stretch and place the pieces for the chosen anchor, and position
 * title, text and buttons. OnSelect shows the panel and registers the frame with PopUpManager.
 * OnDismiss hides it, clears that registration and runs any stored ConfirmationAction.
 */
using UnityEngine;

public class PopUpFrame : MonoBehaviour
{
	public enum PopUpAnchor
	{
		CENTER,
		UPPER_CENTER
	}

	public EZGUIPanelManager PanelManager;

	/// <summary>
	/// Extra vertical offset added to the text position by CreatePopUpButtons; it is reset from its
	/// textOffset argument on every call.
	/// </summary>
	private float TEXT_OFFSET;

	public PopUpManager popUpManager;

	public EZGUIPanel PopUpPanel;

	public bool AutoScale;

	/// <summary>
	/// Prefix for the child names looked up in Awake, so one prefab can hold several layouts under
	/// differently prefixed children.
	/// </summary>
	public string Pivot = string.Empty;

	public bool forceButton = true;

	private SimpleSprite background;

	private EZGUIButton blackScreen;

	private EZGUIButton upperLeft;

	private EZGUIButton upperRight;

	private EZGUIButton bottomLeft;

	private EZGUIButton bottomRight;

	private SimpleSprite upper;

	private SimpleSprite bottom;

	private SimpleSprite left;

	private SimpleSprite right;

	private EZGUIButton closeBtn;

	private GameObject buttonsParent;

	private EZGUIButton[] buttons;

	private SpriteText popUpName;

	private SpriteText text;

	private SpriteText inputText;

	private Transform myTransform;

	private Transform card;

	private SimpleBox feedBox;

	private int charactersPerLine;

	private char[] textArray;

	private int lines;

	private float height;

	/// <summary>
	/// Kept in pixels between calls; each Create method multiplies it by localUnitsPerPixel while
	/// laying out and divides it back afterwards.
	/// </summary>
	private float SPACE = 40f;

	/// <summary>
	/// World-space length of one screen pixel at the frame's depth, recomputed at the start of each
	/// Create method.
	/// </summary>
	private float localUnitsPerPixel = 1f;

	/// <summary>
	/// Set only after a Create method finishes layout; OnSelect refuses to show the panel until it
	/// is true.
	/// </summary>
	public bool created;

	private Transform[] textTranforms;

	/// <summary>
	/// These edge sizes are static, so every PopUpFrame shares them: the first frame whose Awake
	/// finds a value still zero fills it, and later frames reuse that first frame's sprite sizes.
	/// </summary>
	public static Vector2 upperPixel = Vector2.zero;

	public static Vector2 upperDimensions = Vector2.zero;

	public static Vector2 bottomPixel = Vector2.zero;

	public static Vector2 bottomDimensions = Vector2.zero;

	private static Vector2 leftPixel = Vector2.zero;

	public static Vector2 rightPixel = Vector2.zero;

	public static Vector2 rightDimensions = Vector2.zero;

	private float scaling;

	private Vector3 vectorScaling;

	private int ScreenWidth;

	private int ScreenHeight;

	public EZGUIButton bottomRightPos
	{
		get
		{
			return this.bottomRight;
		}
	}

	public GameObject[] notInPremium;

	public GameObject[] notInChina;

	public GameObject[] notInSamsung;

	public bool confirmed;

	/// <summary>
	/// Reads false when no black screen was found; setting it then does nothing.
	/// </summary>
	public bool useBlackScreen
	{
		get
		{
			return (this.blackScreen != null) ? this.blackScreen.gameObject.activeSelf : false;
		}
		set
		{
			if (this.blackScreen != null)
			{
				this.blackScreen.gameObject.SetActive(value);
			}
		}
	}

	private void Awake()
	{
        if (Constants.VERSION == Constants.VERSIONS.PREMIUM)
        {
            foreach (GameObject excludedItem in this.notInPremium)
            {
                DestroyImmediate(excludedItem);
            }
        }
        // SAFE and CHINESE_SAFE builds remove the same notInChina objects as CHINA builds.
        if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.CHINA)
        {
            foreach (GameObject excludedItem in this.notInChina)
            {
                DestroyImmediate(excludedItem);
            }
        }
        else if ((Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAFE) || (Constants.IAP_VERSION == Constants.IAP_VERSIONS.CHINESE_SAFE))
        {
            foreach (GameObject excludedItem in this.notInChina)
            {
                DestroyImmediate(excludedItem);
            }
        }
        this.ScreenWidth = Screen.width;
        this.ScreenHeight = Screen.height;
        this.myTransform = base.transform;
        // Buttons are optional: without a Buttons child, buttonsParent stays null and
        // CreatePopUpButtons returns before any layout.
        if (this.myTransform.Find(this.Pivot + "Buttons") != null)
        {
            this.buttonsParent = this.myTransform.Find(this.Pivot + "Buttons").gameObject;
            this.buttons = this.buttonsParent.GetComponentsInChildren<EZGUIButton>();
        }
        this.popUpName = this.myTransform.Find(this.Pivot + "Name").GetComponent<SpriteText>();
        this.text = this.myTransform.Find(this.Pivot + "Text").GetComponent<SpriteText>();
        // The feed box and its input text are only looked up when a feedbackInput field is
        // assigned; CreateFrame checks feedBox before using either.
        if (this.feedbackInput != null)
        {
            this.inputText = this.myTransform.Find(this.Pivot + "FeedBox/Input").GetComponent<SpriteText>();
        }
        if (this.feedbackInput != null)
        {
            this.feedBox = this.myTransform.Find("FeedBox").GetComponent<SimpleBox>();
        }
        if (this.myTransform.Find(this.Pivot + "SelectButton") != null)
        {
            this.closeBtn = this.myTransform.Find("SelectButton").GetComponent<EZGUIButton>();
            // When forced, the select button is rewired to dismiss this frame with a click sound,
            // whatever method the prefab assigned.
            if (this.forceButton)
            {
                this.closeBtn.scriptWithMethodToInvoke = base.gameObject.GetComponent<PopUpFrame>();
                this.closeBtn.methodToInvoke = "OnDismissClickSound";
            }
        }
        this.card = this.myTransform.Find(this.Pivot + "Card");
        this.background = this.card.Find("Background").GetComponent<SimpleSprite>();
        this.blackScreen = this.background.transform.Find("BlackScreen").GetComponent<EZGUIButton>();
        this.blackScreen.enabled = true;
        this.blackScreen.GetComponent<Renderer>().enabled = true;
        this.upperLeft = this.card.Find("UpperLeft").GetComponent<EZGUIButton>();
        this.upperRight = this.card.Find("UpperRight").GetComponent<EZGUIButton>();
        this.bottomLeft = this.card.Find("BottomLeft").GetComponent<EZGUIButton>();
        this.bottomRight = this.card.Find("BottomRight").GetComponent<EZGUIButton>();
        this.upper = this.card.Find("Upper").GetComponent<SimpleSprite>();
        // A zero vector marks the shared size as not yet captured, so only the first frame to wake
        // records it.
        if (upperPixel == Vector2.zero)
        {
            upperPixel = new Vector2(this.upper.pixelDimensions.x, this.upper.pixelDimensions.y);
            upperDimensions = new Vector2(this.upper.width, this.upper.height);
        }
        this.bottom = this.card.Find("Bottom").GetComponent<SimpleSprite>();
        if (bottomPixel == Vector2.zero)
        {
            bottomPixel = new Vector2(this.bottom.pixelDimensions.x, this.bottom.pixelDimensions.y);
            bottomDimensions = new Vector2(this.bottom.width, this.bottom.height);
        }
        this.left = this.card.Find("Left").GetComponent<SimpleSprite>();
        if (leftPixel == Vector2.zero)
        {
            leftPixel = new Vector2(this.left.pixelDimensions.x, this.left.pixelDimensions.y);
        }
        this.right = this.card.Find("Right").GetComponent<SimpleSprite>();
        if (rightPixel == Vector2.zero)
        {
            rightPixel = new Vector2(this.right.pixelDimensions.x, this.right.pixelDimensions.y);
            rightDimensions = new Vector2(this.right.width, this.right.height);
        }
        // Shrinks the whole frame on short screens in proportion to 640 pixels; for example, a
        // 480-pixel-high screen gives a scale of 0.75.
        if ((this.AutoScale && (this.ScreenHeight < 640)))
        {
            this.gameObject.transform.localScale = new Vector3(((float) this.ScreenHeight) / 640f, ((float) this.ScreenHeight) / 640f, 1f);
        }
        // The black screen is detached and reset to unit scale so its size is not affected by the
        // card's scale; SetBlackScreen reattaches it after sizing.
        this.blackScreen.transform.parent = null;
        this.blackScreen.transform.localScale = new Vector3(1f, 1f, 1f);
        this.blackScreen.pixelPerfect = true;
        this.blackScreen.SetSize(1f, 1f);
        this.popUpManager = this.PanelManager.GetComponent<PopUpManager>();
        // Sizing is delayed by 0.2 seconds to SetBlackScreen, which first needs the pixel-perfect
        // size set just above.
        base.Invoke("SetBlackScreen", 0.2f);
	}

	private void RemoveColliders()
	{
		if (!this.removedColliders && this.upperLeft.GetComponent<Collider>() != null)
		{
			this.upperLeft.GetComponent<Collider>().enabled = false;
			this.upperRight.GetComponent<Collider>().enabled = false;
			this.bottomLeft.GetComponent<Collider>().enabled = false;
			this.bottomRight.GetComponent<Collider>().enabled = false;
			this.removedColliders = true;
		}
	}

	/// <summary>
	/// Stretches the black screen to cover the whole screen by scaling its current size by screen
	/// pixels over texture pixels on each axis, then parents it back under the background.
	/// </summary>
	private void SetBlackScreen()
	{
		this.blackScreen.pixelPerfect = false;
		this.blackScreen.SetSize((float) this.ScreenWidth * this.blackScreen.width / (float) this.blackScreen.GetComponent<Renderer>().material.mainTexture.width, (float) this.ScreenHeight * this.blackScreen.height / (float) this.blackScreen.GetComponent<Renderer>().material.mainTexture.height);
		this.blackScreen.transform.parent = this.background.transform;
	}

	/// <summary>
	/// Builds a popup with a title, description and close button; width is in pixels, and anything
	/// under 600 is raised to 600.
	/// </summary>
	public void CreatePopUp(string title, string description, float width)
	{
		if (this.okText != null)
		{
			this.okText.Text = Strings.POPUP_OK;
		}
		if (this.cancelText != null)
		{
			this.cancelText.Text = Strings.POPUP_CANCEL;
		}
		if (this.freeText != null)
		{
			this.freeText.Text = Strings.POPUP_FREE_CRYSTAL;
		}
		if (this.buyText != null)
		{
			this.buyText.Text = Strings.POPUP_BUY;
		}
		if (width < 600f)
		{
			width = 600f;
		}
		// Projects screen points (0,1) and (0,0) onto the frame's depth from the camera; their
		// distance is the world size of one pixel. For example, at 0.01 units per pixel the
		// 40-pixel SPACE becomes 0.4.
		UnityEngine.Plane plane = new UnityEngine.Plane(this.background.renderCamera.transform.forward, this.background.renderCamera.transform.position);
		float distanceToPoint = plane.GetDistanceToPoint(base.transform.position);
		this.localUnitsPerPixel = UnityEngine.Vector3.Distance(this.background.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(0f, 1f, distanceToPoint)), this.background.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(0f, 0f, distanceToPoint)));
		this.SPACE *= this.localUnitsPerPixel;
		this.height = 0f;
		// Text wraps at the frame width converted to world units, minus one SPACE of margin.
		this.text.maxWidth = ((width * this.myTransform.localScale.x) * this.localUnitsPerPixel) - this.SPACE;
		this.popUpName.Text = title;
		this.text.Text = description;
		// Height in world units is title plus text height, six SPACE-scaled gaps, then the close
		// button plus one more SPACE.
		this.height = (this.popUpName.TextHeight + this.text.TextHeight) + ((this.localUnitsPerPixel * 6f) * this.SPACE);
		this.height += (this.closeBtn.height * this.localUnitsPerPixel) + this.SPACE;
		// With AutoScale, screens taller than 480 pixels multiply the height by 2.5 and those from
		// 321 to 480 by 1.35; 320 or less leaves it unchanged.
		if (this.AutoScale)
		{
			if (this.ScreenHeight > 480)
			{
				this.height *= 2.5f;
			}
			else if (this.ScreenHeight > 480)
			{
				this.height *= 2f;
			}
			else if (this.ScreenHeight > 320)
			{
				this.height *= 1.35f;
			}
		}
		// Applied on top of any AutoScale factor: screens above 1080 pixels (0x438) multiply by
		// 2.25 and those above 800 (0x320) by 1.6, so a 1200-pixel screen with AutoScale gets 2.5
		// × 2.25.
		if (this.ScreenHeight > 0x438)
		{
			this.height *= 2.25f;
			print(" --------======  xxga");
		}
		else if (this.ScreenHeight > 0x320)
		{
			this.height *= 1.6f;
		}
		this.CreateFrame(width, this.height);
		PopUpAnchor anchor = this.anchor;
		if (anchor != PopUpAnchor.CENTER)
		{
			if (anchor == PopUpAnchor.UPPER_CENTER)
			{
				this.popUpName.transform.localPosition = new Vector3(0f, this.upper.transform.localPosition.y - this.SPACE, -1f);
				this.closeBtn.transform.localPosition = new Vector3(0f, this.bottom.transform.localPosition.y + this.SPACE, 0f);
				this.text.transform.localPosition = new Vector3(0f, 0f, -2f);
			}
		}
		else
		{
			this.popUpName.transform.localPosition = new Vector3(0f, this.upper.transform.localPosition.y - this.SPACE, -1f);
			// The close button sits half its own height plus one SPACE above the bottom edge
			// placed by CreateFrame.
			this.closeBtn.transform.localPosition = new Vector3(0f, this.bottom.transform.localPosition.y + (((this.closeBtn.height * this.localUnitsPerPixel) / 2f) + this.SPACE), 0f);
			this.text.transform.localPosition = new Vector3(0f, (float) ((int) this.SPACE / 2), -2f);
		}
		// Restores SPACE to pixels so the next Create call starts from the same value.
		this.SPACE /= this.localUnitsPerPixel;
		this.created = true;
	}

	/// <summary>
	/// CreateFrame doubles the given height, sizes the background in pixels, and stretches each
	/// edge to the frame length at its cached thickness. It then switches to the background's world
	/// size to place the pieces: centred on the origin for CENTER, or hanging below the origin for
	/// UPPER_CENTER.
	/// </summary>
	public void CreateFrame(float frameWidth, float frameHeight)
	{
		// Corner colliders are disabled once; the removedColliders flag skips this on later
		// frames.
		this.RemoveColliders();
		frameHeight *= 2f;
		this.background.pixelPerfect = true;
		this.background.Setup(frameWidth, frameHeight, this.background.lowerLeftPixel, new Vector2(frameWidth, frameHeight));
		this.upper.Setup(1f, 1f, Vector2.zero, new Vector2(frameWidth, upperPixel.y));
		this.bottom.Setup(1f, 1f, Vector2.zero, new Vector2(frameWidth, bottomPixel.y));
		this.right.Setup(1f, 1f, Vector2.zero, new Vector2(rightPixel.x, frameHeight));
		this.left.Setup(1f, 1f, Vector2.zero, new Vector2(leftPixel.x, frameHeight));
		// From here both sizes are the background's world-space width and height, not the pixel
		// values passed in.
		frameWidth = this.background.width;
		frameHeight = this.background.height;
		if (this.feedBox != null)
		{
			// The feed box takes 84% (4.2/5) of the background's pixel width and 1/2.1 of its
			// height; the input text wraps at 90% of the box width, divided by the text's scale so
			// its own scaling is undone.
			this.feedBox.CreateFrame((this.background.pixelDimensions.x * 4.2f / 5f), (this.background.pixelDimensions.y / 2.1f), 0f);
			this.inputText.maxWdthInPixelsActivated = true;
			this.inputText.maxWdthInPixels = ((this.feedBox.pixelDimensions.x * 0.9f) / this.inputText.transform.localScale.x);
		}
		PopUpAnchor anchor = this.anchor;
		if (anchor != PopUpAnchor.CENTER)
		{
			if (anchor == PopUpAnchor.UPPER_CENTER)
			{
				// In UPPER_CENTER the top edge is at y = 0 and the bottom edge at -frameHeight, so
				// the card grows downward from its anchor.
				this.upperLeft.transform.localPosition = new Vector3(-frameWidth / 2f, 0f, 0f);
				this.upperRight.transform.localPosition = new Vector3(frameWidth / 2f, 0f, 0f);
				this.bottomLeft.transform.localPosition = new Vector3(-frameWidth / 2f, -frameHeight, 0f);
				this.bottomRight.transform.localPosition = new Vector3(frameWidth / 2f, -frameHeight, 0f);
				this.upper.transform.localPosition = new Vector3(0f, 0f, 0f);
				this.bottom.transform.localPosition = new Vector3(0f, -frameHeight, 0f);
				this.right.transform.localPosition = new Vector3(frameWidth / 2f, -frameHeight / 2f, 0f);
				this.left.transform.localPosition = new Vector3(-frameWidth / 2f, -frameHeight / 2f, 0f);
			}
		}
		else
		{
			this.upper.transform.localPosition = new Vector3(0f, frameHeight / 2f, 0f);
			this.bottom.transform.localPosition = new Vector3(0f, -frameHeight / 2f, 0f);
			this.right.transform.localPosition = new Vector3(frameWidth / 2f, 0f, 0f);
			this.left.transform.localPosition = new Vector3(-frameWidth / 2f, 0f, 0f);
			this.upperLeft.transform.localPosition = new Vector3(-frameWidth / 2f, frameHeight / 2f, 0f);
			this.upperRight.transform.localPosition = new Vector3(frameWidth / 2f, frameHeight / 2f, 0f);
			this.bottomLeft.transform.localPosition = new Vector3(-frameWidth / 2f, -frameHeight / 2f, 0f);
			this.bottomRight.transform.localPosition = new Vector3(frameWidth / 2f, -frameHeight / 2f, 0f);
		}
	}

	/// <summary>
	/// Stores the action for OnDismiss and flags it so it runs on the next dismissal.
	/// </summary>
	public void CreatePopUpButtons(string title, string description, float width, float textOffset, ConfirmationAction action)
	{
		this.withAction = true;
		this.confirmationAction = action;
		this.CreatePopUpButtons(title, description, width, textOffset, 0f);
	}

	/// <summary>
	/// Builds a popup with buttons, widening it to fit them, and lays the buttons out in a row.
	/// popHeight is added only to the frame size, not to the height used for positioning.
	/// </summary>
	public void CreatePopUpButtons(string title, string description, float width, float textOffset = 0f, float popHeight = 0f)
	{
		if (this.okText != null)
		{
			this.okText.Text = Strings.POPUP_OK;
		}
		if (this.cancelText != null)
		{
			this.cancelText.Text = Strings.POPUP_CANCEL;
		}
		if (this.freeText != null)
		{
			this.freeText.Text = Strings.POPUP_FREE_CRYSTAL;
		}
		if (this.buyText != null)
		{
			this.buyText.Text = Strings.POPUP_BUY;
		}
		this.TEXT_OFFSET = textOffset;
		UnityEngine.Plane plane = new UnityEngine.Plane(this.background.renderCamera.transform.forward, this.background.renderCamera.transform.position);
		float distanceToPoint = plane.GetDistanceToPoint(base.transform.position);
		this.localUnitsPerPixel = UnityEngine.Vector3.Distance(this.background.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(0f, 1f, distanceToPoint)), this.background.renderCamera.ScreenToWorldPoint(new UnityEngine.Vector3(0f, 0f, distanceToPoint)));
		// SPACE is converted to world units here and divided back on the method's last line.
		this.SPACE *= this.localUnitsPerPixel;
		if (this.buttonsParent == null)
		{
			return;
		}
		this.height = 0f;
		if (width < 600f)
		{
			width = 600f;
		}
		// The button row width is the sum of button widths, plus one SPACE per button when
		// AutoScale is on and the screen is taller than 800 pixels, times 4. For example, two
		// 100-wide buttons without AutoScale give 800, which replaces the 600 minimum.
		if (this.buttons.Length > 0)
		{
			this.tempWidth = 0f;
			for (int i = 0; i < this.buttons.Length; i++)
			{
				this.tempWidth += this.buttons[i].width + ((!this.AutoScale || (this.ScreenHeight <= 800)) ? 0f : this.SPACE);
			}
			this.tempWidth *= 4f;
			if (this.AutoScale)
			{
				if (this.ScreenHeight < 320)
				{
					this.tempWidth /= 2f;
				}
				else if (this.ScreenHeight < 480)
				{
					this.tempWidth /= 1.5f;
				}
				else if (this.ScreenHeight > 800)
				{
					this.tempWidth *= 1.5f;
				}
			}
			// The button-based width only ever enlarges the frame, never shrinks it.
			if (this.tempWidth > width)
			{
				width = this.tempWidth;
			}
		}
		// The title is cleared, so this layout shows only the description.
		this.popUpName.Text = string.Empty;
		this.text.maxWidth = ((width * this.myTransform.localScale.x) * this.localUnitsPerPixel) - this.SPACE;
		this.text.Text = description;
		// Without AutoScale the height stays 0 here and starts from the button term below.
		if (this.AutoScale)
		{
			if (this.ScreenHeight < 480)
			{
				this.height = (this.text.BaseHeight * this.localUnitsPerPixel) + (2f * this.SPACE);
			}
			else if (this.ScreenHeight < 800)
			{
				this.height = (this.text.BaseHeight * this.localUnitsPerPixel) + (3f * this.SPACE);
			}
			else
			{
				this.height = (this.text.BaseHeight * this.localUnitsPerPixel) + (4f * this.SPACE);
			}
		}
		if (this.buttons.Length > 0)
		{
			if (this.AutoScale && (this.ScreenHeight < 320))
			{
				this.height += (this.buttons[0].height * this.localUnitsPerPixel) + this.SPACE;
			}
			else if (this.ScreenHeight < 480)
			{
				// This middle case is not gated by AutoScale, so any screen under 480 pixels adds
				// four SPACE gaps below the buttons, and taller ones add six.
				this.height += (this.buttons[0].height * this.localUnitsPerPixel) + (4f * this.SPACE);
			}
			else
			{
				this.height += (this.buttons[0].height * this.localUnitsPerPixel) + (6f * this.SPACE);
			}
		}
		// Extra bottom padding under AutoScale grows with screen height, from half a SPACE below
		// 320 pixels to ten SPACE at 1080 and above.
		if (this.AutoScale)
		{
			if (this.ScreenHeight < 320)
			{
				this.height += this.SPACE / 2f;
			}
			else if (this.ScreenHeight < 600)
			{
				this.height += this.SPACE * 1.4f;
			}
			else if (this.ScreenHeight < 800)
			{
				this.height += this.SPACE * 3f;
			}
			else if (this.ScreenHeight < 1080)
			{
				this.height += this.SPACE * 7.5f;
			}
			else
			{
				this.height += this.SPACE * 10f;
			}
		}
		this.CreateFrame(width, popHeight + this.height);
		PopUpAnchor anchor = this.anchor;
		if (anchor != PopUpAnchor.CENTER)
		{
			if (anchor == PopUpAnchor.UPPER_CENTER)
			{
				// The background is anchored at its upper centre so that it grows downward, like
				// the edges placed by CreateFrame.
				this.background.SetAnchor(SpriteRoot.ANCHOR_METHOD.UPPER_CENTER);
				if (this.AutoScale && (this.ScreenHeight > 320))
				{
					if (this.buttons.Length == 1)
					{
						this.buttons[0].transform.localPosition = new Vector3(0f, -this.height + (this.SPACE / 2f), 0f);
					}
					else if (this.buttons.Length > 1)
					{
						for (int k = 0; k < this.buttons.Length; k++)
						{
							// x = 2k × (width + SPACE/2) / 2 places the buttons left to right from
							// 0. For example, with width 100 and SPACE/2 of 10, three buttons land
							// at 0, 110 and 220.
							this.buttons[k].transform.localPosition = new Vector3((k + k) * ((this.buttons[k].width + (this.SPACE / 2f)) / 2f), -this.height + (this.SPACE / 2f), 0f);
						}
						// Shifting the parent left by half the last button's x centres the row:
						// the 0, 110, 220 example becomes -110, 0, 110. The z of 4.5 is set on the
						// parent as well.
						this.buttonsParent.transform.localPosition = new Vector3(-this.buttons[this.buttons.Length - 1].transform.localPosition.x / 2f, 0f, 4.5f);
					}
					if (this.buttons.Length > 0)
					{
						this.text.transform.localPosition = new Vector3(0f, (-this.height / 2f) + (this.SPACE / 2f) + this.TEXT_OFFSET, 0f);
					}
					else
					{
						this.text.transform.localPosition = new Vector3(0f, ((-this.height / 4f) - ((!this.AutoScale || (this.ScreenHeight <= 800)) ? (this.SPACE / 4f) : 0f)) + this.TEXT_OFFSET, 0f);
					}
				}
				else
				{
					if (this.buttons.Length == 1)
					{
						// The offset of twice the height matches the doubling inside CreateFrame.
						this.buttons[0].transform.localPosition = new Vector3(0f, ((-this.height * 2f) + this.SPACE), 0f);
					}
					else if (this.buttons.Length > 1)
					{
						for (int l = 0; l < this.buttons.Length; l++)
						{
							this.buttons[l].transform.localPosition = new Vector3((l + l) * ((this.buttons[l].width + (this.SPACE / 2f)) / 2f), (-(this.height * 2f) + this.SPACE), 0f);
						}
						this.buttonsParent.transform.localPosition = new Vector3(-this.buttons[this.buttons.Length - 1].transform.localPosition.x / 2f, 0f, 4.5f);
					}
					if (this.buttons.Length > 0)
					{
						this.text.transform.localPosition = new Vector3(0f, ((-this.height + (this.height / 3f)) + this.TEXT_OFFSET), 0f);
					}
					else
					{
						this.text.transform.localPosition = new Vector3(0f, ((-this.height / 2f) - (this.SPACE / 4f)) + this.TEXT_OFFSET, 0f);
					}
				}
			}
		}
		else
		{
			// For CENTER, both branches place the button row one button height plus one SPACE
			// above the bottom edge; only the text position differs.
			if (this.AutoScale && (this.ScreenHeight > 320))
			{
				if (this.buttons.Length == 1)
				{
					this.buttons[0].transform.localPosition = new Vector3(0f, (this.bottom.transform.localPosition.y + (this.buttons[0].height * this.localUnitsPerPixel)) + this.SPACE, 0f);
				}
				else if (this.buttons.Length > 1)
				{
					for (int j = 0; j < this.buttons.Length; j++)
					{
						this.buttons[j].transform.localPosition = new Vector3((j + j) * ((this.buttons[j].width + (this.SPACE / 2f)) / 2f), (this.bottom.transform.localPosition.y + (this.buttons[0].height * this.localUnitsPerPixel)) + this.SPACE, 0f);
					}
					this.buttonsParent.transform.localPosition = new Vector3(-this.buttons[this.buttons.Length - 1].transform.localPosition.x / 2f, 0f, 4.5f);
				}
				if (this.buttons.Length > 0)
				{
					this.text.transform.localPosition = new Vector3(0f, (this.SPACE / 2f) + this.TEXT_OFFSET, 0f);
				}
			}
			else
			{
				if (this.buttons.Length == 1)
				{
					this.buttons[0].transform.localPosition = new Vector3(0f, (this.bottom.transform.localPosition.y + (this.buttons[0].height * this.localUnitsPerPixel)) + this.SPACE, 0f);
				}
				else if (this.buttons.Length > 1)
				{
					for (int i = 0; i < this.buttons.Length; i++)
					{
						this.buttons[i].transform.localPosition = new Vector3((i + i) * ((this.buttons[i].width + (this.SPACE / 2f)) / 2f), (this.bottom.transform.localPosition.y + (this.buttons[0].height * this.localUnitsPerPixel)) + this.SPACE, 0f);
					}
					this.buttonsParent.transform.localPosition = new Vector3(-this.buttons[this.buttons.Length - 1].transform.localPosition.x / 2f, 0f, 4.5f);
				}
				if (this.buttons.Length > 0)
				{
					// The text sits at a third of the height, plus TEXT_OFFSET.
					this.text.transform.localPosition = new Vector3(0f, (height / 3f) + this.TEXT_OFFSET, 0f);
				}
			}
		}
		if (this.feedBox != null)
		{
			// With a feed box, the text is moved in world space to 1.5 text lines below the upper
			// edge, overriding the placement above.
			this.text.transform.position = this.upper.transform.position + Vector3.down * this.text.BaseHeight * 1.5f;
		}
		this.created = true;
		this.SPACE /= this.localUnitsPerPixel;
	}

	public void OnSelectSoundClick()
	{
		this.popUpManager.PlayClickSound();
        this.OnSelect();
	}

	/// <summary>
	/// Does nothing until a Create method has set created. Otherwise it brings the panel in and
	/// makes this frame the manager's current one.
	/// </summary>
	public void OnSelect()
	{
		if (this.created)
		{
			this.PanelManager.BringIn(this.PopUpPanel);
			this.popUpManager.onScreen = true;
			this.popUpManager.curFrame = this;
		}
	}

	public void OnDismissBackSound()
	{
		this.popUpManager.PlayBackSound();
        this.OnDismiss();
	}

	public void OnDismissClickSound()
	{
		this.popUpManager.PlayClickSound();
        this.OnDismiss();
	}

	/// <summary>
	/// Hides both the panel manager's current panel and this popup's panel before running the
	/// stored action, then clears the manager's on-screen state.
	/// </summary>
	public void OnDismiss()
	{
		this.PanelManager.Dismiss();
		this.PopUpPanel.Dismiss();
		if (this.withAction)
		{
			if (this.confirmationAction != null)
			{
				// A delegate takes priority over SendMessage. Without parameters the message is
				// sent with no argument.
				if (this.confirmationAction.action != null)
				{
					this.confirmationAction.action();
				}
				else if (this.confirmationAction.parameters == null)
				{
					this.confirmationAction.gameObject.SendMessage(this.confirmationAction.method);
				}
				else
				{
					this.confirmationAction.gameObject.SendMessage(this.confirmationAction.method, this.confirmationAction.parameters);
				}
			}
			// Clearing the flag makes the stored action run only on the first dismissal after it
			// was set.
			this.withAction = false;
		}
		this.popUpManager.onScreen = false;
		this.popUpManager.curFrame = null;
	}

	/// <summary>
	/// Dismisses first, then opens the store through the options screen if present, else asks the
	/// in-game store manager; if neither object exists, only the dismissal happens.
	/// </summary>
	public void GoToStore()
	{
		this.popUpManager.PlayClickSound();
		this.OnDismiss();
		if (GameObject.Find("OptionsAnchor") != null)
		{
			GameObject.Find("OptionsAnchor").GetComponent<Options>().ShowStore();
		}
		else if (GameObject.Find("InGameStoreManager") != null)
		{
			GameObject.Find("InGameStoreManager").GetComponent<InGameStoreManager>().AskConfirmation();
		}
	}

	/// <summary>
	/// Replaces this popup with a confirmation that, when confirmed, sends VungleVideo to this
	/// frame's GameObject.
	/// </summary>
	public void PlayVideo()
	{
		this.popUpManager.PlayClickSound();
		this.OnDismiss();
		PopUpManager.instance.SendMessage("ShowConfirmation", new ConfirmationAction(base.gameObject, "VungleVideo", " ", Strings.ADCOLONY_CONFIRMATION));
	}

	/// <summary>
	/// Dismisses first, which may also run this frame's own stored action, then runs the manager's
	/// confirmation action.
	/// </summary>
	public void Confirm()
	{
		this.popUpManager.PlayClickSound();
		this.confirmed = true;
		this.OnDismiss();
		// Unlike OnDismiss, the SendMessage route is tried before the delegate, so a
		// ConfirmationAction with both set runs only its message here.
		if (this.popUpManager.confirmationAction.gameObject != null)
		{
			if (this.popUpManager.confirmationAction.parameters == null)
			{
				this.popUpManager.confirmationAction.gameObject.SendMessage(this.popUpManager.confirmationAction.method);
			}
			else
			{
				this.popUpManager.confirmationAction.gameObject.SendMessage(this.popUpManager.confirmationAction.method, this.popUpManager.confirmationAction.parameters);
			}
		}
		else if (this.popUpManager.confirmationAction.action != null)
		{
			this.popUpManager.confirmationAction.action();
		}
	}

	/// <summary>
	/// Selects between the two layouts in CreateFrame and the Create methods; any other value
	/// leaves pieces where they are.
	/// </summary>
	public PopUpAnchor anchor;

	public float Ipad2XOffset;

	public float Ipad2YOffset;

	public SpriteText okText;

	public SpriteText cancelText;

	public SpriteText freeText;

	public SpriteText buyText;

	/// <summary>
	/// Only checked for null in Awake, to decide whether the feed box and its input text exist.
	/// </summary>
	public UITextField feedbackInput;

	private bool removedColliders;

	public float tempWidth;

	public void MovePopUp(Vector3 newPosition)
	{
	}

	private bool withAction;

	private ConfirmationAction confirmationAction;
}
