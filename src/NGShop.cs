/*
 * Builds the store's card grid on Start from an XML item list, choosing the TextAsset by edition
 * and IAP version. Each child of the root element becomes one card: an item whose ID is
 * "conversion" reads a crystal cost and gold amount, and any other ID is treated as an in-app
 * purchase. Descriptions are picked per language and images are loaded from Resources. The grid is
 * then repositioned, the scroll reset, and the parsed document handed to IAPManager. Static checks
 * decide whether the unlock-all and VIP pass offers should be shown.
 */
using System;
using System.IO;
using System.Xml;

using UnityEngine;

using Melmera;

public class NGShop : MonoBehaviour
{
    #region Public Inspector Members


    /// <summary>
    /// Grid of every store item
    /// </summary>
    [SerializeField]
    UIGrid m_grid;
    /// <summary>
    /// Scroll to view items
    /// </summary>
    [SerializeField]
    UIScrollView m_scroll;
    /// <summary>
    /// Labels to gold and gemas amount
    /// </summary>
    [SerializeField]
    UILabel[] m_currencyLabels;

    [Header("Card Prefab")]
    /// <summary>
    /// Prefab item's card
    /// </summary>
    [SerializeField]
    GameObject m_cardPrefab;

    [Header("Data")]
    [SerializeField]
    TextAsset textItemsFile;
    [SerializeField]
    TextAsset textItemsFilePremium;
    [SerializeField]
    TextAsset textItemsFilePremiumWelmeDex;
    [SerializeField]
    TextAsset textItemsFileSamsungApps;
    [SerializeField]
    TextAsset textItemsFileAmazon;
    [SerializeField]
    TextAsset textItemFileWelrabex;

    #endregion
    #region Private Methods


    void Start()
    {
        byte[] data = null;
        // The NORMAL edition uses a premium list, with its own file for WELMEDEX; other editions
        // use the Welrabex list or the default one.
        if (Constants.VERSION == Constants.VERSIONS.NORMAL)
        {
            switch (Constants.IAP_VERSION)
            {
                case Constants.IAP_VERSIONS.WELMEDEX:
                    data = textItemsFilePremiumWelmeDex.bytes;
                    break;
                default:
                    data = textItemsFilePremium.bytes;
                    break;
            }
        }
        else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.WELRABEX)
        {
            data = textItemFileWelrabex.bytes;
        }
        else
        {
            data = textItemsFile.bytes;
        }

        // The chosen asset's bytes are wrapped in a memory stream so the XML reader can parse them
        // directly.
        using (MemoryStream fileStream = new MemoryStream(data))
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlTextReader textReader = new XmlTextReader(fileStream);
            // Setting the resolver to null stops the reader from fetching external DTDs or
            // entities while loading.
            textReader.XmlResolver = null;

            xmlDoc.Load(textReader);
            XmlNode rootNode = xmlDoc.ChildNodes[0];       //First node is allways the root node

            foreach (XmlNode item in rootNode.ChildNodes)
            {
                // Items with an empty ID are skipped below and get no card.
                string itemName = item.Attributes["ID"].Value;

                string itemDescription = null;
                int itemCrystalCost = 0;
                int itemGoldAmount = 0;
                Texture2D itemImage = null;
                NGIAPCard.Type itemType = NGIAPCard.Type.IAP;

                if (!String.IsNullOrEmpty(itemName))
                {
                    // Only the exact ID "conversion" yields a conversion card; every other ID
                    // creates an IAP card named by its ID.
                    switch (itemName)
                    {
                        case "conversion": itemType = NGIAPCard.Type.Conversion; break;
                        default: itemType = NGIAPCard.Type.IAP; break;
                    }

                    foreach (XmlNode itemValue in item)
                    {
                        if (itemValue.Name == "DESCRIPTION")
                        {
                            foreach (XmlNode description in itemValue)
                            {
                                // The current language selects which child element supplies the
                                // text; AR and IT read DEFAULT. If no child matches, the
                                // description stays null, and if several match, the last one wins.
                                switch (Constants.LANGUAGE)
                                {
                                    case Constants.LANGUAGES.BR: if (description.Name == "BR") itemDescription = description.InnerText; break;
                                    case Constants.LANGUAGES.RU: if (description.Name == "RU") itemDescription = description.InnerText; break;
                                    case Constants.LANGUAGES.CN: if (description.Name == "CN") itemDescription = description.InnerText; break;
                                    case Constants.LANGUAGES.ES: if (description.Name == "ES") itemDescription = description.InnerText; break;
                                    case Constants.LANGUAGES.FR: if (description.Name == "FR") itemDescription = description.InnerText; break;
                                    case Constants.LANGUAGES.AR: if (description.Name == "DEFAULT") itemDescription = description.InnerText; break;
                                    case Constants.LANGUAGES.IT: if (description.Name == "DEFAULT") itemDescription = description.InnerText; break;
                                    case Constants.LANGUAGES.JP: if (description.Name == "JP") itemDescription = description.InnerText; break;
                                    default: if (description.Name == "DEFAULT") itemDescription = description.InnerText; break;
                                }
                            }
                        }

                        if (itemValue.Name == "IMAGES")
                        {
                            foreach (XmlNode image in itemValue)
                            {
                                // The DEFAULT image's text is used as a Resources path; anything
                                // that doesn't load as a Texture2D leaves the image null.
                                if (image.Name == "DEFAULT") itemImage = Resources.Load(image.InnerText, typeof(Texture2D)) as Texture2D;
                            }
                        }

                        if (itemType == NGIAPCard.Type.Conversion)
                        {
                            // conversion
                            if (itemValue.Name == "CRYSTAL_COST")
                            {
                                // Int32.Parse throws on non-numeric text, which stops Start before
                                // the grid is repositioned.
                                itemCrystalCost = Int32.Parse(itemValue.InnerText);
                            }
                            if (itemValue.Name == "GOLD_AMOUNT")
                            {
                                itemGoldAmount = Int32.Parse(itemValue.InnerText);
                            }
                        }
                    }

                    switch (itemType)
                    {
                        // Each card is instantiated as a child of the grid and initialized with
                        // the overload matching its type.
                        case NGIAPCard.Type.Conversion: NGUITools.AddChild(m_grid.gameObject, m_cardPrefab).GetComponent<NGIAPCard>().Init(itemCrystalCost, itemGoldAmount, itemDescription, itemImage); break;
                        case NGIAPCard.Type.IAP: NGUITools.AddChild(m_grid.gameObject, m_cardPrefab).GetComponent<NGIAPCard>().Init(itemName, itemDescription, itemImage); break;
                    }
                }
            }

            // Flags the grid for layout once every card has been added.
            m_grid.repositionNow = true;    //repositioning cards
            m_scroll.ResetPosition();

            IAPManager.instance.SetXmlDoc(xmlDoc);
        }
    }

    /// <summary>
    /// Scrolls back to the start each time the shop is enabled.
    /// </summary>
    void OnEnable()
    {
        m_scroll.ResetPosition();
    }

    public static bool CheckShowUnlockAll()
    {
        // Shown only outside the NORMAL edition, when the all-heroes unlock isn't saved as 1 and
        // UNLOCKED is set. Under the cards system it also needs enough prematches, no active
        // subscription and synced time; otherwise it needs at least 3 unlocked levels.
        return Constants.VERSION != Constants.VERSIONS.NORMAL && Profile.instance.RestoreInt(SaveKey.UNLOCKED_IAP_ALL_HEROES) != 1 && ((Constants.CARDS_SYSTEM ? (Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT && !Constants.SUBSCRIPTION_ACTIVE && DateTimeLogic.instance.synced) : Profile.instance.RestoreInt(SaveKey.GAMEFLOW_UNLOCKED_LEVELS) >= 3) && Constants.UNLOCKED);
    }

    public static bool CheckShowVIPPass()
    {
        // Requires a non-NORMAL edition, the week VIP pass enabled, no active VIP or subscription,
        // no all-heroes unlock, and at least one recorded play.
        return Constants.VERSION != Constants.VERSIONS.NORMAL && Constants.USE_WEEKVIPPASS && !VipWeekPassPopup.isVipActive && !Constants.SUBSCRIPTION_ACTIVE && Profile.instance.RestoreInt(SaveKey.UNLOCKED_IAP_ALL_HEROES) != 1 && PlayerPrefs.GetInt(SaveKey.GAMEFLOW_PLAYTIMES) >= 1;
    }

    #endregion
    #region Public Methods
    public void UpdateCurrency(string goldAmount, string gemAmount)
    {
        // Only gold and gems are shown here, unlike the match panel, which also shows trophies.
        m_currencyLabels[0].text = goldAmount;
        m_currencyLabels[1].text = gemAmount;
    }

    public void BackFromStore()
    {
        // Leaving the store is handled by the SetUpMatch singleton's options.
        Melmera.Singleton<SetUpMatch>.instance.options.BackFromStore();
    }

    #endregion
}
