/// <summary>
/// Drives one slot of the in-match item store. SetTemplate binds a Skill from a prefab, restores
/// its saved count and picks the currency, price and visible badge (level or quantity). BuyProduct
/// charges the profile and then upgrades, adds or swaps the item in ItemManager's loadout of up to
/// three. It then asks InGameStoreManager to refresh and reprices passive items through
/// UpdatePassivePrice. UpdateButton re-reads the saved count for display only. Every method relies
/// on _itemScript, so SetTemplate must be called first.
/// </summary>
public class ItemTemplateInGame : UnityEngine.MonoBehaviour
{
    public SpriteText stName;
    public SpriteText price;
    public SpriteText itemQuantity;
    public SpriteText levelText;
    public SimpleSprite icon;
    public SpriteText moreInfo;
    public EZGUIButton crystalIcon;
    public EZGUIButton goldIcon;
    public string sName;
    /// <summary>
    /// Amount BuyProduct passes to ChargeCurrency. It is set by SetTemplate and recomputed by
    /// UpdatePassivePrice.
    /// </summary>
    public int iPrice;
    /// <summary>
    /// Currency passed to ChargeCurrency. It also chooses which "not enough" popup appears when the
    /// charge fails.
    /// </summary>
    public bool isGold;
    public InGameItemStoreButton button;
    /// <summary>
    /// The GameObject given to SetTemplate. Its Skill is the template that BuyProduct clones into
    /// the loadout.
    /// </summary>
    UnityEngine.GameObject _instantiatedItem;
    Skill _itemScript;
    public UnityEngine.Transform quantityBackground;
    public UnityEngine.Transform levelBackground;

    /// <summary>
    /// Saved count under the ITEMV2 key, as last read by SetTemplate or UpdateButton.
    /// </summary>
    int _quantity;

    public void SetTemplate(UnityEngine.GameObject item)
    {
        // Map item
        _instantiatedItem = item;
        _itemScript = _instantiatedItem.GetComponent<Skill>();
        sName = _itemScript.sName;

        // Set item texts and picture
        stName.Text = Strings.ITEM_DESCRIPTIONV2.ContainsKey(_itemScript.ItemAutoID) ? 
            Strings.ITEM_DESCRIPTIONV2[_itemScript.ItemAutoID].ItemName 
            : string.Empty;
        icon.SetPixelDimensions(new UnityEngine.Vector2(_itemScript.picture.width, _itemScript.picture.height));
        // Shows only the item's region of the icon material: size from picture, lower-left corner
        // from ezPictureVector.
        icon.SetLowerLeftPixel(_itemScript.ezPictureVector);

        if (moreInfo != null)
        {
            moreInfo.Text = Strings.MENU_MORE_INFO;
        }

        //Update item attributes for indexLevel
        _instantiatedItem.SendMessage("StartMe", UnityEngine.SendMessageOptions.DontRequireReceiver);

        // Reads the Skill again after StartMe, before its quantity is overwritten below.
        _itemScript = _instantiatedItem.GetComponent<Skill>();

        // Update item quantity of that type
        _quantity = Profile.instance.RestoreInt(SaveKey.ITEMV2_QUANTITY_PREFIX + sName);

        // After this, _quantity and _itemScript.itemQuantity hold the same value, so the checks
        // below may use either.
        _itemScript.itemQuantity = _quantity;

        itemQuantity.Text = _quantity.ToString();
        // Both badges get the same number. The branches below decide which badge stays visible.
        levelText.Text = Strings.HUD_LV + _quantity.ToString();

        // Determines cost in gold or crsytals
        if (Constants.VERSION == Constants.VERSIONS.WEBGL)
            isGold = true;
        else if (_itemScript.isPassive == false)
        {
            // Active items use gold when the level-0 gold price is positive. WebGL builds always
            // use gold.
            if (_itemScript.itemGold[0] > 0)
                isGold = true;
            else
                isGold = false;
        }
        else
        {
            // Passive items look at the price of the next level, indexed by the current count. For
            // example, count 2 of max 5 reads itemGold[2]. At max level isGold is left unchanged
            // here.
            if (_itemScript.itemQuantity < _itemScript.itemMaxLevel)
            {
                if (_itemScript.itemGold[_itemScript.itemQuantity] > 0)
                    isGold = true;
                else
                    isGold = false;
            }
        }

        // Put currency icons in their place
        if (isGold)
        {
            // Gold Item

            // Desactivate Crystal Icon
            crystalIcon.transform.localPosition = new UnityEngine.Vector3(crystalIcon.transform.localPosition.x,
                                                                crystalIcon.transform.localPosition.y,
                                                                -2000f);

            // Active gold items show the quantity badge at z 0.25 and hide the level badge.
            if (_itemScript.isPassive == false)
            {
                // Desactivate Level Background
                levelBackground.localPosition = new UnityEngine.Vector3(levelBackground.localPosition.x,
                                                                    levelBackground.localPosition.y,
                                                                    -2000f);

                // Active Quantity Background
                quantityBackground.localPosition = new UnityEngine.Vector3(quantityBackground.localPosition.x,
                                                                    quantityBackground.localPosition.y,
                                                                    0.25f);

                // Non-WebGL builds charge itemGold[0] and WebGL builds charge itemPremiumGold[0],
                // so a WebGL active item is priced in premium gold even when its itemGold entry is
                // zero.
                if(Constants.VERSION != Constants.VERSIONS.WEBGL)
                    iPrice = _itemScript.itemGold[0];
                else
                    iPrice = _itemScript.itemPremiumGold[0];
            }
            else
            {
                levelBackground.localPosition = new UnityEngine.Vector3(levelBackground.localPosition.x,
                                                                levelBackground.localPosition.y,
                                                                0.25f);

                quantityBackground.localPosition = new UnityEngine.Vector3(quantityBackground.localPosition.x,
                                                                    quantityBackground.localPosition.y,
                                                                    -2000f);

                // Below max, the price is the next level's. At max, the last entry is used, though
                // that price text is cleared further down. For example, max 3 with count 3 reads
                // itemGold[2].
                if (_quantity < _itemScript.itemMaxLevel)
                {
                    iPrice = _itemScript.itemGold[_quantity];
                }
                else
                {
                    iPrice = _itemScript.itemGold[_itemScript.itemMaxLevel - 1];
                }
            }
        }
        else
        {
            // Crystal Item

            // Desactivate Gold Icon
            goldIcon.transform.localPosition = new UnityEngine.Vector3(goldIcon.transform.localPosition.x,
                                                            goldIcon.transform.localPosition.y,
                                                            -2000f);

            // Crystal items use z -1 for the visible badge, where gold items use 0.25.
            if (_itemScript.isPassive == false)
            {
                levelBackground.localPosition = new UnityEngine.Vector3(levelBackground.localPosition.x,
                                                                levelBackground.localPosition.y,
                                                                -2000f);

                quantityBackground.localPosition = new UnityEngine.Vector3(quantityBackground.localPosition.x,
                                                                    quantityBackground.localPosition.y,
                                                                    -1f);

                iPrice = _itemScript.itemCrystal[0];
            }
            else
            {
                levelBackground.localPosition = new UnityEngine.Vector3(levelBackground.localPosition.x,
                                                                levelBackground.localPosition.y,
                                                                -1f);

                quantityBackground.localPosition = new UnityEngine.Vector3(quantityBackground.localPosition.x,
                                                                    quantityBackground.localPosition.y,
                                                                    -2000f);

                // The same next-level rule as the gold branch, applied to crystal prices.
                if (_itemScript.itemQuantity < _itemScript.itemMaxLevel)
                {
                    iPrice = _itemScript.itemCrystal[_quantity];
                }
                else
                {
                    iPrice = _itemScript.itemCrystal[_itemScript.itemMaxLevel - 1];
                }
            }
        }

        // Disable crystal and gold icons and remove price text when this a item already full inside the inventory
        if ((_itemScript.isPassive == true) && (_itemScript.itemQuantity >= _itemScript.itemMaxLevel))
        {
            // Desactivate Crystal Icon
            crystalIcon.transform.localPosition = new UnityEngine.Vector3(crystalIcon.transform.localPosition.x,
                                                                crystalIcon.transform.localPosition.y,
                                                                -2000f);

            // Desactivate Gold Icon
            goldIcon.transform.localPosition = new UnityEngine.Vector3(goldIcon.transform.localPosition.x,
                                                                goldIcon.transform.localPosition.y,
                                                                -2000f);
            // A passive item at its maximum has nothing left to buy, so both currency icons are
            // hidden and the price is blank.
            price.Text = string.Empty;
        }
        else
        {
            price.Text = iPrice.ToString();
        }

        // Called last, so the button sees the final iPrice and isGold.
        button.UpdateButton();
    }

    /// <summary>
    /// Takes one of three paths, depending on whether ItemManager's loadout already holds an item
    /// with this sName: upgrade it, add the item to a free slot, or replace the selected slot.
    /// Every path ends with the same refresh and repricing.
    /// </summary>
    public void BuyProduct()
    {
        
        InGameStoreManager.instance.PlayClickSound();

        bool alreadyHas = false;

        // Linear search of the loadout by sName. The first match is enough.
        for (int i = 0; i < ItemManager.instance.lstItens.Count; i++)
        {
            if (ItemManager.instance.lstItens[i].sName == sName)
            {
                alreadyHas = true;
                break;
            }
        }

        if (alreadyHas)
        {
            // Active items can always be bought again. Passive items can be bought only while
            // another level exists. With max 3, indexLevel 1 is allowed, while indexLevel 2 does
            // nothing: no charge and no popup.
            if ((_itemScript.isPassive == false) || (_itemScript.indexLevel < (_itemScript.itemMaxLevel - 1)))
            {
                // On a failed charge, the popup that matches isGold is shown instead.
                if (Profile.instance.ChargeCurrency(isGold, iPrice))
                {
                    _itemScript.UpgradeItem();
                    Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + sName, 1, false);
                }
                else
                {
                    if (isGold)
                        InGameStoreManager.instance.NotEnoughGoldPopUp();
                    else
                        InGameStoreManager.instance.NotEnoughCrystalsPopUp();
                }
            }
        }
        else
        {
            // The loadout holds at most three items, so a fourth purchase goes to the swap path
            // below.
            if (ItemManager.instance.lstItens.Count < 3)
            {
                if (Profile.instance.ChargeCurrency(isGold, iPrice))
                {
                    // Clones the template Skill at a far-off position and starts it. Its Skill,
                    // picture and gray picture are appended to three parallel lists, which keeps
                    // their indices matched.
                    Skill instance = (Skill)UnityEngine.Object.Instantiate(_itemScript, new UnityEngine.Vector3(-2000f, -10000f, -3000f), UnityEngine.Quaternion.identity);
                    instance.SendMessage("StartMe", UnityEngine.SendMessageOptions.DontRequireReceiver);
                    ItemManager.instance.lstItens.Add(instance);
                    ItemManager.instance.normalIcons.Add(instance.picture);
                    ItemManager.instance.grayIcons.Add(instance.grayPicture);
                    instance.EnablePassive();

                    // The saved record is written only when the saved count was zero or less.
                    if (_quantity <= 0)
                        Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + sName, 1, true);
                }
                else
                {
                    if (isGold)
                        InGameStoreManager.instance.NotEnoughGoldPopUp();
                    else
                        InGameStoreManager.instance.NotEnoughCrystalsPopUp();
                }
            }
            else
            {
                // With a full loadout, the item in the selected slot can be replaced only when its
                // cooldown has run out and it is not passive. Otherwise the CANT_SWITCH_ITEM
                // message shows.
                if ((ItemManager.instance.cooldownLst[InGameStoreManager.instance.iSelectedSlot] <= 0)
                    && (ItemManager.instance.lstItens[InGameStoreManager.instance.iSelectedSlot].isPassive == false)
                    )
                {
                    // A positive saved count makes the swap free: because of the short-circuit,
                    // ChargeCurrency is not even called.
                    if ((_quantity > 0) || (Profile.instance.ChargeCurrency(isGold, iPrice)))
                    {
                        // The old item's passive is disabled before its object is destroyed. The
                        // new instance then takes the same index in all three lists.
                        ItemManager.instance.lstItens[InGameStoreManager.instance.iSelectedSlot].DisablePassive();
                        UnityEngine.Object.Destroy(ItemManager.instance.lstItens[InGameStoreManager.instance.iSelectedSlot].gameObject);

                        Skill instance = (Skill)UnityEngine.Object.Instantiate(_itemScript, new UnityEngine.Vector3(-2000f, -10000f, -3000f), UnityEngine.Quaternion.identity);
                        instance.SendMessage("StartMe", UnityEngine.SendMessageOptions.DontRequireReceiver);
                        ItemManager.instance.lstItens[InGameStoreManager.instance.iSelectedSlot] = instance;
                        ItemManager.instance.normalIcons[InGameStoreManager.instance.iSelectedSlot] = instance.picture;
                        ItemManager.instance.grayIcons[InGameStoreManager.instance.iSelectedSlot] = instance.grayPicture;
                        instance.EnablePassive();

                        if (_quantity <= 0)
                            Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + sName, 1, true);
                    }
                    else
                    {
                        if (isGold)
                            InGameStoreManager.instance.NotEnoughGoldPopUp();
                        else
                            InGameStoreManager.instance.NotEnoughCrystalsPopUp();
                    }
                }
                else
                {
                    PopUpManager.instance.ShowMessage(Strings.CANT_SWITCH_ITEM);
                }
            }
        }

        // Refresh order: store slots, then cash, then buttons, then this card's own price.
        InGameStoreManager.instance.UpdateStoreSlots();
        InGameStoreManager.instance.UpdateCash();

        InGameStoreManager.instance.UpdateButtons();

        UpdatePassivePrice();
    }

    /// <summary>
    /// Reprices passive items only, indexed by the template Skill's itemQuantity. Unlike
    /// SetTemplate, it tries itemGold first and falls back to crystals when the gold price is zero
    /// or less. For example, count 1 with itemGold[1] = 0 and itemCrystal[1] = 20 gives a crystal
    /// price of 20.
    /// </summary>
    public void UpdatePassivePrice()
    {
        if (_itemScript.isPassive == true)
        {
            if (_itemScript.itemQuantity < _itemScript.itemMaxLevel)
            {
                iPrice = _itemScript.itemGold[_itemScript.itemQuantity];
                if (iPrice <= 0)
                {
                    // Gold icon switch to crystal icon here
                    isGold = false;
                    iPrice = _itemScript.itemCrystal[_itemScript.itemQuantity];

                    // The visible currency icon goes to z -1; the other goes to -2000.
                    crystalIcon.transform.localPosition = new UnityEngine.Vector3(crystalIcon.transform.localPosition.x,
                                                                        crystalIcon.transform.localPosition.y,
                                                                        -1f);

                    goldIcon.transform.localPosition = new UnityEngine.Vector3(goldIcon.transform.localPosition.x,
                                                                    goldIcon.transform.localPosition.y,
                                                                    -2000f);
                }
                else
                {
                    // Crystal icon switch to gold icon here
                    isGold = true;
                    crystalIcon.transform.localPosition = new UnityEngine.Vector3(crystalIcon.transform.localPosition.x,
                                                                        crystalIcon.transform.localPosition.y,
                                                                        -2000f);

                    goldIcon.transform.localPosition = new UnityEngine.Vector3(goldIcon.transform.localPosition.x,
                                                                    goldIcon.transform.localPosition.y,
                                                                    -1f);
                }
                price.Text = iPrice.ToString();
            }
            else
            {
                // Disable Gold Icon
                goldIcon.transform.localPosition = new UnityEngine.Vector3(goldIcon.transform.localPosition.x,
                                                                goldIcon.transform.localPosition.y,
                                                                -2000f);

                // Disable Crystal Icon
                crystalIcon.transform.localPosition = new UnityEngine.Vector3(crystalIcon.transform.localPosition.x,
                                                                    crystalIcon.transform.localPosition.y,
                                                                    -2000f);

                // At max level both icons are hidden and no price is shown, matching SetTemplate.
                price.Text = string.Empty;
            }
        }
    }

    public void UpdateButton()
    {
        // Reloads the saved count into the Skill and both badges. Price and icons are left as they
        // are.
        _quantity = Profile.instance.RestoreInt(SaveKey.ITEMV2_QUANTITY_PREFIX + sName);

        _itemScript.itemQuantity = _quantity;

        itemQuantity.Text = _quantity.ToString();
        levelText.Text = Strings.HUD_LV + _quantity.ToString();
        
        button.UpdateButton();
    }

    public void ShowInfo()
    {
        // Hands the store manager the template Skill together with this card.
        InGameStoreManager.instance.ShowInfo(_itemScript, this);
    }
}
