// Stand-in for the Vungle ad plugin and its network, which cannot be had here: the agent's
// callbacks are plain static fields that the host raises, and no video is ever cached or played.
using System;
using UnityEngine;

public class VungleAd
{
	private static VungleAd instance;

	/// <summary>Makes the one plugin object on the first call, which starts caching.</summary>
	public static VungleAd Instance()
	{
	  if (instance == null)
	  {
	    instance = new VungleAd();
	    Debug.Log("VungleAd - caching started.");
	  }
	  return instance;
	}
}

public static class VungleAdAgent
{
	public static Action OnAdCached;
	public static Action<string> OnFailedToCacheAd;
	public static Action OnAdStarted;
	public static Action OnAdEnded;
	public static Action<float, float, bool> OnAdViewed;

	/// <summary>The first call sets the flag and keeps the object; a later call destroys the object it is given.</summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject)
	{
	  if (instanceFound)
	    GameObject.Destroy(gameObject);
	  instanceFound = true;
	}
}
