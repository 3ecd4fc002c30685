/*
 * Drives one stage card in the map selection menu. SetMap fills the card's texts, picture, lock
 * state and badges from a MapsAttributesController and the saved profile, and links card and
 * attributes to each other. While the card is enabled it listens to Constants.onUnlock, and
 * OnUnlock turns a Buyable select button into Locked or Unlock using the lock state SetMap
 * computed.
 */
using UnityEngine;

public class MapSelectionTemplate : MonoBehaviour 
{
    private SetUpMatch setupMatchGO;
    public SpriteText mapName;
    public SpriteText objective1;
    public SimpleSprite image;
    public SpriteText subMissions;
    public EZGUIProgressBar badge0;
    public EZGUIProgressBar badge1;
    public EZGUIProgressBar badge2;
    public EZGUIProgressBar objectiveTick1;
    public EZGUIProgressBar objectiveTick2;
    public GUIButtonState selectButton;
    public EZGUIButton secondaryObjectives;
    public Texture2D sourceImage;
    public Texture2D timeAttackImage;
    public Texture2D survivalImage;
    public Transform locked;
    public bool isLocked;
    public bool fullVersionButton;

    /// <summary>
    /// Set at the end of SetMap and null until then.
    /// </summary>
    private MapsAttributesController attributes;

	public MapsAttributesController GetAttributes()
	{
		return attributes;
	}

    /// <summary>
    /// Subscribing here and removing the handler in OnDisable keeps disabled cards from reacting to
    /// unlocks and avoids duplicate handlers when a card is re-enabled.
    /// </summary>
    void OnEnable()
    {
        Constants.onUnlock += OnUnlock;
    }

    void OnDisable()
    {
        Constants.onUnlock -= OnUnlock;
    }

    void OnUnlock()
    {
        // Only a Buyable button changes state; buttons in other states keep theirs, though every
        // call clears fullVersionButton and refreshes the button.
        if(selectButton.state == GUIButtonState.State.Buyable)
            selectButton.state = isLocked ? GUIButtonState.State.Locked : GUIButtonState.State.Unlock;
        fullVersionButton = false;
        selectButton.UpdateButton();
    }

    public void  SetMap(MapsAttributesController attributes)
    {
        // Looks the manager up by object name on every call; a scene without SetUpMatchManager
        // makes this throw.
        setupMatchGO = GameObject.Find ("SetUpMatchManager").GetComponent< SetUpMatch >();
        secondaryObjectives.SetSize(image.width, image.height / 2.0f);
        // The secondary objectives button is sized to the picture's width and half its height, but
        // its renderer is turned off so it is not drawn.
        secondaryObjectives.GetComponent<Renderer>().enabled = false;
        switch (attributes.primaryObjective)
        {
            case MapInfoLoader.PrimaryObjective.TUTORIAL:
                image.GetComponent<Renderer>().material.SetTexture("_MainTex", sourceImage);
                break;
            case MapInfoLoader.PrimaryObjective.SOURCE:
            case MapInfoLoader.PrimaryObjective.TIMEDSOURCE:
                image.GetComponent<Renderer>().material.SetTexture("_MainTex", sourceImage);
                break;
            case MapInfoLoader.PrimaryObjective.TIME_ATTACK:
                image.GetComponent<Renderer>().material.SetTexture("_MainTex", timeAttackImage);
                break;
            case MapInfoLoader.PrimaryObjective.SURVIVAL:
                image.GetComponent<Renderer>().material.SetTexture("_MainTex", survivalImage);
                break;
        }


        mapName.Text = attributes.stageName;
        subMissions.Text = Strings.MENU_SUBMISSIONS;
        objective1.maxWidth = 75;
        // Screens taller than 700 pixels use a narrower wrap width, 65 instead of 75.
        if (Screen.height > 700)
        {
            objective1.maxWidth = 65;
        }
        objective1.Text = "      " + attributes.objective1 + "\n      " + attributes.objective2;

        // Cards with an id past the free-level count need the full version unless the game is
        // already unlocked.
        fullVersionButton = attributes.id > Constants.USE_FREE_LEVELS && !Constants.UNLOCKED;

        // A stage with id above 1 is locked while the previous stage's saved main objective is 0.
        // When it is 1, the card is unlocked and writes its listIndex to the manager, so across
        // several cards the last such call sets mapListIndex. Any other stored value leaves
        // isLocked as it was.
        if(attributes.id > 1)
        {
            isLocked = Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + (attributes.id - 1) + SaveKey.MAP_MAIN_OBJECTIVE) == 0 ? true : false;
            if(Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + (attributes.id - 1) + SaveKey.MAP_MAIN_OBJECTIVE) == 1)
            {
                isLocked = false;
                setupMatchGO.mapListIndex = attributes.listIndex;
            }
        }
        else
        {
            setupMatchGO.mapListIndex = 0.0f;
        }

        // A stage whose own main objective is already cleared is never shown locked.
        if(Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + attributes.id + SaveKey.MAP_MAIN_OBJECTIVE) == 1)
            isLocked = false;

        if(!isLocked)
        {
            badge0.Value = Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + attributes.id + SaveKey.MAP_MAIN_OBJECTIVE);
            badge1.Value = Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + attributes.id + SaveKey.MAP_SECONDARY_OBJECTIVE_ONE);
            badge2.Value = Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + attributes.id + SaveKey.MAP_SECONDARY_OBJECTIVE_TWO);
            // Only unlocked cards refresh their badges and push the lock overlay's local z to
            // -3000.
            locked.localPosition = new Vector3(locked.localPosition.x, locked.localPosition.y, -3000.0f);
        }

        attributes.isLocked = isLocked;

        // The ticks copy the badge values even on a locked card, where this call did not refresh
        // the badges.
        objectiveTick1.Value = badge1.Value;
        objectiveTick2.Value = badge2.Value;


        attributes.card = this;
        this.attributes = attributes;
    }

}
