/// <summary>
/// Fills one store card from a Skill and links the two. SetItem loads the card picture from a
/// SetUpMatch material, restores the owned count from the profile, and shows either a level
/// (passive items) or a count (active items). It then picks a gold or crystal price from the build
/// version and the current level, and adds owned items to SetUpMatch's lists. Awake must run before
/// SetItem because it caches SetUpMatch. SetItem stores the Skill here and sets the Skill's
/// itemCard to this card, so GetAttributes and UpdateQuantity work only after SetItem has run.
/// </summary>
public class ItemTemplate : UnityEngine.MonoBehaviour
{
    public SpriteText itemName;
    public SpriteText itemDescription;
    public SpriteText quantity;
    public SpriteText price;
    public SimpleSprite image;
    public UnityEngine.Transform crystalIcon;
    public UnityEngine.Transform goldIcon;
    public UnityEngine.Transform featuredItem;
    public GUIButtonState buttonState;
    /// <summary>
    /// The Skill last passed to SetItem. It is null until SetItem runs.
    /// </summary>
    Skill _attributes;
    SetUpMatch _setupMatch;
    public SpriteText featuredText;
    public UnityEngine.Transform quantityBackground;
    public UnityEngine.Transform levelBackground;
    public SpriteText levelText;

    //Getter
    public Skill GetAttributes()
    {
        return _attributes;
    }

    void Awake()
    {
        // Finds the manager by object name once. SetItem later reads its itemCardMaterials,
        // alreadyBought and allItems, so an object named "SetUpMatchManager" with a SetUpMatch
        // must exist when this card wakes.
        _setupMatch = UnityEngine.GameObject.Find("SetUpMatchManager").GetComponent<SetUpMatch>();
    }

    // To configure the item in the store
    public void SetItem(Skill attributes, bool isFeatured)
    {
        // Configure item
        if (isFeatured == false)
        {
            // Hide the 'featured' banner
            featuredItem.localPosition = new UnityEngine.Vector3(featuredItem.localPosition.x,
                                            featuredItem.localPosition.y,
                                            -2000f);
        }
        else
            featuredText.Text = Strings.MENU_FEATURED;

        // Image setup
        image.SetMaterial(_setupMatch.itemCardMaterials[attributes.itemCardMaterial]);
        // itemCardImage gives the size and lower-left pixel of the item's picture inside the
        // chosen material, so the sprite shows only that region.
        image.SetPixelDimensions(new UnityEngine.Vector2(attributes.itemCardImage.width, attributes.itemCardImage.height));
        image.SetLowerLeftPixel(new UnityEngine.Vector2(attributes.itemCardImage.x, attributes.itemCardImage.y));

        // Text setup
        itemName.Text = Strings.ITEM_DESCRIPTION[(int)attributes.ItemAutoID].ItemName;
        // Description wrap width is 75 by default and narrows to 65 on screens taller than 700
        // pixels.
        itemDescription.maxWidth = 75;
        if (UnityEngine.Screen.height > 700)
            itemDescription.maxWidth = 65.0f;

        // The saved count replaces whatever the Skill held. For passive items this count is the
        // level.
        attributes.itemQuantity = Profile.instance.RestoreInt(SaveKey.ITEM_QUANTITY_PREFIX + attributes.sName);

        if (attributes.isPassive == true)
        {
            // Clamps a saved level above the maximum and writes the clamped value back. For
            // example, saved 7 with max 5 becomes 5 in both the Skill and the profile.
            if (attributes.itemQuantity > attributes.itemMaxLevel)
            {
                attributes.itemQuantity = attributes.itemMaxLevel;
                Profile.instance.Save(SaveKey.ITEM_QUANTITY_PREFIX + attributes.sName, attributes.itemQuantity);
            }

            // Turns the one-based level into a zero-based index. Level 3 gives index 2. An unowned
            // passive (0) gives -1, which is raised to 0, so level one's description and price are
            // used.
            attributes.indexLevel = attributes.itemQuantity - 1;

            if (attributes.indexLevel < 0)
                attributes.indexLevel = 0;

            // Disable quantity background for passive
            quantityBackground.localPosition = new UnityEngine.Vector3(quantityBackground.localPosition.x,
                                                                        quantityBackground.localPosition.y,
                                                                        -2000f);

            levelText.Text = Strings.MENU_LEVEL + attributes.itemQuantity.ToString()
                                                + " / " + attributes.itemMaxLevel;

            // Passive descriptions are per level and are picked by the same index that picks the
            // price below.
            itemDescription.Text = Strings.ITEM_DESCRIPTION[(int)attributes.ItemAutoID].ItemDescription[attributes.indexLevel];
        }
        else
        {
            // Active items are always described and priced at index 0, whatever their count.
            attributes.indexLevel = 0;

            // Disable level background for actives
            levelBackground.localPosition = new UnityEngine.Vector3(levelBackground.localPosition.x,
                                                                        levelBackground.localPosition.y,
                                                                        -2000f);

            quantity.Text = attributes.itemQuantity.ToString();
            itemDescription.Text = Strings.ITEM_DESCRIPTION[(int)attributes.ItemAutoID].ItemDescription[0];
        }

        // Check if player has any item of that type
        if (attributes.itemQuantity > 0)
        {
            // Needed to not show as buyable already bought items in the store and inventory
            _setupMatch.alreadyBought[attributes.sName] = attributes.itemQuantity;
        }

        // Every card is reset to Buyable here. buttonState.Start at the end applies the state
        // after isGold is settled.
        buttonState.state = GUIButtonState.State.Buyable;

        // Gold depends on the build. BRANDED and ANDROID read itemGold, WEBGL reads
        // itemPremiumGold, and any other version leaves gold at 0.
        int gold = 0;
        int crystal = 0;

        // Validate VERSION
        switch (Constants.VERSION)
        {
            case Constants.VERSIONS.BRANDED:
            case Constants.VERSIONS.ANDROID:
                gold = attributes.itemGold[attributes.indexLevel];
                break;
            case Constants.VERSIONS.WEBGL:
                gold = attributes.itemPremiumGold[attributes.indexLevel];
                break;
        }
        // The crystal price is always read but shown only when gold is not above zero. For
        // example, gold 0 and crystal 15 shows 15 with the crystal icon.
        crystal = attributes.itemCrystal[attributes.indexLevel];

        // Check if this item can be bought with gold or crystals
        if (gold > 0)
        {
            // Configure item for gold purchases
            buttonState.isGold = true;

            // Set gold icon to be in front of the everything
            goldIcon.localPosition = new UnityEngine.Vector3(goldIcon.localPosition.x,
                                                                goldIcon.localPosition.y,
                                                                -4.0f);

            // Hide crystal icon behind everything
            crystalIcon.localPosition = new UnityEngine.Vector3(crystalIcon.localPosition.x,
                                                                    crystalIcon.localPosition.y,
                                                                    -2000.0f);
            price.Text = gold.ToString();
        }
        else
        {
            // Configure item for crystal prices
            buttonState.isGold = false;

            // Hide gold icon behind everything
            goldIcon.localPosition = new UnityEngine.Vector3(goldIcon.localPosition.x,
                                                            goldIcon.localPosition.y,
                                                            -2000.0f);

            // Set crystal icon to be in front of everything
            crystalIcon.transform.localPosition = new UnityEngine.Vector3(crystalIcon.localPosition.x,
                                                                            crystalIcon.localPosition.y,
                                                                            -4.0f);
            price.Text = crystal.ToString();
        }

        // Put item on inventory list
        if (attributes.itemQuantity > 0)
            _setupMatch.allItems.Add(attributes);

        // Attach the button to the attributes class
        attributes.itemCard = this;
        // Kept so UpdateQuantity and GetAttributes can reach the Skill later.
        _attributes = attributes;

        buttonState.Start();
    }

    // Update item quantity on StoreManager pop up
    public void UpdateQuantity()
    {
        // Redraws from the Skill's itemQuantity without reading the profile, so the caller must
        // have updated that field first. Passive items show "level x / max"; active items show the
        // bare count.
        if (_attributes.isPassive)
            levelText.Text = Strings.MENU_LEVEL + _attributes.itemQuantity.ToString()
                                        + " / " + _attributes.itemMaxLevel;
        else
            quantity.Text = _attributes.itemQuantity.ToString();
    }
}
