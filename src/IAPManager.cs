/*
 * Runs the game's in-app purchases from store setup through to granting rewards. On Awake the
 * first instance becomes the shared static instance. It may add extra product definitions saved as
 * JSON in PlayerPrefs, then hands a catalog and itself as listener to IAPNative.Init. Purchase
 * sends requests to IAPNative or another store manager, depending on iap_Version. Results come
 * back through the IPurchaseListener methods and reach Purchased, which picks a reward by product
 * ID string. Purchases are gated by m_ableToBuy, which a successful init or Enable sets, and
 * currency amounts come from the static XmlDocument given to SetXmlDoc.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using Melmera.Game;
using Melmera;
using Melmera.IAP;
using Sellefen;

/// <summary>
/// Singleton to manage the In App Purchase, which is the <b>IAP funcionality</b> in this game.
/// <br/> Manages the whole purchase and restore proccess and the results.
/// </summary>
public class IAPManager : MonoBehaviour, IPurchaseListener
{
#pragma warning disable
    /// <summary>
    /// Set by the first Awake only; later instances return early from Awake, so every static caller
    /// reaches the first manager.
    /// </summary>
    public static IAPManager instance;

    /// <summary>
    /// Becomes true once IAPNative.Init answers, even when it answers false; m_ableToBuy is what
    /// records whether buying works.
    /// </summary>
    public static bool initialized = false;

    /// <summary>
    /// Copied from Constants.IAP_VERSION in Awake; chooses the store branch in Awake, Start and
    /// Purchase.
    /// </summary>
    private Constants.IAP_VERSIONS iap_Version;

    /// <summary>
    /// If a product was bought and is valid.
    /// </summary>
    private bool m_ableToBuy;

    /// <summary>
    /// Filled through serialization; Awake may append saved extra products after these, and this
    /// order is the order of the catalog sent to IAPNative.Init.
    /// </summary>
    [SerializeField] private List<ProductData> m_products;
    /// <summary>
    /// Passed to IAPNative.Init as it is.
    /// </summary>
    [SerializeField] private StoreSpecificInformation m_storeInfo;

    /// <summary>
    /// Listener that is called when the <b>product is purchased</b>.
    /// </summary>
	public event Action<string> OnPurchased;

    /// <summary>
    /// Is called na google purchase restore was sucessfull to complete the subscription reward
    /// </summary>
    System.Action sucessRestore;


    //rely on products to be added in order on the store ! 
    static string[] productsAndroid = new string[]
    {
        //gold
        "lh_gold_pack01",
        "lh_cristal_pack01",
        "lh_gold_pack02",
        "lh_cristal_pack02",
        "lh_gold_pack03",
        "lh_cristal_pack03",
        "lh_gold_pack04",
        "lh_cristal_pack04",
        "lh_gold_pack05",
        "lh_cristal_pack05",
        "lh_gold_pack06",
        "lh_cristal_pack06",

        //other
        "lh_no_ads",
        "lh_unlock_heroes",
        "lh_unlock_pillbug",
        "lh_pack_attacker",
        "lh_pack_healer",
        "lh_pack_leader_regalia",

        "lh_unlock_heroes_subscription",
    };

    /// <summary>
    /// Gets a value indicating whether the player has completed all purchases (unlocked).
    /// </summary>
    public bool unlocked
    {
		// Reads the static Constants.UNLOCKED, which Purchased sets to true when
		// "lh_unlock_levels" is bought.
		get
		{
			return Constants.UNLOCKED;
		}
    }

	/// <summary>
	/// Returns the static array itself, not a copy, so a caller that writes into it changes what
	/// product() returns.
	/// </summary>
	public static string[] products
	{
		get
		{
			return productsAndroid;
		}
	}

	/// <summary>
	/// Valid indexes are 0 to 18; for example product(12) returns "lh_no_ads", and any index
	/// outside that range throws IndexOutOfRangeException.
	/// </summary>
	public static string product( int index )
	{
		return productsAndroid[index];
	}

    #region Public Methods

    /// <summary>
    /// Awake this instance and initializes the IAP store.
    /// <br/><br/>
    /// Time Line: Called exactly after Awake. This function is called exactly once in the life-time of the script.
    /// </summary>
    void Awake()
    {
        // Just call once (DontDestroyOnLoad).
        if (instance != null)
            return;

        // Must be set before anything else in Awake, because the early return above depends on it
        // for every later instance.
        instance = this;

        // Creates objects that live between scenes/levels (when loading a different scene).
        DontDestroyOnLoad(gameObject);

        iap_Version = Constants.IAP_VERSION;

        Constants.AdditionalIAPS additionalIAPs = null;
        // Saved extra products are read only for the GOOGLE version and only when the save key
        // exists.
        if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.GOOGLE &&
            PlayerPrefs.HasKey(SaveKey.IAP_ADDITIONALIAPS))
        {
            additionalIAPs = JsonUtility.FromJson<Constants.AdditionalIAPS>(PlayerPrefs.GetString(SaveKey.IAP_ADDITIONALIAPS));
            if (additionalIAPs != null)
            {
                // The first id of each saved entry is its catalog key; an entry whose key is
                // already in m_products is skipped, so the saved data never duplicates a product.
                for (int i = 0, c = additionalIAPs.iaps.Count; i < c; i++)
                {
                    if (ContainsProduct(additionalIAPs.iaps[i].ids[0]))
                        continue;

                    // The stored type value is cast straight to ProductTypeU, so it must use that
                    // enum's numbering.
                    ProductData product = new ProductData(additionalIAPs.iaps[i].ids[0], (ProductTypeU)additionalIAPs.iaps[i].type);
                    for (int t = 0, tc = 2; t < tc; t++)
                    {
                        // Pass t = 0 sets googleKey from ids[1] and pass t = 1 sets iosKey from
                        // ids[2], using ids[0] when that slot is missing or empty; ids
                        // {"a","","c"} gives googleKey "a" and iosKey "c", and ids {"a"} gives "a"
                        // for both.
                        string id = t+1 < additionalIAPs.iaps[i].ids.Length && !string.IsNullOrEmpty(additionalIAPs.iaps[i].ids[t + 1]) ? additionalIAPs.iaps[i].ids[t + 1] : additionalIAPs.iaps[i].ids[0];
                        switch (t)
                        {
                            case 0:
                                product.googleKey = id;
                                break;
                            case 1:
                                product.iosKey = id;
                                break;
                        }
                    }
                    // Saved products are appended, so they always come after the serialized ones
                    // in the catalog.
                    m_products.Add(product);
                }
            }
        }

        // Only GOOGLE, SAMSUNG and IOS start IAPNative; for any other version m_ableToBuy stays
        // false unless Enable(true) is called.
        switch (iap_Version)
        {
            case Constants.IAP_VERSIONS.GOOGLE:
            case Constants.IAP_VERSIONS.SAMSUNG:
            case Constants.IAP_VERSIONS.IOS:
            {
                //custom google/amazon/ios/... initialization
                CatalogItemData[] catalog = new CatalogItemData[m_products.Count];
                for (int i = 0, c = catalog.Length; i < c; i++)
                {
                    var product = m_products[i];
                    // Passes the same fields, in the same order, as the implicit CatalogItemData
                    // conversion on ProductData.
                    catalog[i] = new CatalogItemData(product.key, product.type, product.tag, product.googleKey, product.amazonKey, product.samsungKey, product.tizenKey, product.iosKey, product.macKey, product.facebookKey, product.windowsKey);
                }
                // The callback runs when the store reports init; only a true result opens
                // purchasing.
                IAPNative.Init(catalog, m_storeInfo, this, (r) =>
                {
                    if (r == true)
                    {
                        m_ableToBuy = true;
                    }

                        initialized = true;
                });
            }
                break;
            case Constants.IAP_VERSIONS.MYKET:
                break;
        }
    }

	void Start()
	{
        switch( iap_Version )
		{
		case Constants.IAP_VERSIONS.MYKET:
			break;
		case Constants.IAP_VERSIONS.BAZAAR:
			break;
		}
    }

    /// <summary>
    /// Raises the purchase event.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    void IPurchaseListener.OnPurchased(object productId, IPurchaseData purchase)
    {
        if (DebugU.enabled)
            Debug.Log("OnPurchasedListener " + productId);

        // The store passes the ID as object, so a value that is not a string throws
        // InvalidCastException here; the quantity is fixed at 1, so the grant branch of Purchased
        // always runs.
        Purchased((string)productId, 1);
    }

    void IPurchaseListener.OnPurchaseFailed(object productId, PurchaseFailureReasonU reason)
    {
        // A user cancel only closes the waiting UI quietly; every other failure reason shows the
        // failure message.
        if (reason == PurchaseFailureReasonU.UserCancelled)
            IAPCancelled();
        else
            IAPFailed();
    }

    void IPurchaseListener.OnSubscriptionVerify(SubscriptionData subscriptionData)
    {
    }

    void IPurchaseListener.OnDeferred(IPurchaseData purchase)
    {
        
    }

/// Called with the result of <see cref="RestoreAllTransactions"/>. Used to added reward when restore ownded subscription was restored
    /// <param name="success">bool, operation success value</param>
    void IPurchaseListener.OnTransactionsRestored(bool success)
    {

        // On success the pending callback runs once and is cleared; after a failed restore it is
        // kept for the next successful one.
        if (success)
        {
            //When a subscription restore was successful, the reward is completed by this code. 
            if (sucessRestore != null)
            {
                sucessRestore.Invoke();
                
            }
            sucessRestore = null;
        }

    }

    /// <summary>
    /// Requests the product metadata.
    /// </summary>
    /// <returns>The product metadata.</returns>
    /// <param name="id">Identifier.</param>
    public ProductMetadata RequestProduct(string id)
    {
        // Callers such as UnlockAllMaps treat a null result as missing metadata.
        return IAPNative.GetProductMetaData(id);
    }

    /// <summary>
    /// Gets the purchase product token of a inventory non consumable productID (google specific)
    /// </summary>
    /// <returns>The inventory product token.</returns>
    /// <param name="productID">Product I.</param>
    public string GetInventoryProductToken(string productID)
    {
        IPurchaseData purchaseData = IAPNative.GetPurchaseData(productID);
        if (purchaseData != null)
            return Application.isEditor ? ((NonGooglePurchase)purchaseData).purchaseToken : ((GooglePurchase)purchaseData).purchaseToken;

        return string.Empty;
    }

    /// <summary>
    /// Must run as a coroutine; the callback gets 0 when the server's first '|' field parses to 1,
    /// -1 for any other answer, and -2 when the request fails; for example "1|x" gives 0 and "0"
    /// gives -1.
    /// </summary>
    IEnumerator VerifyPurchase(IPurchaseData purchaseData, Action<int> callback) //return 0 = ok, -1 not verified , -2 error
    {
        if (DebugU.enabled)
            Debug.Log("verify purchase: " + purchaseData.productId);
		
        // Needs a GooglePurchase; any other purchase type throws InvalidCastException.
        GooglePurchase data = (GooglePurchase) purchaseData;
        string url = string.Format("http://purchase-verify.example/gpv.php?productId={0}&purchaseToken={1}&type=p"
            , data.productId, data.purchaseToken);
		
        WWW purchaseCheck = new WWW(url);
        // Yields one frame at a time until the request is done.
        while (!purchaseCheck.isDone)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(purchaseCheck.error))
        {
            string[] split = purchaseCheck.text.Split(new[] {'|'});
            int result = 0;
            // When the first field is not an integer, TryParse leaves result at 0, which is
            // reported as -1.
            int.TryParse(split[0], out result);
            if (result == 1)
            {
                if (callback != null)
                {
                    callback(0);
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(-1);
                }
            }
        }
        else
        {
            if (callback != null)
            {
                callback(-2);
            }
        }

        // The request is disposed only after the callback has run.
        purchaseCheck.Dispose();
        purchaseCheck = null;
    }

    /// <summary>
    /// Check if the user is subscribed to the specific product
    /// </summary>
    public int CheckSubscriptions(string subscriptionId)
    {
        // Returns 0 only when subscription info exists and says subscribed; missing info also
        // gives -1.
        SubscriptionData info = IAPNative.GetSubscriptionInfo(subscriptionId);
        if (info != null && info.isSubscribed)
            return 0;

        return -1;
    }

    public void Purchase(string productID, bool sub = false)
	{
		// Until init succeeds or Enable(true) is called, purchase requests are dropped with no
		// feedback.
		if (!m_ableToBuy)
			return;
		
		switch ( iap_Version )
        {
            case Constants.IAP_VERSIONS.GOOGLE:
            case Constants.IAP_VERSIONS.SAMSUNG:
            case Constants.IAP_VERSIONS.IOS:
                // A waiting popup is requested only when no UIPopup is already on screen.
                if (!UIPopup.inScreen)
                    PopupWating(120f);
                IAPNative.PurchaseProduct(productID);
                break;
            case Constants.IAP_VERSIONS.MYKET:
                break;
            case Constants.IAP_VERSIONS.BAZAAR:
                // BAZAAR purchases go to a separate manager and not through IAPNative.
                CafeBazaarManager.instance.purchaseProduct(productID);
                break;
        }
	}

    /// <summary>
    /// Restores already purchased products.
    /// <br/> Does nothing, the restore is done automatically through the purchase listener callbacks.
    /// </summary>
    public void RestoreAllTransactions(System.Action callback = null)
    {
    }

    //Sets the xml docs representing the in app product dtails xml files.
    public void SetXmlDoc(XmlDocument xmlDoc)
    {
        // The document is static, so it is shared by every instance and replaces whatever document
        // was there before.
        xmlDocument = xmlDoc;
    }

    public void Enable(bool enable)
    {
        // Overrides the init result in either direction, for example to allow buying after a
        // failed init.
        m_ableToBuy = enable;
    }

    public void Purchased(string productID, int quantity)
    {
        // Passes a zero override amount, so currency purchases use the amounts in the XML.
        Purchased(productID, quantity, 0, string.Empty, string.Empty, null);
    }

    /// <summary>
    /// A non-zero franceAmount replaces the XML amount for both gold and crystals.
    /// </summary>
    private void Purchased(string productID, int quantity, int franceAmount, string orderId, string receipt, string signature = null)
    {
        // Only a positive quantity grants anything.
        if (quantity > 0)
        {
            int index = -1;

            // This test is separate from the else-if chain below, so "lh_unlock_levels" then also
            // runs through that chain, which ends in the XML currency lookup unless an earlier
            // test matches it.
            if (productID == "lh_unlock_levels")
            {
                //fail safe
                PopUpManager.instance.DismissWaiting();

                if (UIPopup.inScreen)
                    Singleton<UIPopup>.instance.Hide();

                // Adds the bonus crystals, saves the unlock flag and then sets Constants.UNLOCKED,
                // which the unlocked property reads.
                Profile.instance.AddCrystals(Constants.IAP_BONUS_CRYSTAL_FULL_VERSION, true);
                Profile.instance.Save(SaveKey.UNLOCKED_IAP_UNLOCK, 1, true);
                
                Constants.UNLOCKED = true;

                if (Singleton<SetUpMatch>.hasInstance)
                {
                    // If a match setup exists, it moves on to its next step.
                    Singleton<SetUpMatch>.instance.Next();
                }
            }

            if (productID == "lh_no_ads")
            {
                //fail safe
                PopUpManager.instance.DismissWaiting();

                if (UIPopup.inScreen)
                    Singleton<UIPopup>.instance.Hide();

                // GameObject.Find returns null when no object is named "Menu", and the call then
                // throws; the message reaches any BannerDisabled method on that object, such as
                // the one in IAPReferences.
                GameObject.Find("Menu").SendMessage("BannerDisabled");
            }
            else if (productID == "lh_unlock_heroes")
            {
                IAPSuccess(string.Empty);
                // Unlike the subscription branch below, this one does not send AllHeroesUnlocked
                // to the menu.
                HeroInformation.AllHeroesUnlockedStatic(false);

                NGShopStarterPack shopStarterPack = GameObject.FindObjectOfType<NGShopStarterPack>();
                if (shopStarterPack != null)
                    shopStarterPack.UpdateUI();
            }
            else if (productID.Equals("lh_unlock_heroes_subscription_02") || productID.Equals("lh_unlock_heroes_subscription"))
            {
                // Both subscription IDs lead to the same result: the subscription flag is set and
                // AllHeroesUnlocked is sent with true.
                Constants.SUBSCRIPTION_ACTIVE = true;
                IAPSuccess(string.Empty);
                GameObject.Find("Menu").SendMessage("AllHeroesUnlocked", true);
                NGShopStarterPack shopStarterPack = GameObject.FindObjectOfType<NGShopStarterPack>();
                if (shopStarterPack != null)
                    shopStarterPack.UpdateUI();

            }
            else if (productID == "lh_unlock_pillbug")
            {
                GameObject.Find("Menu").SendMessage("PillbugUnlocked");

                //fail safe
                PopUpManager.instance.DismissWaiting();

                if (UIPopup.inScreen)
                    Singleton<UIPopup>.instance.Hide();
            }
            else if (productID == "lh_pack_attacker")
            {
                // Item packs are told apart by index: attacker 0, healer 1, leader regalia 2.
                GameObject.Find("Menu").SendMessage("PurchasedItemPack", 0);

                //fail safe
                PopUpManager.instance.DismissWaiting();
                if (UIPopup.inScreen)
                    Singleton<UIPopup>.instance.Hide();
            }
            else if (productID == "lh_pack_healer")
            {
                GameObject.Find("Menu").SendMessage("PurchasedItemPack", 1);

                //fail safe
                PopUpManager.instance.DismissWaiting();
                if (UIPopup.inScreen)
                    Singleton<UIPopup>.instance.Hide();
            }
            else if (productID == "lh_pack_leader_regalia")
            {
                GameObject.Find("Menu").SendMessage("PurchasedItemPack", 2);

                //fail safe
                PopUpManager.instance.DismissWaiting();
                if (UIPopup.inScreen)
                    Singleton<UIPopup>.instance.Hide();
            }
            else if (productID == "lh_mp_monthone")
            {
 
                    // Adds 30 days through UpdateSubscriptionTime, which IAPReferences passes on
                    // to MultiplayerSetupMatch.
                    GameObject.Find("Menu").SendMessage("UpdateSubscriptionTime", 30);
          
                PopUpManager.instance.DismissWaiting();
                if (UIPopup.inScreen)
                    Singleton<UIPopup>.instance.Hide();
            }
            else if (CharacterIap(productID, out index) && index >= 0)
            {
                if (DebugU.enabled)
                    Debug.Log("Character iap " + index);

                // Reached when the ID maps to a hero auto ID of 0 or more and contains "iap"; this
                // test comes before the starter-pack test, so an ID holding both "iap" and
                // "starterpack" only unlocks the hero.
                HeroInformation.UnlockHeroIAPStatic(index);
            }
            else if (CharacterStarterPack(productID, out index) && index >= 0)
            {
                if (DebugU.enabled)
                    Debug.Log("Character starterpack " + index);

                // A starter pack unlocks the hero, adds the configured gem amount as crystals and
                // marks the pack as bought before the shop UI is refreshed.
                HeroInformation.UnlockHeroIAPStatic(index);
                Profile.instance.AddCrystals(Constants.starterPackConfig.gemAmount, false);
                NGShopStarterPack.isStarterPackPurchased = true;

                NGShopStarterPack shopStarterPack = GameObject.FindObjectOfType<NGShopStarterPack>();
                if (shopStarterPack != null)
                    shopStarterPack.UpdateUI();
            }
            else if (productID.Contains("lh_vip_week"))
            {
                // Matched by substring and tested before the plain "lh_vip" branch, so any ID
                // containing "lh_vip_week" never reaches that branch.
                Debug.Log("vip week purhcasesd");
            
                GameTimerManager timerManager = Singleton<GameTimerManager>.instance;
                for (int i = 0, c = 3; i < c; i++)
                {
                    // Loop indexes 0, 1 and 2 read the timers "chestOpenSlot", "chestOpenSlot2"
                    // and "chestOpenSlot3".
                    GameTimer chestTimer = timerManager.GetTimer("chestOpenSlot" + (i == 0 ? string.Empty : (i + 1).ToString()));
                    if (chestTimer != null && chestTimer.value < 1)
                        chestTimer.AddSpan(new TimeSpan(0, 0, (int)(chestTimer.remainingSpan.TotalSeconds * 0.5 * -1)));
                }
                // The free chest timer changes only when FREE_CHEST_SPAN is positive.
                if (Constants.FREE_CHEST_SPAN > 0)
                {
                    GameTimer freeChest = timerManager.GetTimer("freeChest");
                    if (freeChest != null && freeChest.value < 1)
                        freeChest.AddSpan(new TimeSpan(0, 0, (int)(freeChest.remainingSpan.TotalSeconds * 0.5 * -1)));
                }

                IAPSuccess(string.Empty);

                // Reloads "MainMenu_03" once the timers have been changed.
                LoadingManager.instance.SetLoadingLevel("MainMenu_03", false, false, true, false);
            }
            else if (productID.Contains("lh_vip"))
            {
                Debug.Log("vip week");
                IAPSuccess(string.Empty);
            }
            else //currency purchases (fail proof)
            {
                if (DebugU.enabled)
                    Debug.Log("currency " + productID + " ");
                // Currency items are the children of the document's first node, matched by their
                // ID attribute; an item with no ID attribute makes Attributes["ID"] null and
                // throws, and when no item matches nothing is granted, yet OnPurchased still fires
                // below.
                XmlNode root = xmlDocument.ChildNodes[0];
                foreach (XmlNode item in root.ChildNodes)
                {
                    if (DebugU.enabled)
                        Debug.Log("currency " + item.Attributes["ID"].Value);
                    if (productID == item.Attributes["ID"].Value)
                    {
                        foreach (XmlNode child in item)
                        {
                            if (child.Name == "GOLD")
                            {
                                if (DebugU.enabled)
                                    Debug.Log("GOLD");
                                // With a zero override the element text is parsed, so
                                // <GOLD>500</GOLD> adds 500 gold; text that is not an integer
                                // throws FormatException.
                                int g = franceAmount != 0 ? franceAmount : int.Parse(child.InnerText);
                                Profile.instance.AddGold(g, false);
                                IAPSuccess(string.Empty);
                                 
                                Debug.Log(Strings.POPUP_RECEIVED);

                                // In "MainMenu_03" the message goes to UIPopup, whose colour tags
                                // have no '#'; other scenes use PopUpManager, whose tags have one.
                                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MainMenu_03"))
                                {
                                    string c = Fa.faConvert(g.ToString()) + " [00FF00]" + Strings.GOLD + "[FFFFFF] ";
                                    Singleton<UIPopup>.instance.Message(String.Format(Strings.POPUP_RECEIVED, c), Strings.POPUP_OK, null, string.Empty);
                                    
                                }
                                else
                                {
                                     string c = Fa.faConvert(g.ToString()) + " [#00FF00]" + Strings.GOLD + "[#FFFFFF] ";
                                     PopUpManager.instance.ShowMessage(String.Format(Strings.POPUP_RECEIVED, c));
                                }

                            }
                            // An item may hold both GOLD and CRYSTALS; each one is granted and
                            // announced on its own.
                            if (child.Name == "CRYSTALS")
                            {
                                if (DebugU.enabled)
                                    Debug.Log("CRYSTALS");
                                int g = franceAmount != 0 ? franceAmount : int.Parse(child.InnerText);
                                Profile.instance.AddCrystals(g, false);
                                IAPSuccess(string.Empty);
                                
                                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MainMenu_03"))
                                {
                                    string c = Fa.faConvert(g.ToString()) + " [00FF00]" + Strings.CRYSTALS + "[FFFFFF] ";
                                    Singleton<UIPopup>.instance.Message(String.Format(Strings.POPUP_RECEIVED, c), Strings.POPUP_OK, null, string.Empty);
                                }
                                else
                                {
                                    string c = Fa.faConvert(g.ToString()) + " [#00FF00]" + Strings.CRYSTALS + "[#FFFFFF] ";
                                    PopUpManager.instance.ShowMessage(String.Format(Strings.POPUP_RECEIVED, c));
                                }

                            }
                        }

                        // Runs once per matching item, after all of its children have been
                        // granted.
                        if (Singleton<SetUpMatch>.hasInstance)
                        {
                            Singleton<SetUpMatch>.instance.UpdateGold();
                        }
                    }
                }
            }

            if (Profile.instance.RestoreInt(SaveKey.IAP_BEING_RESTORED) == 1)
            {
                Error(Strings.IAP_SUCCESS, "teste");
            }

            // Fires for every positive-quantity purchase, after the branch above, whichever branch
            // ran.
            if (OnPurchased != null)
            {
                OnPurchased(productID);
            }
        }
        else
        {
            Error("Erro desconhecido", "esse popup nunca deve aparecer!");
        }
    }

    /// <summary>
    /// Serialized so Unity fills the private fields; in code only googleKey and iosKey can be set,
    /// which Awake uses for saved products.
    /// </summary>
    [Serializable]
    public class ProductData
    {
        [SerializeField] private string m_key;
        [SerializeField] private ProductTypeU m_type;
        [SerializeField] private string m_googleKey;
        [SerializeField] private string m_amazonKey;
        [SerializeField] private string m_samsungKey;
        [SerializeField] private string m_tizenKey;
        [SerializeField] private string m_iosKey;
        [SerializeField] private string m_macKey;
        [SerializeField] private string m_facebookKey;
        [SerializeField] private string m_windowsKey;
        [SerializeField] private string m_tag;
        [SerializeField] private bool m_exclude;

        public ProductData(string key, ProductTypeU type)
        {
            // Only the key and type are set here; each store key stays null until it is assigned.
            m_key = key;
            m_type = type;
        }

        public string key { get { return m_key; } }
        public ProductTypeU type { get { return m_type; } }

        public bool exclude { get { return m_exclude; } }

        public string googleKey { get { return m_googleKey; } set { m_googleKey = value; } }
        public string amazonKey { get { return m_amazonKey; } }
        public string samsungKey { get { return m_samsungKey; } }
        public string tizenKey { get { return m_tizenKey; } }
        public string iosKey { get { return m_iosKey; } set { m_iosKey = value; } }
        public string macKey { get { return m_macKey; } }
        public string facebookKey { get { return m_facebookKey; } }
        public string tag { get { return m_tag; } }
        public string windowsKey { get { return m_windowsKey; } }

        public static implicit operator CatalogItemData(ProductData data)
        {
            // The argument order must match the CatalogItemData constructor, the same order Awake
            // uses.
            return new CatalogItemData(data.key, data.type, data.tag, data.googleKey, data.amazonKey, data.samsungKey, data.tizenKey, data.iosKey, data.macKey, data.facebookKey, data.windowsKey);
        }

        public override string ToString()
        {
            // Gives the key followed by the type in brackets.
            return m_key + "[" + m_type + "]";
        }
    }

    /// <summary>
    /// Returned by GetID; stringId is null for an unknown number, and Id is -1 whenever the number
    /// is unknown or the lookup went by number.
    /// </summary>
    public struct ProdIds
    {
        public int Id;

        public string stringId;

        public ProdIds(int id, string sId)
        {
            Id = id;
            stringId = sId;
        }
    }

    public struct PackageInfo
    {
        public int index;
        public float price;
        public string currencySymbol;
    }

    #region Utils

    /// <summary>
    /// Looks up the number for a product ID, for example "lh_gold_pack03" gives Id 4; this
    /// numbering is not the productsAndroid order, since gold packs take 2 to 7 and crystal packs
    /// take 8 to 13.
    /// </summary>
    public ProdIds GetID(string productId)
    {
        return GetID(productId, -1);
    }

    /// <summary>
    /// Looks up the product ID for a number.
    /// </summary>
    public ProdIds GetID(int welrabexId)
    {
        return GetID(null, welrabexId);
    }

    /// <summary>
    /// A non-empty productId uses the first table, anything else uses the second; the numeric path
    /// fills only stringId, so GetID(5) gives Id -1 and "lh_gold_pack04", and an unknown string
    /// keeps that string with Id -1.
    /// </summary>
    private ProdIds GetID(string productId, int welrabexId)
    {
        int id = -1;
        if (!string.IsNullOrEmpty(productId))
        {
            switch (productId)
            {
                case "unlock":
                    id = 1;
                    break;
                case "lh_gold_pack01":
                    id = 2;
                    break;
                case "lh_gold_pack02":
                    id = 3;
                    break;
                case "lh_gold_pack03":
                    id = 4;
                    break;
                case "lh_gold_pack04":
                    id = 5;
                    break;
                case "lh_gold_pack05":
                    id = 6;
                    break;
                case "lh_gold_pack06":
                    id = 7;
                    break;
                case "lh_cristal_pack01":
                    id = 8;
                    break;
                case "lh_cristal_pack02":
                    id = 9;
                    break;
                case "lh_cristal_pack03":
                    id = 10;
                    break;
                case "lh_cristal_pack04":
                    id = 11;
                    break;
                case "lh_cristal_pack05":
                    id = 12;
                    break;
                case "lh_cristal_pack06":
                    id = 13;
                    break;
                case "lh_unlock_heroes":
                    id = 14;
                    break;
                case "lh_unlock_pillbug":
                    id = 15;
                    break;
                case "lh_pack_leader_regalia":
                    id = 16;
                    break;
                case "lh_pack_healer":
                    id = 17;
                    break;
                case "lh_pack_attacker":
                    id = 18;
                    break;
            }
        }
        else
        {
            switch (welrabexId)
            {
                case 1:
                    productId = "unlock";
                    break;
                case 2:
                    productId = "lh_gold_pack01";
                    break;
                case 3:
                    productId = "lh_gold_pack02";
                    break;
                case 4:
                    productId = "lh_gold_pack03";
                    break;
                case 5:
                    productId = "lh_gold_pack04";
                    break;
                case 6:
                    productId = "lh_gold_pack05";
                    break;
                case 7:
                    productId = "lh_gold_pack06";
                    break;
                case 8:
                    productId = "lh_cristal_pack01";
                    break;
                case 9:
                    productId = "lh_cristal_pack02";
                    break;
                case 10:
                    productId = "lh_cristal_pack03";
                    break;
                case 11:
                    productId = "lh_cristal_pack04";
                    break;
                case 12:
                    productId = "lh_cristal_pack05";
                    break;
                case 13:
                    productId = "lh_cristal_pack06";
                    break;
                case 14:
                    productId = "lh_unlock_heroes";
                    break;
                case 15:
                    productId = "lh_unlock_pillbug";
                    break;
                case 16:
                    productId = "lh_pack_leader_regalia";
                    break;
                case 17:
                    productId = "lh_pack_healer";
                    break;
                case 18:
                    productId = "lh_pack_attacker";
                    break;
            }
        }
        ProdIds prod = new ProdIds(id, productId);

        return prod;
    }

    private bool CharacterIap(string productId, out int autoId)
    {
        // Needs both a hero auto ID of 0 or more and the substring "iap"; autoId is still written
        // when the result is false.
        autoId = Constants.GetHeroAutoIDFromIAPString(productId);
        if (autoId < 0)
        {
            return false;
        }
        else
        {
            return productId.Contains("iap");
        }
    }

    private bool CharacterStarterPack(string productId, out int autoId)
    {
        autoId = Constants.GetHeroAutoIDFromIAPString(productId);
        // Fails while the starter pack is not valid, even when the ID maps to a hero.
        if (!NGShopStarterPack.isStarterPackValid || autoId < 0)
        {
            return false;
        }
        else
        {
            return productId.Contains("starterpack");
        }
    }


    #endregion

    /// <summary>
    /// In "MainMenu_03" the text is ignored and any UIPopup on screen is hidden; in other scenes
    /// the text is shown through PopUpManager, and callers here pass an empty string.
    /// </summary>
    private void IAPSuccess(string text)
    {
        if (PopUpManager.instance != null)
            PopUpManager.instance.DismissWaiting();

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MainMenu_03"))
        {
            if(UIPopup.inScreen)
                Singleton<UIPopup>.instance.Hide();
        }
        else
            PopUpManager.instance.ShowMessage(text);
        
    }

    /// <summary>
    /// Called when a iap was Cancelled
    /// </summary>
    private void IAPCancelled()
    {
        // Closes the waiting UI and any UIPopup without showing a message.
        if (PopUpManager.instance != null)
            PopUpManager.instance.DismissWaiting();

        if ( UIPopup.inScreen)
            Singleton<UIPopup>.instance.Hide();
        
    }

    /// <summary>
    /// Called when a iap was already own
    /// </summary>
    private void IAPAlreadyOwnded()
    {
        // Shows the already-owned text through both popup systems.
        PopUpManager.instance.DismissWaiting();
        PopUpManager.instance.ShowMessage(Strings.IAP_ALREADY_OWNED);

        Singleton<UIPopup>.instance.Message(Strings.IAP_ALREADY_OWNED, Strings.POPUP_OK, null, string.Empty);
    }

    private void Error(string errorTitle, string error)
    {
    }

    /// <summary>
    /// Pops the up wating IAP.
    /// </summary>
    private void PopupWating(float timeout = 0f)
    {
    }

    public void RestoreSuccessfull()
    {
    }

    public void IAPFailed()
    {
        // The popup system is chosen by scene in the same way as in IAPSuccess.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("MainMenu_03"))
        {
            Singleton<UIPopup>.instance.Message(Strings.IAP_FAIL, Strings.POPUP_OK, null, string.Empty);
        }
        else
            PopUpManager.instance.ShowMessage(Strings.IAP_FAIL);
    }

    public void IAPSubFailed()
    {
        // Always uses UIPopup, whatever the active scene.
        Singleton<UIPopup>.instance.Message(Strings.IAP_SUB_FAIL, Strings.POPUP_OK, null, string.Empty);

    }

 
    #region check

    /// <summary>
    /// Does the products list have a product by it's ID
    /// </summary>
    /// <param name="id">ID</param>
    /// <returns>Has the product</returns>
    private bool ContainsProduct(string id)
    {
        // Linear scan with case-sensitive ordinal string equality on each product's key.
        for (int i = 0, c = m_products.Count; i < c; i++)
        {
            if (m_products[i].key.Equals(id))
                return true;
        }

        return false;
    }

    #endregion
    
    /// <summary>
    /// Starts empty and must be loaded through SetXmlDoc before any currency purchase arrives,
    /// since the currency branch reads its first child node.
    /// </summary>
    private static XmlDocument xmlDocument = new XmlDocument();

    #endregion
#pragma warning restore
}
