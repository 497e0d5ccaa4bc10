using UnityEngine;

/// <summary>
/// Relays video-ad events from the agent; only the viewed event reaches game objects, the rest are
/// logged when debug is on.
/// </summary>
public class VungleAdListener : MonoBehaviour {
	public bool debug = true;

	private static bool _instanceFound = false;
	void Awake()
	{
	  // This keeps any other instance of this Object persistent across Scene changes so that 
	  // Corotines within this Object won't prematurely die just because a Scene changed.
	  // This is not theonly way to have persistent Coroutines, it's just one way.
	  VungleAdAgent.RetainGameObject(ref VungleAdListener._instanceFound, this.gameObject);

	  // Let's try caching in the background as soon as the application starts!
	  VungleAd.Instance();
	}

	/// <summary>
	/// Same ownership rule as the other listener: each static event added here is removed in
	/// OnDisable.
	/// </summary>
	void OnEnable()
	{
	  VungleAdAgent.OnAdCached += OnAdCached;
	  VungleAdAgent.OnFailedToCacheAd += OnFailedToCacheAd;
	  VungleAdAgent.OnAdStarted += OnAdStarted;
	  VungleAdAgent.OnAdEnded += OnAdEnded;
	  VungleAdAgent.OnAdViewed += OnAdViewed;
	}

	void OnDisable()
	{
	  VungleAdAgent.OnAdCached -= OnAdCached;
	  VungleAdAgent.OnFailedToCacheAd -= OnFailedToCacheAd;
	  VungleAdAgent.OnAdStarted -= OnAdStarted;
	  VungleAdAgent.OnAdEnded -= OnAdEnded;
	  VungleAdAgent.OnAdViewed -= OnAdViewed;
	}

	void OnAdCached()
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnAdCached() Fired.");
	}

	void OnFailedToCacheAd(string err)
	{
	  if (debug) 
	  {
	    Debug.Log(this.GetType().ToString() + " - OnFailedToCacheAd() Fired. Error: " + err);
	  }
	}

	void OnAdStarted()
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnAdStarted() Fired.");
	}

	void OnAdEnded()
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnAdEnded() Fired.");
	}

	/// <summary>
	/// Fires the completion signal only when isCompletedView is true; no watched time is checked.
	/// </summary>
	void OnAdViewed(float watchedSeconds, float videoDurationSeconds, bool isCompletedView)
	{
	  if (debug)
	  {
	    string message = string.Format("{0} - OnAdViewed() Fired. watchedSeconds: {1:f2}, videoDurationSeconds: {2:f2}, isCompletedView: {3}", 
	                                    this.GetType().ToString(),
	                                    watchedSeconds,
	                                    videoDurationSeconds,
	                                    isCompletedView.ToString());
	    Debug.Log(message);
	  }

	  // Generate Event
		if (!isCompletedView)
			return;
		
		GameObject watchvidbutt = GameObject.Find("WatchVideoButton");
	
		// Exactly one receiver gets "AdComplete", tried in order: the watch-video button, then the
		// game results, then the coach reward box. If several exist, only the first found is told;
		// if none exist, the event is lost.
		if (watchvidbutt != null) 
	 	 {
				watchvidbutt.SendMessage("AdComplete");
	  }
		else
		{
			GameObject resulticonman = GameObject.Find("GameResults");
			if (resulticonman != null) 
			{
				resulticonman.SendMessage("AdComplete");
			}
			else
			{
				GameObject coachboxicon = GameObject.Find("CoachRewardBox");
				if (coachboxicon != null)
				{
					coachboxicon.SendMessage("AdComplete");
				}
			}
		}

	}
}
