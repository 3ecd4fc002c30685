/*
 * Drives a shop row that shows up to two purchasable items, each with its own slot of fields,
 * button and labels. SetTemplate fills one slot and points that slot's button at the handler for
 * its kind: a store purchase, a currency-to-gold conversion, a video, or an offer wall. Conversion
 * slots subscribe to the SetUpMatch currency event so their price colour follows the player's
 * balance, and OnDestroy removes those subscriptions. The click handlers rely on
 * setUpMatchManager, which Start looks up, so they assume Start has already run.
 */
using UnityEngine;
using Melmera;

public class IAPItemTemplate : MonoBehaviour 
{
	//item 1
	private string id1;
    public SpriteText iDescription1;
	public SimpleSprite iImage1;
	public EZGUIButton button1;
	private int iCost1;
	private int iAmount1;
    public GameObject gemIcon1;
	public SpriteText freeText1;
	/// <summary>
	/// The slot's kind is kept so OnDestroy can tell whether this slot subscribed to the currency
	/// event.
	/// </summary>
	private IAPItemInformation.Kind iapKind1;

	//item 2
	private string id2;
	public SpriteText iDescription2;
	public SimpleSprite iImage2;
	public EZGUIButton button2;
	private int iCost2;
	private int iAmount2;
	public GameObject gemIcon2;
	public SpriteText freeText2;
	private IAPItemInformation.Kind iapKind2;

	public bool destroy;

	private SetUpMatch setUpMatchManager;

	private Analytics _analytics;
	/// <summary>
	/// Looks up the scene object named "Analytics" on first use and again whenever the cached
	/// component has been destroyed, because Unity objects compare false once destroyed.
	/// </summary>
	private Analytics analytics
	{
		get
		{
			if (!_analytics) _analytics = GameObject.Find("Analytics").GetComponent<Analytics>();
			return _analytics;
		}
	}
	

	void Start () 
	{
		setUpMatchManager = GameObject.Find("SetUpMatchManager").GetComponent<SetUpMatch>();
	}
	
	void OnDestroy()
	{
		// A slot removed for an empty id keeps the default kind, so it is only unsubscribed if
		// that default is CONVERSION.
		if (iapKind1 == IAPItemInformation.Kind.CONVERSION && Singleton<SetUpMatch>.instance != null)
		{
			Singleton<SetUpMatch>.instance.onCurrencyUpdate -= OnCurrencyUpdate1;	
		}
		if (iapKind2 == IAPItemInformation.Kind.CONVERSION && Singleton<SetUpMatch>.instance != null)
		{
			Singleton<SetUpMatch>.instance.onCurrencyUpdate -= OnCurrencyUpdate2;	
		}
	}

	void OnCurrencyUpdate1()
	{
		CheckConversionPrice(false);
	}

	void OnCurrencyUpdate2()
	{
		CheckConversionPrice(true);
	}

	/// <summary>
	/// Fills slot one when secondItem is false and slot two otherwise. An empty or null id destroys
	/// the slot's row, which is the parent of its description label, and returns early. Slot one
	/// clears both free-text labels, so call it before slot two; otherwise slot two's offer-wall
	/// label is wiped.
	/// </summary>
	public void SetTemplate(string id, string iDescription, Texture2D iImage, IAPItemInformation.Kind iapKind, int iCost, int iAmount, bool secondItem)
	{
		if (!secondItem)
		{
			gemIcon1.SetActive(false);

			if (string.IsNullOrEmpty(id)) 
			{
				GameObject.Destroy(iDescription1.transform.parent.gameObject);
				return;
			}

			id1 = id;
			iapKind1 = iapKind;
			iDescription1.maxWidth = 65f;
			// Screens taller than 700 pixels get a narrower text width, 55 instead of 65.
			if (Screen.height > 700) iDescription1.maxWidth = 55f;
			iDescription1.Text = iDescription;
			iImage1.GetComponent<Renderer>().material.SetTexture("_MainTex", iImage);

			freeText1.Text = string.Empty;
			freeText2.Text = string.Empty;

			SpriteText buttonText = button1.transform.Find("Text").GetComponent<SpriteText>();

			switch (iapKind)
			{
				case IAPItemInformation.Kind.REGULAR:
				{
					button1.methodToInvoke = "BuyItemA";
					button1.scriptWithMethodToInvoke = this;
					buttonText.Text = Strings.MENU_BUY_NOW;

					// Unity store builds replace the buy text with the store's localized price,
					// for example " $ 0.99 ", when metadata is found. Custom builds keep the plain
					// buy text.
					switch (Constants.IAP_VERSION)
					{
						case Constants.IAP_VERSIONS.UNITY_GOOGLE:
						case Constants.IAP_VERSIONS.UNITY_APPLE:
						case Constants.IAP_VERSIONS.UNITY_AMAZON:
						{
							UnityEngine.Purchasing.ProductMetadata metadata = IAPManager.instance.RequestProduct(id1);
							if (metadata != null) buttonText.Text = " $ " + metadata.localizedPrice + " ";
							break;
						}

						case Constants.IAP_VERSIONS.CUSTOM_ANDROID:
						case Constants.IAP_VERSIONS.CUSTOM_IOS:
						{
							break;
						}
					}

					break;
				}

				case IAPItemInformation.Kind.CONVERSION:
				{
					// Subscribing here means OnDestroy must remove the handler, or the singleton
					// would keep calling into this destroyed row.
					Singleton<SetUpMatch>.instance.onCurrencyUpdate += OnCurrencyUpdate1;
					SetConversion(secondItem, iCost, iAmount);
					button1.methodToInvoke = "ConvertA";

					gemIcon1.SetActive(true);

					// Writes the cost over the button label right away, before any currency event
					// has fired.
					CheckConversionPrice(secondItem);
					break;
				}

				case IAPItemInformation.Kind.VIDEOAD:
				{
					button1.methodToInvoke = "PlayVideo";
					button1.scriptWithMethodToInvoke = this;
					buttonText.Text = Strings.ADCOLONY_PLAYVIDEO;
					break;
				}

				case IAPItemInformation.Kind.OFFERWALL:
				{
					// Only an offer wall in the first slot moves the whole template to z = -150;
					// the second slot leaves the position unchanged.
					transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -150);

					button1.methodToInvoke = "TJShowOfferWall";
					button1.scriptWithMethodToInvoke = this;
					buttonText.Text = Strings.TAPJOY_SHOWOFFERWALL;

					freeText1.Text = Strings.MENU_FREE_CRYSTALS;
					
					break;
				}
				

				default:
				{
					break;
				}
			}
		}
		else
		{
			gemIcon2.SetActive(false);

			if (string.IsNullOrEmpty(id)) 
			{
				GameObject.Destroy(iDescription2.transform.parent.gameObject);
				return;
			}
			
			id2 = id;
			iapKind2 = iapKind;
			iDescription2.maxWidth = 65f;
			if (Screen.height > 700) iDescription2.maxWidth = 55f;
			iDescription2.Text = iDescription;
			iImage2.GetComponent<Renderer>().material.SetTexture("_MainTex", iImage);

			SpriteText buttonText = button2.transform.Find("Text").GetComponent<SpriteText>();
			
			switch (iapKind)
			{
				case IAPItemInformation.Kind.REGULAR:
			{
				button2.methodToInvoke = "BuyItemB";
				button2.scriptWithMethodToInvoke = this;
				buttonText.Text = Strings.MENU_BUY_NOW;

				switch (Constants.IAP_VERSION)
				{
					case Constants.IAP_VERSIONS.UNITY_GOOGLE:
					case Constants.IAP_VERSIONS.UNITY_APPLE:
					case Constants.IAP_VERSIONS.UNITY_AMAZON:
					{
						UnityEngine.Purchasing.ProductMetadata metadata = IAPManager.instance.RequestProduct(id2);
						if (metadata != null) buttonText.Text = " $ " + metadata.localizedPrice + " ";
						break;
					}
						
					case Constants.IAP_VERSIONS.CUSTOM_ANDROID:
					case Constants.IAP_VERSIONS.CUSTOM_IOS:
					{
						break;
					}
				}

				break;
			}
				
				case IAPItemInformation.Kind.CONVERSION:
			{
				Singleton<SetUpMatch>.instance.onCurrencyUpdate += OnCurrencyUpdate2;
				SetConversion(secondItem, iCost, iAmount);
				button2.methodToInvoke = "ConvertB";

				gemIcon2.SetActive(true);

				CheckConversionPrice(secondItem);
				break;
			}
				
				case IAPItemInformation.Kind.VIDEOAD:
			{
				button2.methodToInvoke = "PlayVideo";
				button2.scriptWithMethodToInvoke = this;
				buttonText.Text = Strings.ADCOLONY_PLAYVIDEO;
				break;
			}
				
				case IAPItemInformation.Kind.OFFERWALL:
			{
				button2.methodToInvoke = "TJShowOfferWall";
				button2.scriptWithMethodToInvoke = this;
				buttonText.Text = Strings.TAPJOY_SHOWOFFERWALL;

				freeText2.Text = Strings.MENU_FREE_CRYSTALS;

				break;
			}
				
				default:
			{
				break;
			}
			}
		}
	}

	/// <summary>
	/// Stores the cost and payout that ConvertA or ConvertB use later, and rebinds the chosen
	/// slot's button.
	/// </summary>
	public void SetConversion(bool secondItem, int iCost, int iAmount)
	{

		if (!secondItem)
		{
			button1.methodToInvoke = "ConvertA";
			button1.scriptWithMethodToInvoke = this;
			iCost1 = iCost;
			iAmount1 = iAmount;
		}
		else
		{
			button2.methodToInvoke = "ConvertB";
			button2.scriptWithMethodToInvoke = this;
			iCost2 = iCost;
			iAmount2 = iAmount;
		}
	}


	/// <summary>
	/// Colours the price white when Profile.CheckCurrency accepts the cost and red when it does
	/// not. For example, a cost of 10 that the check rejects is shown as "[#FF0000]" followed by
	/// the converted "10".
	/// </summary>
	void CheckConversionPrice(bool second)
	{
		if (!second)
		{
			SpriteText t = button1.transform.Find("Text").GetComponent<SpriteText>();
			t.Text = (Profile.instance.CheckCurrency(false, iCost1) ? "[#FFFFFF]" : "[#FF0000]") + iCost1.ToString().faConvert(); 
		}
		else
		{
			SpriteText t = button2.transform.Find("Text").GetComponent<SpriteText>();
			t.Text = (Profile.instance.CheckCurrency(false, iCost2) ? "[#FFFFFF]" : "[#FF0000]") + iCost2.ToString().faConvert(); 
		}
	}


	/// <summary>
	/// Ignores clicks while SetUpMatch.canTouchEzGUI is false. For example, with iCost1 = 10 and
	/// iAmount1 = 500 it charges 10 under the tag "crystalConvertion_500" and, only if that charge
	/// succeeds, adds 500 gold and refreshes the gold display.
	/// </summary>
	public void ConvertA()
	{
        if (!SetUpMatch.canTouchEzGUI) return;

        setUpMatchManager.PlayClickSound();
		
		if (Profile.instance.ChargeCurrency(false, iCost1, true, "crystalConvertion_" + iAmount1))
		{
			Profile.instance.AddGold(iAmount1, false);
			setUpMatchManager.UpdateGold();

			string amountMessage = iAmount1.ToString().faConvert() + " " + "[#00FF00]" + Strings.GOLD + "[#FFFFFF] ";
			UIPopup.instance.Message(string.Format(Strings.POPUP_RECEIVED, amountMessage), Strings.POPUP_OK, null, string.Empty);
		}
		else
		{
			UIPopup.instance.Message(Strings.IAP_CONVERSIONERROR, Strings.POPUP_OK, null, string.Empty);
		}
	}
	
	/// <summary>
	/// Same flow as ConvertA, but using the second slot's cost and amount.
	/// </summary>
	public void ConvertB()
	{
        if (!SetUpMatch.canTouchEzGUI) return;

        setUpMatchManager.PlayClickSound();
		
		if (Profile.instance.ChargeCurrency(false, iCost2, true, "crystalConvertion_" + iAmount2))
		{
			Profile.instance.AddGold(iAmount2, false);
			setUpMatchManager.UpdateGold();

			string amountMessage = iAmount2.ToString().faConvert() + " " + "[#00FF00]" + Strings.GOLD + "[#FFFFFF] ";
			UIPopup.instance.Message(string.Format(Strings.POPUP_RECEIVED, amountMessage), Strings.POPUP_OK, null, string.Empty);
		}
		else
		{
			UIPopup.instance.Message(Strings.IAP_CONVERSIONERROR, Strings.POPUP_OK, null, string.Empty);
		}
	}
	
	/// <summary>
	/// Records the click with the product id, then opens a waiting popup before starting the
	/// purchase. If that popup runs its full 60 seconds, its callback shows the failure message.
	/// </summary>
	public void BuyItemA()
	{
        if (!SetUpMatch.canTouchEzGUI) return;

        setUpMatchManager.PlayClickSound();

		analytics.ClearData();
		
		analytics.AddData(SaveKey.FLURRY_IAP_CLICK, id1);
		analytics.SendData(SaveKey.FLURRY_PURCHASE);

		UIPopup.instance.WaitingMessage(Strings.IAP_WAITING, 60f, delegate(){
			UIPopup.instance.Message(Strings.IAP_FAIL, Strings.POPUP_OK, null, string.Empty);
		});
		
		IAPManager.instance.Purchase(id1, false);
	}
	
	/// <summary>
	/// Same flow as BuyItemA for the second slot's product id.
	/// </summary>
	public void BuyItemB()
	{
        if (!SetUpMatch.canTouchEzGUI) return;

        setUpMatchManager.PlayClickSound();

		analytics.ClearData();

		analytics.AddData(SaveKey.FLURRY_IAP_CLICK, id2);
		analytics.SendData(SaveKey.FLURRY_PURCHASE);

		UIPopup.instance.WaitingMessage(Strings.IAP_WAITING, 60f, delegate(){
			UIPopup.instance.Message(Strings.IAP_FAIL, Strings.POPUP_OK, null, string.Empty);
		});
		
		IAPManager.instance.Purchase(id2, false);
	}

	/// <summary>
	/// Only plays the click sound and sends the analytics event. Unlike the other handlers, it has
	/// no canTouchEzGUI check.
	/// </summary>
	public void TJShowOfferWall()
	{
        setUpMatchManager.PlayClickSound();

		analytics.ClearData();
		
		analytics.AddData(SaveKey.FLURRY_TAPJOY, SaveKey.FLURRY_CLICK);
		analytics.SendData(SaveKey.FLURRY_FREE_CRYSTALS);
	}



}
