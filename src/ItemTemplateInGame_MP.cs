/// <summary>
/// Multiplayer store slot priced in orbs. SetTemplate binds a NetSkill and this slot's store index
/// and registers the slot on the NetSkill as myInGameTemplate. Once an owned instance exists,
/// SetNewAttributes swaps it in so UpdateButton prices the next level. Purchases go through
/// MultiPlayerStoreManager and a client request on the hero, which is skipped while an earlier shop
/// response is pending.
/// </summary>
public class ItemTemplateInGame_MP : UnityEngine.MonoBehaviour
{
    public SpriteText stName;
    public SpriteText price;
    public SpriteText itemQuantity;
    public SimpleSprite icon;
    public UnityEngine.Transform orbIcon;
    public UnityEngine.Transform buttonParent;
    public string sName;
    public int iPrice;

    public MultiplayerItemStoreButton button;
    NetSkill _attributes;
    /// <summary>
    /// Store index used for every manager query and buy request made by this slot.
    /// </summary>
    private int _indexStoreItem;
    /// <summary>
    /// False from SetTemplate until SetNewAttributes supplies an owned instance.
    /// </summary>
    bool _instanceCreated;

    public void SetTemplate(UnityEngine.GameObject item, int index)
    {
        _indexStoreItem = index;

        _attributes = item.GetComponent<NetSkill>();
        _attributes.myInGameTemplate = this;

        sName = _attributes.sName;
        // EQUIPMENT_DESCRIPTION is indexed by ItemAutoID - 1, so IDs here start at 1.
        stName.Text = Strings.EQUIPMENT_DESCRIPTION[_attributes.ItemAutoID - 1].EquipmentName;
        // Before any instance exists, the price is the one at the NetSkill's current indexLevel.
        iPrice = _attributes.itemOrbs[_attributes.indexLevel];

        icon.SetPixelDimensions(new UnityEngine.Vector2(_attributes.picture.width, _attributes.picture.height));
        icon.SetLowerLeftPixel(new UnityEngine.Vector2(_attributes.picture.x, _attributes.picture.y));
        price.Text = iPrice.ToString();

        _instanceCreated = false;

        button.UpdateButton();
    }

    public void SetNewAttributes(NetSkill newAttributes)
    {
        _attributes = newAttributes;
        _instanceCreated = true;
    }

    public void BuyProduct()
    {
        // While the store button is disabled, only MULTIPLAYER_ALTAR_TIP is shown and nothing is
        // bought.
        if (MultiPlayerStoreManager.instance.StoreButtonEnabled())
        {
            MultiPlayerStoreManager.instance.PlayClickSound();

            // When the item is not held and no slot is empty, a stored copy (count above 0) is
            // selected instead of bought. Only this path refreshes slots, cash and buttons here.
            if ((MultiPlayerStoreManager.instance.HasItem(_indexStoreItem) == false)
                && (MultiPlayerStoreManager.instance.HasEmptySlots() == false))
            {
                if (MultiPlayerStoreManager.instance.GetQuantity(_indexStoreItem) > 0)
                    MultiPlayerStoreManager.instance.SelectStoredItem(_indexStoreItem);
                else if (NetInputController.instance.heroInfo.waitForShopResponse == false)
                {
                    // Skipped while waitForShopResponse is set, so at most one request is
                    // outstanding.
                    NetInputController.instance.heroInfo.BuyItemClient(_indexStoreItem, iPrice);
                }

                MultiPlayerStoreManager.instance.UpdateStoreSlots();
                MultiPlayerStoreManager.instance.UpdateCash();

                MultiPlayerStoreManager.instance.UpdateButtons();
            }
            else
            {
                if (NetInputController.instance.heroInfo.waitForShopResponse == false)
                {
                    // Same one-request guard for the plain purchase path.
                    NetInputController.instance.heroInfo.BuyItemClient(_indexStoreItem, iPrice);
                }
            }
        }
        else
        {
            PopUpManager.instance.ShowMessage(Strings.MULTIPLAYER_ALTAR_TIP);
        }
    }

    public void ShowInfo()
    {
        MultiPlayerStoreManager.instance.ShowItemInfo(_indexStoreItem);
    }

    public void UpdateButton()
    {
        if (_instanceCreated)
        {
            // An owned instance is priced at the next level, clamped to the last entry. For
            // example, with three orb prices and indexLevel 2, index 3 is out of range, so [2] is
            // used.
            if (_attributes.indexLevel + 1 < _attributes.itemOrbs.Length)
            {
                iPrice = _attributes.itemOrbs[_attributes.indexLevel + 1];
            }
            else
            {
                iPrice = _attributes.itemOrbs[_attributes.itemOrbs.Length - 1];
            }

            // Multi-level items show their level (indexLevel + 1). Single-level items show their
            // count.
            if (_attributes.itemMaxLevel > 1)
            {
                itemQuantity.Text = (_attributes.indexLevel + 1).ToString();
            }
            else
            {
                itemQuantity.Text = _attributes.itemQuantity.ToString();
            }
            
        }
        else
        {
            // Without an instance, the price is at the current indexLevel, also clamped, and the
            // count reads "0".
            if (_attributes.indexLevel < _attributes.itemOrbs.Length)
            {
                iPrice = _attributes.itemOrbs[_attributes.indexLevel];
            }
            else
            {
                iPrice = _attributes.itemOrbs[_attributes.itemOrbs.Length - 1];
            }

            itemQuantity.Text = "0";
        }

        // A multi-level item at its last level hides the orb icon and the button and shows the MAX
        // text instead of a price.
        if ((_attributes.itemMaxLevel > 1) && (_attributes.indexLevel + 1 >= _attributes.itemMaxLevel))
        {
            orbIcon.localPosition = new UnityEngine.Vector3(orbIcon.localPosition.x,
                                                                orbIcon.localPosition.y,
                                                                -2000f);

            // Move it back
            buttonParent.localPosition = new UnityEngine.Vector3(buttonParent.localPosition.x,
                                                                buttonParent.localPosition.y,
                                                                -2000f);

            price.Text = Strings.MULTIPLAYER_MAX;
        }
        else
        {
            price.Text = iPrice.ToString();
        }

        button.UpdateButton();
    }

    public int GetQuantity()
    {
        return MultiPlayerStoreManager.instance.GetQuantity(_indexStoreItem);
    }
}
