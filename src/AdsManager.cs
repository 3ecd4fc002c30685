/*
 * Static front end to the IronSource ad SDK. Init must run first: it starts the SDK and wires
 * handlers that pause time and audio while an ad shows. Until then adType is NotInitiaized and
 * reward requests fail. DisplayAd decides whether to show or load an interstitial, and
 * DisplayRewardVideo stores a tag and an immediate callback before showing a rewarded video. The
 * reward and close handlers share the callback fields and clear them after one use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Melmera;

public static class AdsManager
{
    /// <summary>
    /// Only Init assigns adType, and it sets IronSource; the other values lead to branches that do
    /// nothing or report failure.
    /// </summary>
    private enum Type
    {
        NotInitiaized,
        HeyZap,
        AerServ,
        Bazaar,
        IronSource,
        Yodo
    }

    /// <summary>
    /// The interstitial calls below pass the same "forced" literal as this tag.
    /// </summary>
    public const string HEYZAP_FORCED_TAG = "forced";

    public const string HEYZAP_FREE_GEMS = "free_gems";

    public const string HEYZAP_SKIP_TAG = "skip-timer";

    public const string HEYZAP_FREE_ITEM_TAG = "free_item";

    public const string HEYZAP_FREE_CHEST_TAG = "free_chest";

    public const string HEYZAP_FREE_HERO_CARD_CHEST_TAG = "free_hero_card_chest";

    public const string HEYZAP_TUTORIAL_FREE_CHEST_TAG = "tutorial_free_chest";

    public const string HEYZAP_FREE_CHEST_SKIP_TAG = "free_chest_skip-timer";

    public const string HEYZAP_DOUBLE_GOLD_TAG = "double-gold-end_match";

    public const string HEYZAP_UNLOCK_ALL_CHESTS_TAG = "double_reward_chests";

    public const string HEYZAP_SKIN_RENT = "skin_rent";

    public const string HEYZAP_CARD_VIDEO = "card_video";

    public const string HEYZAP_ITEM_VIDEO = "free_powerups";

    /// <summary>
    /// Lets the first call that gets past the purchase checks go by without an ad; it lasts for the
    /// process, since it is static.
    /// </summary>
    private static bool skipFirst;

    private static AdsManager.Type adType;

    /// <summary>
    /// While true, DisplayAd shows no interstitial. Within this class, only the forceWithoutAd path
    /// puts it back.
    /// </summary>
    public static bool watchedRewarded;

    public static bool rewarded;

    private static string m_lastTag;

    private static DateTime m_interstitialRequestTime;

    /// <summary>
    /// One-shot callback for the current rewarded request. It takes priority over the
    /// onRewardedWatched event and also clears onRewardedClosed when it runs.
    /// </summary>
    private static Action onRewardedWatchedImediate;

    public static event Action onRewardedWatched;

    public static event Action onRewardedClosed;

    public static void Init()
    {
        // Host object for the SDK's event receiver and for IronSourceHelper, which forwards
        // application pause.
        GameObject gameObject = new GameObject();
        gameObject.AddComponent<IronSourceEvents>();
        gameObject.AddComponent<IronSourceHelper>();
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        IronSource.Agent.init("YOUR_IRONSOURCE_APP_KEY", new string[]
        {
            IronSourceAdUnits.REWARDED_VIDEO,
            IronSourceAdUnits.INTERSTITIAL,
            IronSourceAdUnits.OFFERWALL
        });
        IronSourceEvents.onInterstitialAdReadyEvent += delegate
        {
            if ((AdsManager.m_interstitialRequestTime - DateTime.UtcNow).Seconds > 5)
            {
                return;
            }
            if (IronSource.Agent.isInterstitialReady())
            {
                IronSource.Agent.showInterstitial("forced");
            }
        };
        // A rewarded video that fails to show falls through to the same not-ready message as an
        // unavailable one.
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += delegate(IronSourceError error)
        {
            if (DebugU.enabled)
            {
                Debug.LogWarning(string.Concat(new object[]
                {
                    "Ironsource I got RewardedVideoAdShowFailedEvent, code :  ",
                    error.getCode(),
                    ", description : ",
                    error.getDescription()
                }));
            }
            AdsManager.Failed();
        };
        IronSourceEvents.onRewardedVideoAdOpenedEvent += delegate
        {
            if (DebugU.enabled)
            {
                Debug.LogWarning("Ironsource rewarded event");
            }
            AdsManager.OnAdDisplay(true);
        };
        // After resuming, the close callback fires once and both one-shot callbacks are cleared,
        // so a reward that arrives later cannot call a stale immediate callback.
        IronSourceEvents.onRewardedVideoAdClosedEvent += delegate
        {
            if (DebugU.enabled)
            {
                Debug.LogWarning("Ironsource rewarded ended");
            }
            AdsManager.OnAdDisplay(false);
            if (AdsManager.onRewardedClosed != null)
            {
                AdsManager.onRewardedClosed();
                AdsManager.onRewardedClosed = null;
                AdsManager.onRewardedWatchedImediate = null;
            }
        };
        IronSourceEvents.onRewardedVideoAdRewardedEvent += delegate(IronSourcePlacement obj)
        {
            AdsManager.OnRewardedWatched();
        };
        IronSourceEvents.onInterstitialAdOpenedEvent += delegate
        {
            if (DebugU.enabled)
            {
                Debug.LogWarning("Ironsource InterstitialAdOpenedEvent");
            }
            AdsManager.OnAdDisplay(true);
        };
        IronSourceEvents.onInterstitialAdClosedEvent += delegate
        {
            if (DebugU.enabled)
            {
                Debug.LogWarning("Ironsource InterstitialAdClosedEvent");
            }
            AdsManager.OnAdDisplay(false);
        };
        // Reads the "credits" entry and adds it as crystals; int.Parse throws if the value is not
        // an integer, and a missing key throws as well. The bracketed codes wrap the currency name
        // in the popup text, which appears only for positive amounts.
        IronSourceEvents.onOfferwallAdCreditedEvent += delegate(Dictionary<string, object> dict)
        {
            Debug.Log("OfferwallAdCreditedEvent : " + dict.ToStringFull<string, object>());
            Debug.Log(string.Concat(new object[]
            {
                "I got OfferwallAdCreditedEvent, current credits = ",
                dict["credits"],
                "totalCredits = ",
                dict["totalCredits"]
            }));
            int num = int.Parse(dict["credits"].ToString());
            Profile.instance.AddCrystals(num, true);
            string arg = num.ToString() + " [00FF00]" + Strings.CRYSTALS + "[FFFFFF] ";
            if (num > 0)
            {
                Singleton<UIPopup>.instance.Message(string.Format(Strings.POPUP_RECEIVED, new object[]
                {
                    arg
                }), Strings.POPUP_OK, null, string.Empty);
            }
        };
        AdsManager.adType = AdsManager.Type.IronSource;
    }

    public static void DisplayAd()
    {
        if (DebugU.enabled)
        {
            Debug.Log("DisplayAd();");
        }
        // With the cards system, ads start once prematchCount reaches PREMATCH_AMOUNT; without it,
        // they start once 3 levels are unlocked, so 2 unlocked levels means no ad.
        if ((!Constants.CARDS_SYSTEM) ? (Profile.instance.RestoreInt(SaveKey.GAMEFLOW_UNLOCKED_LEVELS) >= 3) : (Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT))
        {
            // The checks run in order: purchases and subscription, first-call skip, a rewarded
            // video already watched, then the VIP pass. skipFirst is only used up once the
            // purchase check passes.
            if (Constants.NO_ADS_BUTTON || Constants.SUBSCRIPTION_ACTIVE || Profile.instance.RestoreInt(SaveKey.UNLOCKED_IAP_UNLOCK) == 1 || Profile.instance.RestoreInt(SaveKey.UNLOCKED_IAP_ALL_HEROES) == 1)
            {
                if (DebugU.enabled)
                {
                    Debug.Log("DisplayAd Canceled by sub, constant, or all unlocked;");
                }
            }
            else if (!AdsManager.skipFirst)
            {
                if (DebugU.enabled)
                {
                    Debug.Log("DisplayAd First Skipped;");
                }
                AdsManager.skipFirst = true;
            }
            else if (AdsManager.watchedRewarded)
            {
                if (DebugU.enabled)
                {
                    Debug.Log("DisplayAd Skipped by watching rewarded;");
                }
            }
            else if (Singleton<ActivablePassController>.instance != null && Singleton<ActivablePassController>.instance.IsPassActive(Constants.ActivablePassType.VIP_AD_LESS))
            {
                if (DebugU.enabled)
                {
                    Debug.Log("DisplayAd Skipped by vip pass;");
                }
            }
            else
            {
                // Marks the pending ad as an interstitial rather than a rewarded video.
                AdsManager.rewarded = false;
                switch (AdsManager.adType)
                {
                    case AdsManager.Type.HeyZap:
                    case AdsManager.Type.AerServ:
                    case AdsManager.Type.Bazaar:
                    case AdsManager.Type.Yodo:
                        break;
                    case AdsManager.Type.IronSource:
                        if (IronSource.Agent.isInterstitialReady())
                        {
                            IronSource.Agent.showInterstitial("forced");
                        }
                        else
                        {
                            // Loading starts here, and the ready handler in Init shows the ad once
                            // it arrives.
                            IronSource.Agent.loadInterstitial();
                        }
                        break;
                    default:
                        if (DebugU.enabled)
                        {
                            Debug.LogError("Ad type not implemented;");
                        }
                        break;
                }
            }
        }
        else if (DebugU.enabled)
        {
            Debug.Log("DisplayAd Skipped by first plays ad free;");
        }
    }

    public static void DisplayRewardVideo(string tag = "", Action onRewardWatchedImediate = null, bool forceWithoutAd = false)
    {
        if (Constants.NO_ADS_BUTTON)
        {
            return;
        }
        if (Singleton<UIPopup>.hasInstance)
        {
            // The waiting popup calls Failed after 30 s; OnAdDisplay(false) and OnRewardedWatched
            // hide it earlier.
            Singleton<UIPopup>.instance.WaitingMessage(Strings.MULTIPLAYER_PLAYERNAME_WAITING, 30f, new Action(AdsManager.Failed));
        }
        AdsManager.rewarded = true;
        AdsManager.m_lastTag = tag;
        AdsManager.onRewardedWatchedImediate = onRewardWatchedImediate;
        if (forceWithoutAd)
        {
            // Grants the reward without an ad, but restores watchedRewarded so that a forced grant
            // does not suppress interstitials.
            bool boolean = AdsManager.watchedRewarded;
            AdsManager.OnRewardedWatched();
            AdsManager.watchedRewarded = boolean;
        }
        else
        {
            AdsManager.Type type = AdsManager.adType;
            switch (type)
            {
                case AdsManager.Type.NotInitiaized:
                    AdsManager.Failed();
                    return;
                case AdsManager.Type.HeyZap:
                    break;
                case AdsManager.Type.AerServ:
                    break;
                case AdsManager.Type.Bazaar:
                    break;
                case AdsManager.Type.IronSource:
                    if (IronSource.Agent.isRewardedVideoAvailable())
                    {
                        IronSource.Agent.showRewardedVideo(tag);
                        return;
                    }
                    AdsManager.Failed();
                    return;
                case AdsManager.Type.Yodo:
                    AdsManager.Failed();
                    return;
                default:
                    if (DebugU.enabled)
                    {
                        Debug.LogError("Ad type not implemented;");
                    }
                    AdsManager.Failed();
                    return;
            }
        }
    }

    /// <summary>
    /// Returns true only when IronSource is initialised and reports a rewarded video available.
    /// </summary>
    public static bool IsRewardAvailable()
    {
        bool result = false;

        AdsManager.Type type = AdsManager.adType;
        if (type != AdsManager.Type.NotInitiaized)
        {
            if (type == AdsManager.Type.IronSource)
            {
                result = IronSource.Agent.isRewardedVideoAvailable();
            }
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Opening an ad sets timeScale to 0 and pauses audio. Closing sets timeScale to exactly 1,
    /// whatever it was before, and hides a waiting popup.
    /// </summary>
    private static void OnAdDisplay(bool displaying)
    {
        if (!displaying)
        {
            if (UIPopup.type == UIPopup.PopupType.Waiting)
            {
                Singleton<UIPopup>.instance.Hide();
            }
        }
        Time.timeScale = ((!displaying) ? 1 : 0);
        AudioListener.pause = displaying;
    }

    /// <summary>
    /// The immediate callback, when set, runs once instead of the event; event subscribers are kept
    /// across calls. watchedRewarded is set in either case.
    /// </summary>
    public static void OnRewardedWatched()
    {
        if (UIPopup.type == UIPopup.PopupType.Waiting)
        {
            Singleton<UIPopup>.instance.Hide();
        }
        if (AdsManager.onRewardedWatchedImediate != null)
        {
            AdsManager.onRewardedWatchedImediate();
            AdsManager.onRewardedWatchedImediate = null;
            AdsManager.onRewardedClosed = null;
        }
        else if (AdsManager.onRewardedWatched != null)
        {
            AdsManager.onRewardedWatched();
        }
        AdsManager.watchedRewarded = true;
    }

    /// <summary>
    /// Falls back to PopUpManager when no UIPopup instance exists, for example in scenes without
    /// one.
    /// </summary>
    private static void Failed()
    {
        if (Singleton<UIPopup>.instance != null)
        {
            Singleton<UIPopup>.instance.Message(Strings.ADCOLONY_NOTREADY, Strings.POPUP_OK, null, string.Empty);
        }
        else
        {
            PopUpManager.instance.ShowMessage(Strings.ADCOLONY_NOTREADY);
        }
    }
}
