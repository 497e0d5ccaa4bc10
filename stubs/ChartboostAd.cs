// Stand-in for the Chartboost ad plugin and its network, which cannot be had here: the agent's
// callbacks are plain static fields that the host raises, and no ad is ever fetched or shown.
using System;
using UnityEngine;

public class ChartboostAd
{
	private static ChartboostAd instance;

	/// <summary>Makes the one plugin object on the first call, which starts the session.</summary>
	public static ChartboostAd Instance()
	{
	  if (instance == null)
	  {
	    instance = new ChartboostAd();
	    Debug.Log("ChartboostAd - session started.");
	  }
	  return instance;
	}
}

public static class ChartboostAdAgent
{
	public static Action<string> OnReceiveAdMoreApps;
	public static Action<string, string> OnFailedToReceiveAdMoreApps;
	public static Action<string> OnPresentScreenMoreApps;
	public static Action<string> OnDismissScreenMoreApps;

	public static Action<string> OnReceiveAdInterstitial;
	public static Action<string, string> OnFailedToReceiveAdInterstitial;
	public static Action<string> OnPresentScreenInterstitial;
	public static Action<string> OnDismissScreenInterstitial;

	public static Action<string> OnAdMoreAppsClicked;
	public static Action<string> OnAdInterstitialClicked;

	public static Action<string> OnReceiveAdRewardedVideo;
	public static Action<string, string> OnFailedToReceiveAdRewardedVideo;
	public static Action<string> OnPresentScreenRewardedVideo;
	public static Action<string> OnDismissScreenRewardedVideo;
	public static Action<string, int> OnAdRewardedVideoCompleted;
	public static Action<string> OnAdRewardedVideoClicked;

	/// <summary>The first call sets the flag and keeps the object; a later call destroys the object it is given.</summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject)
	{
	  if (instanceFound)
	    GameObject.Destroy(gameObject);
	  instanceFound = true;
	}
}
