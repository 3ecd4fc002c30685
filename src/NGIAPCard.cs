/*
 * Shop card for two kinds of offer: a store product bought by id, or a conversion that spends
 * currency through the profile and adds gold. Each Init sets m_type, fills the labels and hooks
 * the button to OnButtonClick, which dispatches on m_type. Only conversion cards follow currency
 * updates, and OnDestroy unsubscribes only those.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Melmera;

public class NGIAPCard : MonoBehaviour
{
    public enum Type { IAP, Conversion }

    [SerializeField] private UILabel[] m_labels;
    [SerializeField] private UITexture m_texture;
    [SerializeField] private GameObject m_icon;
    [SerializeField] private UIButton m_button;

    private Type m_type;
    private int m_price;
    private int m_amount;
    private string m_id;
    private static System.Action io;

    /// <summary>
    /// Conversion card; its price label is redrawn whenever currency changes.
    /// </summary>
    public void Init(int price, int amount, string description, Texture2D texture)
    {
        m_type = Type.Conversion;
        m_price = price;
        m_amount = amount;
        m_texture.mainTexture = texture;
        m_labels[0].text = description;

        m_icon.SetActive(true);

        SetUpMatch.instance.onCurrencyUpdate += OnCurrencyUpdate;
        OnCurrencyUpdate();
        m_button.onClick.Add(new EventDelegate(OnButtonClick));
    }

    public void Init(string id, string description, Texture2D texture)
    {
        m_type = Type.IAP;
        m_id = id;
        m_texture.mainTexture = texture;
        m_labels[0].text = description;
        m_icon.SetActive(false);
        m_labels[1].text = Strings.MENU_BUY;

        // Store builds show the localized price when the product is found; otherwise, and for
        // PAYOKI, the label keeps MENU_BUY.
        switch (Constants.IAP_VERSION)
        {
            case Constants.IAP_VERSIONS.UNITY:
            case Constants.IAP_VERSIONS.GREE:
            case Constants.IAP_VERSIONS.AMAZON:
            case Constants.IAP_VERSIONS.SAMSUNG:
                ProductMetadata product = IAPManager.instance.RequestProduct(id);
                if (product != null)
                    m_labels[1].text = " $ " + product.localizedPrice + " ";
                break;
            case Constants.IAP_VERSIONS.PAYOKI:
                break;
        }

        m_button.onClick.Add(new EventDelegate(OnButtonClick));
    }

    void OnButtonClick()
    {
        SetUpMatch.instance.PlayClickSound();

        switch (m_type)
        {
            case Type.IAP:
                Purchase();
                break;
            case Type.Conversion:
                Convert();
                break;
        }
    }

    void OnCurrencyUpdate()
    {
        // The price is white when affordable and red otherwise, using NGUI color tags.
        m_labels[1].text = (Profile.instance.CheckCurrency(false, m_price) ? "[FFFFFF]" : "[FF0000]") + Fa.faConvert(m_price.ToString());
    }

    void OnDestroy()
    {
        if (m_type == Type.Conversion && SetUpMatch.hasInstance)
        {
            SetUpMatch.instance.onCurrencyUpdate -= OnCurrencyUpdate;
        }
    }

    void Purchase()
    {
        // Shows a waiting popup with a timeout of 60 and IAP_FAIL if it expires, then starts the
        // purchase.
        UIPopup.instance.WaitingMessage(Strings.IAP_WAITING, 60,
            () => { UIPopup.instance.Message(Strings.IAP_FAIL, Strings.POPUP_OK, null); });

        IAPManager.instance.Purchase(m_id);
    }

    void Convert()
    {
        // Gold is added only if the charge succeeds; the popup shows the amount followed by the
        // gold name in green.
        if (Profile.instance.ChargeCurrency(false, m_price, true, "crystalConvertion_" + m_amount))
        {
            Profile.instance.AddGold(m_amount, false);
            SetUpMatch.instance.UpdateGold();

            string name = Fa.faConvert(m_amount.ToString()) + " [00FF00]" + Strings.GOLD + "[FFFFFF] ";

            UIPopup.instance.Message(string.Format(Strings.POPUP_RECEIVED, name), Strings.POPUP_OK, null);
        }
        else
        {
            UIPopup.instance.Message(Strings.IAP_CONVERSIONERROR, Strings.POPUP_OK, null);
        }
    }
}
