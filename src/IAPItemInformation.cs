/*
 * Builds the in-app purchase shop list from an XML TextAsset when the object starts. Version flags
 * choose which file is read. Each child of the document's first node is one item, whose ID picks
 * its Kind and whose child elements give its description, image and, for conversions, cost and
 * amount. Items go into the scroll list two to a row: one creates a row, the next fills that row's
 * second slot. When every item is placed, the parsed document is passed to IAPManager.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class IAPItemInformation : MonoBehaviour
{
    /// <summary>
    /// Chosen from each item's ID; only CONVERSION items read CRYSTAL_COST and GOLD_AMOUNT.
    /// </summary>
    public enum Kind
    {
        REGULAR,
        CONVERSION,
        VIDEOAD,
        OFFERWALL
    }

    public GameObject iapItemTemplate;
    private UIScrollList scrollList;
    public TextAsset textItemsFile;
    public TextAsset textItemsFilePremium;
    public TextAsset textItemsFilePremiumMoveEnd;
    public TextAsset textItemsFileSamsungApps;
    public TextAsset textItemsFileAmazon;
    public TextAsset textItemFilePixtel;
    private string iID;
    private string iDescription;
    private Texture2D iImage;
    public Kind iapKind;
    private int iCost;
    private int iAmount;

    /// <summary>
    /// Row created most recently; the second item of each pair is written into it.
    /// </summary>
    private IUIListObject template;
    /// <summary>
    /// False means the next item creates a new row; true means it fills the second slot of the
    /// current row.
    /// </summary>
    private bool secondItem;
    private XmlDocument xmlDocument;

    void Start()
    {
        secondItem = false;
        scrollList = GetComponent<UIScrollList>();

        xmlDocument = new XmlDocument();
        MemoryStream stream;
        // FAST builds read a premium file, the move-end one when IAP_VERSION is PREMIUM_MOVE_END.
        // Other builds read the Pixtel file for PIXTEL_PLASTIC and the default textItemsFile
        // otherwise.
        if (Constants.VERSION == Constants.VERSIONS.FAST)
        {
            switch (Constants.IAP_VERSION)
            {
                case Constants.IAP_VERSIONS.PREMIUM_MOVE_END:
                    stream = new MemoryStream(textItemsFilePremiumMoveEnd.bytes);
                    break;
                default:
                    stream = new MemoryStream(textItemsFilePremium.bytes);
                    break;
            }
        }
        else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.PIXTEL_PLASTIC)
        {
            stream = new MemoryStream(textItemFilePixtel.bytes);
        }
        else
        {
            stream = new MemoryStream(textItemsFile.bytes);
        }

        XmlTextReader reader = new XmlTextReader(stream);
        // With no resolver, the reader does not fetch external resources such as DTDs or external
        // entities while parsing.
        reader.XmlResolver = null;
        xmlDocument.Load(reader);
        // The items are the children of this first node.
        XmlNode iapItemInfoNode = xmlDocument.ChildNodes[0];

        //Cycling through each items
        foreach (XmlNode itemNode in iapItemInfoNode.ChildNodes)
        {
            // Each item needs an ID attribute; indexing a missing one gives null, and reading its
            // Value throws.
            iID = itemNode.Attributes["ID"].Value;

            // An item with an empty ID skips kind and option parsing. It is still placed in a row,
            // with the empty ID and whatever description, image, kind, cost and amount the fields
            // still hold from earlier items.
            if (iID != string.Empty)
            {
                // Three fixed IDs map to special kinds, and any other ID is REGULAR.
                switch (iID)
                {
                    case "video_ads":
                        iapKind = Kind.VIDEOAD;
                        break;
                    case "tapjoy_wall":
                        iapKind = Kind.OFFERWALL;
                        break;
                    case "conversion":
                        iapKind = Kind.CONVERSION;
                        break;
                    default:
                        iapKind = Kind.REGULAR;
                        break;
                }


                foreach (XmlNode itemOptionNode in itemNode)
                {
                    if (itemOptionNode.Name == "DESCRIPTION")
                    {
                        foreach (XmlNode itemDescriptionNode in itemOptionNode)
                        {
                            // The game language decides which child tag's text becomes the
                            // description. German, Italian and any unlisted language use DEFAULT,
                            // and if no matching tag exists the description is left unchanged.
                            switch (Constants.LANGUAGE)
                            {
                                case Constants.LANGUAGES.POR:
                                    if (itemDescriptionNode.Name == "BR")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.RUS:
                                    if (itemDescriptionNode.Name == "RU")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.CHN:
                                    if (itemDescriptionNode.Name == "CN")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.SPA:
                                    if (itemDescriptionNode.Name == "ES")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.FRA:
                                    if (itemDescriptionNode.Name == "FR")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.GER:
                                    if (itemDescriptionNode.Name == "DEFAULT")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.ITA:
                                    if (itemDescriptionNode.Name == "DEFAULT")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.JAP:
                                    if (itemDescriptionNode.Name == "JP")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                                default:
                                    if (itemDescriptionNode.Name == "DEFAULT")
                                    {
                                        iDescription = itemDescriptionNode.InnerText;
                                    }
                                    break;
                            }
                        }
                    }

                    if (itemOptionNode.Name == "IMAGES")
                    {
                        foreach (XmlNode itemDescriptionNode in itemOptionNode)
                        {
                            // The DEFAULT child's text is a Resources path; the result is null if
                            // nothing loads there or the asset is not a Texture2D.
                            if (itemDescriptionNode.Name == "DEFAULT")
                            {
                                iImage = Resources.Load(itemDescriptionNode.InnerText, typeof(Texture2D)) as Texture2D;
                            }
                        }
                    }

                    // Cost and amount are parsed only for conversion items; int.Parse throws on
                    // text that is not an integer.
                    if (iapKind == Kind.CONVERSION)
                    {
                        if (itemOptionNode.Name == "CRYSTAL_COST")
                        {
                            iCost = int.Parse(itemOptionNode.InnerText);
                        }

                        if (itemOptionNode.Name == "GOLD_AMOUNT")
                        {
                            iAmount = int.Parse(itemOptionNode.InnerText);
                        }
                    }
                }

                // For items A, B and C, A creates row 1 with false, B fills row 1 with true, and C
                // creates row 2.
                if (!secondItem)
                {
                    template = scrollList.CreateItem(iapItemTemplate);
                    template.gameObject.GetComponent<IAPItemTemplate>().SetTemplate(iID, iDescription, iImage, iapKind,
                        iCost, iAmount, false);
                    secondItem = true;
                }
                else
                {
                    template.gameObject.GetComponent<IAPItemTemplate>().SetTemplate(iID, iDescription, iImage, iapKind,
                        iCost, iAmount, true);
                    secondItem = false;
                }
            }
            else
            {
                // Same pairing as above, applied to items with an empty ID.
                if (!secondItem)
                {
                    template = scrollList.CreateItem(iapItemTemplate);
                    template.gameObject.GetComponent<IAPItemTemplate>().SetTemplate(iID, iDescription, iImage, iapKind, iCost, iAmount, false);
                    secondItem = true;
                }
                else
                {
                    template.gameObject.GetComponent<IAPItemTemplate>().SetTemplate(iID, iDescription, iImage, iapKind, iCost, iAmount, true);
                    secondItem = false;
                }
            }
        }

        // Runs after every row is built, handing over the whole parsed document.
        IAPManager.instance.SetXmlDoc(xmlDocument);
    }
}
