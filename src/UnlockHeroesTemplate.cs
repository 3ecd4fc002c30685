/*
 * Fills an unlock-heroes offer panel. Start picks the title from singleHero and the subscription
 * flag, then UpdatePrice puts a buy label, a free-trial label or a localized store price into
 * centerText. Which product is requested depends on singleHero, Constants.IAP_UNLOCK_ALL_SUB and
 * the store platform, and a null product leaves the earlier text in place. The free-trial label
 * pulses through StartTween, which re-arms itself each time its scale tween ends.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UnlockHeroesTemplate : MonoBehaviour {

    public SpriteText title;
    public SpriteText text;
    public SpriteText centerText;
    public SpriteText price;
    public bool singleHero;
    /// <summary>
    /// Flips between 1 and -1 on each StartTween call; -1 shrinks the text to 0.84 of its size and
    /// 1 grows it back.
    /// </summary>
    private int dir = 1;

    /// <summary>
    /// Zero means the scale is not yet captured; the first StartTween stores centerText's scale
    /// here.
    /// </summary>
    private Vector3 originalScale = new Vector3();

    private void Start() {
        if (!singleHero) {
            title.Text = Constants.IAP_UNLOCK_ALL_SUB ? Strings.MENU_UNLOCK_ALL_HEROES_SUB : Strings.MENU_UNLOCK_ALL_HEROES;
        } else {
            title.Text = Strings.MENU_UNLOCK_HERO_PILLBUG;
        }

        UpdatePrice();
    }

    public void UpdatePrice() {
        bool shouldDeactivate = false;

        // Add Buy command to Spritetext
        if (string.IsNullOrEmpty(centerText.text))
        {
            centerText.Text = Strings.MENU_BUY;
        }


            if (!singleHero) {
            if (Constants.IAP_UNLOCK_ALL_SUB) {
                // An empty subscription token gets the free-trial label and starts the pulse after
                // 0.1 s; otherwise the subscription's price is shown.
                if (string.IsNullOrEmpty(IAPManager.instance.GetInventoryProductToken("lh_unlock_heroes_subscription_02"))) {
                    centerText.Text = " " + Strings.IAP_TRY_FREE + " ";
                    Invoke("StartTween", 0.1f);
                } else {
#pragma warning disable 618
                    ProductMetadata product = IAPManager.instance.RequestProduct("lh_unlock_heroes_subscription_02");
#pragma warning restore 618
                    if (product != null) {
                        centerText.Text = " " + product.localizedPriceString + " ";
                    }
                }
            } else {
                switch (Constants.IAP_VERSION) {
                    case Constants.IAP_VERSIONS.GOOGLE_PLAY:
                    case Constants.IAP_VERSIONS.TORLELIN:
                    case Constants.IAP_VERSIONS.TORLELIN2:
                        {
#pragma warning disable 618
                            ProductMetadata product = IAPManager.instance.RequestProduct("lh_unlock_heroes");
#pragma warning restore 618
                            if (product != null) {
                                centerText.Text = " " + product.localizedPriceString + " ";
                            }
                            break;
                        }
                    // On Amazon the text is left as it was.
                    case Constants.IAP_VERSIONS.AMAZON:
                        break;
                }
            }
        } else {
            switch (Constants.IAP_VERSION) {
                case Constants.IAP_VERSIONS.GOOGLE_PLAY:
                case Constants.IAP_VERSIONS.TORLELIN:
                case Constants.IAP_VERSIONS.TORLELIN2:
                    {
#pragma warning disable 618
                        ProductMetadata product = IAPManager.instance.RequestProduct("lh_unlock_pillbug");
#pragma warning restore 618
                        if (product != null) {
                            centerText.Text = " " + product.localizedPriceString + " ";
                        }
                        break;
                    }
                case Constants.IAP_VERSIONS.AMAZON:
                    break;
            }
        }
        if (shouldDeactivate) {
            gameObject.SetActive(false);
        }
    }

    void StartTween() {
        // Trace: the first call sets dir to -1 and scales to 0.84 times the original over 0.84 s.
        // The oncomplete callback on this object then calls again with dir 1 and scales back, and
        // the cycle repeats.
        dir *= -1;
        if (originalScale == Vector3.zero) {
            originalScale = centerText.transform.localScale;
        }
        iTween.ScaleTo(centerText.gameObject, iTween.Hash("scale", originalScale * (dir == -1 ? 0.84f : 1), "time", 0.84f, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "StartTween", "oncompletetarget", gameObject));
    }
}
