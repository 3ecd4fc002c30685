// Stand-in for the ironSource ads SDK (not the real SDK): shows nothing; every requested ad reports itself shown to its end, one callback a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
	private static IronSource agent;

	// every call the game made, for tests
	public static List<string> calls = new List<string>();

	internal static Queue<Action> pending = new Queue<Action>();

	private bool interstitialReady;

	public static IronSource Agent
	{
		get
		{
			if (agent == null)
			{
				agent = new IronSource();
			}
			return agent;
		}
	}

	/// <summary>
	/// appKey is ignored and only the call is recorded, while the real SDK starts itself with this
	/// app key and these ad units.
	/// </summary>
	public void init(string appKey, string[] adUnits)
	{
		calls.Add("init " + string.Join(",", adUnits));
	}

	/// <summary>
	/// The empty body does nothing, while the real SDK passes the pause state on to its native
	/// layer.
	/// </summary>
	public void onApplicationPause(bool isPaused)
	{
	}

	/// <summary>
	/// Always true, so a rewarded video is always on offer, while the real SDK answers whether one
	/// has loaded.
	/// </summary>
	public bool isRewardedVideoAvailable()
	{
		return true;
	}

	public void showRewardedVideo(string placementName)
	{
		calls.Add("showRewardedVideo " + placementName);
		Debug.Log("[IronSource] rewarded video " + placementName + " shown to its end");
		IronSourcePlacement placement = new IronSourcePlacement(placementName);
		pending.Enqueue(IronSourceEvents.RewardedVideoAdOpened);
		pending.Enqueue(delegate { IronSourceEvents.RewardedVideoAdRewarded(placement); });
		pending.Enqueue(IronSourceEvents.RewardedVideoAdClosed);
	}

	public void loadInterstitial()
	{
		calls.Add("loadInterstitial");
		pending.Enqueue(delegate
		{
			interstitialReady = true;
			IronSourceEvents.InterstitialAdReady();
		});
	}

	public bool isInterstitialReady()
	{
		return interstitialReady;
	}

	public void showInterstitial(string placementName)
	{
		calls.Add("showInterstitial " + placementName);
		if (!interstitialReady)
		{
			return;
		}
		interstitialReady = false;
		Debug.Log("[IronSource] interstitial " + placementName + " shown to its end");
		pending.Enqueue(IronSourceEvents.InterstitialAdOpened);
		pending.Enqueue(IronSourceEvents.InterstitialAdClosed);
	}

	public void getOfferwallCredits()
	{
		// no offerwall was completed, so no credits are reported
		calls.Add("getOfferwallCredits");
	}
}

public class IronSourceConfig
{
	private static IronSourceConfig instance;

	public bool clientSideCallbacks;

	public static IronSourceConfig Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new IronSourceConfig();
			}
			return instance;
		}
	}

	public void setClientSideCallbacks(bool status)
	{
		clientSideCallbacks = status;
	}
}

public class IronSourceAdUnits
{
	public static string REWARDED_VIDEO = "rewardedvideo";
	public static string INTERSTITIAL = "interstitial";
	public static string OFFERWALL = "offerwall";
}

public class IronSourceError
{
	private int code;
	private string description;

	public IronSourceError(int code, string description)
	{
		this.code = code;
		this.description = description;
	}

	public int getCode()
	{
		return code;
	}

	public string getDescription()
	{
		return description;
	}
}

public class IronSourcePlacement
{
	private string placementName;

	public IronSourcePlacement(string placementName)
	{
		this.placementName = placementName;
	}
}

// The SDK's callback object: it delivers the pending ad callbacks, one each frame.
public class IronSourceEvents : MonoBehaviour
{
	public static event Action onInterstitialAdReadyEvent;
	public static event Action onInterstitialAdOpenedEvent;
	public static event Action onInterstitialAdClosedEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (IronSource.pending.Count > 0)
		{
			IronSource.pending.Dequeue()();
		}
	}

	internal static void InterstitialAdReady()
	{
		if (onInterstitialAdReadyEvent != null) onInterstitialAdReadyEvent();
	}

	internal static void InterstitialAdOpened()
	{
		if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent();
	}

	internal static void InterstitialAdClosed()
	{
		if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent();
	}

	internal static void RewardedVideoAdOpened()
	{
		if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
	}

	internal static void RewardedVideoAdClosed()
	{
		if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
	}

	internal static void RewardedVideoAdRewarded(IronSourcePlacement placement)
	{
		if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
	}
}
