/*
 * Runs a store card for a fixed bundle of items, bought through an in-app purchase or with gems.
 * InitializePack picks the title and product ID from packKind, lists each item with its count,
 * sums the bundle's crystal value, and shows the card with the store's localized price only if
 * IAPManager returns metadata for the product. UpdatePrice turns that crystal value into a
 * discount text, and PackagePurchased grants the items through SetUpMatch. itemsInPack,
 * packQuantity, labels and the template list are parallel and indexed together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class ItemPackage : MonoBehaviour
{
    public enum Kind
    {
        HEALER = 0,
        ATTACKER,
        LEADER
    }

    public Kind packKind;
    public Skill[] itemsInPack;
    private List<ItemTemplate> itemInPackTemplates;
    public int[] packQuantity;
    public SpriteText[] labels;
    public SpriteText title;
    public SpriteText text;


    SetUpMatch setupMatch;

    /// <summary>
    /// The bundle's crystal value is the sum of each quantity times the item's first crystal price.
    /// </summary>
    float totalCrystals;
    int index;

    int gemPrice;
    public GameObject gemIcon;

    /// <summary>
    /// Set once the store knows the product; until then Show keeps the card hidden.
    /// </summary>
    bool exist;
    public void Awake()
    {
        itemInPackTemplates = new List<ItemTemplate>();
    }

    public void InitializePack(ItemInformation itemInfo, int index)
    {
        setupMatch = GameObject.Find("SetUpMatchManager").GetComponent<SetUpMatch>();

        string id = string.Empty;
        switch (packKind)
        {
            case Kind.ATTACKER:
                title.Text = Strings.ITEMPACKAGE_ATTACKERS_PACK.ToUpper();
                id = "lh_pack_attacker";
                break;
            case Kind.HEALER:
                title.Text = Strings.ITEMPACKAGE_HEALERS_KIT.ToUpper();
                id = "lh_pack_healer";
                break;
            case Kind.LEADER:
                title.Text = Strings.ITEMPACKAGE_LEADER_REGALIA.ToUpper();
                id = "lh_pack_leader_regalia";
                break;
        }

        ProductMetadata metadata = IAPManager.instance.RequestProduct(id);
        if (metadata != null)
        {
            exist = true;
        }

        text.Text = Strings.MENU_BUY;
        totalCrystals = 0;
        // For example, 3 of an item at 10 crystals and 2 at 25 give 3 × 10 + 2 × 25 = 80.
        for (int i = 0; i < itemsInPack.Length; i++)
        {
            labels[i].Text = packQuantity[i].ToString() + " " + Strings.ITEM_DESCRIPTION[(int)itemsInPack[i].ItemAutoID].ItemName;
            itemInPackTemplates.Add(itemInfo.templateDict[itemsInPack[i].gameObject.name]);
            totalCrystals += packQuantity[i] * itemsInPack[i].itemCrystal[0];
        }

        this.index = index;

      
        gemIcon.SetActive(false);
        if (exist)
        {
            text.Text = metadata.localizedPriceString;
            Show(true);
        }
    }

    /// <summary>
    /// A price of 0 leaves the text unchanged. The discount compares price with the crystal value
    /// at Constants.crystalCurrency, so a regular price of 5 and a price of 4 give (5 - 4) / 5 ×
    /// 100 = 20.
    /// </summary>
    public void UpdatePrice(float price, string currencySymbol)
    {
        if (price != 0)
        { 
            float regularPrice = totalCrystals * Constants.crystalCurrency;

            int discountPercentage = Mathf.RoundToInt(((regularPrice - price) / regularPrice) * 100);
            // The text is also stored in Constants under this pack's index.
            Constants.itemPackCrystalCurrency[index] = currencySymbol + price.ToString() + "  (" + discountPercentage.ToString() + Strings.IAP_DISCOUNT + ")";

            text.Text = Constants.itemPackCrystalCurrency[index] + Constants.itemPackDiscountString[index];
        }
    }

    public void Show(bool value)
    {
        if (gameObject.activeSelf != value)
        {
            // A product the store does not know is never shown, whatever value asks for.
            gameObject.SetActive(exist ? value : false);
        }
    }

    /// <summary>
    /// With a positive gemPrice the gems are charged and the items granted at once; otherwise a
    /// waiting popup opens and the store purchase starts for the pack's product ID.
    /// </summary>
    public void BuyPackage()
    {
        if (gemPrice > 0)
        {
            if (Profile.instance.ChargeCurrency(false, gemPrice, true, null))
            {
                PackagePurchased();

                //Update gold
                setupMatch.UpdateGold();
            }
            else
            {
                setupMatch.NotEnoughCrystalsPopUp();
            }
        }
        else
        {
            PopUpManager.instance.SendMessage("WaitingPopUpIAP", Strings.IAP_WAITING);
            //Purchase
            switch (packKind)
            {
                case Kind.ATTACKER:
                    IAPManager.instance.Purchase("lh_pack_attacker", false);
                    break;
                case Kind.HEALER:
                    IAPManager.instance.Purchase("lh_pack_healer", false);
                    break;
                case Kind.LEADER:
                    IAPManager.instance.Purchase("lh_pack_leader_regalia", false);
                    break;
            }
        }

    }


    /// <summary>
    /// Grants each item its pack quantity, and adds its template's attributes to allItems when the
    /// item is not already listed.
    /// </summary>
    public void PackagePurchased()
    {
        for (int i = 0; i < itemsInPack.Length; i++)
        {

            setupMatch.BuyItemPack(itemsInPack[i], packQuantity[i]);

            if (setupMatch.allItems.Contains(itemsInPack[i]) == false)
            {
                setupMatch.allItems.Add(itemInPackTemplates[i].GetAttributes());
            }
        }
    }
}
