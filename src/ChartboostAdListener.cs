using UnityEngine;

/// <summary>
/// Relays ad-service events to scene objects by name through SendMessage, so renaming "SessionVars"
/// or its receiver methods silently breaks the link with no compile error.
/// </summary>
public class ChartboostAdListener : MonoBehaviour {
	public bool debug = true;

	private static bool _instanceFound = false;
	void Awake()
	{
	  // This keeps any other instance of this Object persistent across Scene changes so that 
	  // Corotines within this Object won't prematurely die just because a Scene changed.
	  // This is not theonly way to have persistent Coroutines, it's just one way.
	  ChartboostAdAgent.RetainGameObject(ref ChartboostAdListener._instanceFound, this.gameObject);

	  // Let's try sessioning in the background as soon as the application starts!
	  ChartboostAd.Instance();
	}

	void OnEnable()
	{
	  ChartboostAdAgent.OnReceiveAdMoreApps += OnReceiveAdMoreApps;
	  ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReceiveAdMoreApps;
	  ChartboostAdAgent.OnPresentScreenMoreApps += OnPresentScreenMoreApps;
	  ChartboostAdAgent.OnDismissScreenMoreApps += OnDismissScreenMoreApps;

	  // Subscriptions are static events on the agent; every += here must have a matching -= in
	  // OnDisable, or a disabled or destroyed listener keeps receiving callbacks.
	  ChartboostAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
	  ChartboostAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
	  ChartboostAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
	  ChartboostAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;

	  ChartboostAdAgent.OnAdMoreAppsClicked += OnAdMoreAppsClicked;
	  ChartboostAdAgent.OnAdInterstitialClicked += OnAdInterstitialClicked;

	  ChartboostAdAgent.OnReceiveAdRewardedVideo += OnReceiveAdRewardedVideo;
	  ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo += OnFailedToReceiveAdRewardedVideo;
	  ChartboostAdAgent.OnPresentScreenRewardedVideo += OnPresentScreenRewardedVideo;
	  ChartboostAdAgent.OnDismissScreenRewardedVideo += OnDismissScreenRewardedVideo;
	  ChartboostAdAgent.OnAdRewardedVideoCompleted += OnAdRewardedVideoCompleted;
	  ChartboostAdAgent.OnAdRewardedVideoClicked += OnAdRewardedVideoClicked;
	}

	void OnDisable()
	{
	  ChartboostAdAgent.OnReceiveAdMoreApps -= OnReceiveAdMoreApps;
	  ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReceiveAdMoreApps;
	  ChartboostAdAgent.OnPresentScreenMoreApps -= OnPresentScreenMoreApps;
	  ChartboostAdAgent.OnDismissScreenMoreApps -= OnDismissScreenMoreApps;

	  ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
	  ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
	  ChartboostAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
	  ChartboostAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;

	  ChartboostAdAgent.OnAdMoreAppsClicked -= OnAdMoreAppsClicked;
	  ChartboostAdAgent.OnAdInterstitialClicked -= OnAdInterstitialClicked;

	  ChartboostAdAgent.OnReceiveAdRewardedVideo -= OnReceiveAdRewardedVideo;
	  ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo -= OnFailedToReceiveAdRewardedVideo;
	  ChartboostAdAgent.OnPresentScreenRewardedVideo -= OnPresentScreenRewardedVideo;
	  ChartboostAdAgent.OnDismissScreenRewardedVideo -= OnDismissScreenRewardedVideo;
	  ChartboostAdAgent.OnAdRewardedVideoCompleted -= OnAdRewardedVideoCompleted;
	  ChartboostAdAgent.OnAdRewardedVideoClicked -= OnAdRewardedVideoClicked;
	}

	// More Apps Listener Protocols

	/// <summary>
	/// Ons the receive ad more apps.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnReceiveAdMoreApps(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnReceiveAdMoreApps() Fired. Location: " + location);
	}

	/// <summary>
	/// Ons the failed to receive ad more apps.
	/// </summary>
	/// <param name="location">Location.</param>
	/// <param name="err">Err.</param>
	void OnFailedToReceiveAdMoreApps(string location, string err)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAdMoreApps() Fired. Location: " + location + ", Error: " + err);
	}

	/// <summary>
	/// Ons the present screen more apps.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnPresentScreenMoreApps(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnPresentScreenMoreApps() Fired. Location: " + location);
	}

	/// <summary>
	/// Ons the dismiss screen more apps.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnDismissScreenMoreApps(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnDismissScreenMoreApps() Fired. Location: " + location);
	  // GameObject.Find searches the whole scene on each call and returns only active objects;
	  // when "SessionVars" is absent or inactive the event is dropped without notice.
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
	    // SendMessage reports an error if no component on the object has a "ChartboostAdDismissed"
	    // method, since no SendMessageOptions is given.
	    okObject.SendMessage("ChartboostAdDismissed", location);
	  }
	}

	// Interstitial Listener Protocols

	/// <summary>
	/// Ons the receive ad interstitial.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnReceiveAdInterstitial(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnReceiveAdInterstitial() Fired. Location: " + location);
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
	    // Only the exact, case-sensitive location "TOUR_VIDEO" marks the video interstitial as
	    // available; any other location, including null, sets the plain interstitial flag instead.
	    if(location == "TOUR_VIDEO")
	    {
				okObject.SendMessage("SetcbVidIntAvail", true);
	    }
	    else
	    {
				okObject.SendMessage("SetcbIntAvail", true);		
			}
	  }
	}

	/// <summary>
	/// Ons the failed to receive ad interstitial.
	/// </summary>
	/// <param name="location">Location.</param>
	/// <param name="err">Err.</param>
	void OnFailedToReceiveAdInterstitial(string location, string err)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err);
	  // The lookup result goes unused here: a failed load sends nothing to the session object, so
	  // any availability flag set earlier stays as it was.
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
	  }
	}

	/// <summary>
	/// Ons the present screen interstitial.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnPresentScreenInterstitial(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnPresentScreenInterstitial() Fired. Location: " + location);
	}

	/// <summary>
	/// Ons the dismiss screen interstitial.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnDismissScreenInterstitial(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnDismissScreenInterstitial() Fired. Location: " + location);
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
	    okObject.SendMessage("ChartboostAdDismissed", location);
	  }
	  // This flag is written on every interstitial dismissal and never cleared here, so once set
	  // it stays 1 for the install's lifetime; it is kept whether or not "SessionVars" was found.
	  PlayerPrefs.SetInt("CB_DISMISSED_AT_SOME_POINT", 1);
	}

	/// <summary>
	/// Ons the ad more apps opened.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnAdMoreAppsClicked(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnAdMoreAppsClicked() Fired. Location: " + location);
	}

	/// <summary>
	/// Ons the ad interstitial opened.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnAdInterstitialClicked(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnAdInterstitialClicked() Fired. Location: " + location);
	}

	// Rewarded Video Protocols

	/// <summary>
	/// Ons the receive ad rewarded video.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnReceiveAdRewardedVideo(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnReceiveAdRewardedVideo() Fired. Location: " + location);
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
	    // Availability is flagged for any location; the location string is not passed on, so the
	    // receiver cannot tell rewarded slots apart.
	    okObject.SendMessage("SetcbRewVidAvail", true);
	  }
	}

	/// <summary>
	/// Ons the failed to receive ad rewarded video.
	/// </summary>
	/// <param name="location">Location.</param>
	/// <param name="err">Err.</param>
	void OnFailedToReceiveAdRewardedVideo(string location, string err)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnFailedToReceiveAdRewardedVideo() Fired. Location: " + location + ", Error: " + err);
	  // As with interstitials, failure leaves the rewarded-video availability flag untouched.
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
	  }
	}

	/// <summary>
	/// Ons the present screen rewarded video.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnPresentScreenRewardedVideo(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnPresentScreenRewardedVideo() Fired. Location: " + location);
	}

	/// <summary>
	/// Ons the dismiss screen rewarded video.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnDismissScreenRewardedVideo(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnDismissScreenRewardedVideo() Fired. Location: " + location);
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
	    okObject.SendMessage("ChartboostAdDismissed", location);
	  }
	}

	/// <summary>
	/// Ons the ad rewarded video completed.
	/// </summary>
	/// <param name="location">Location.</param>
	/// <param name="reward">Reward.</param>
	void OnAdRewardedVideoCompleted(string location, int reward)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnAdRewardedVideoCompleted() Fired. Location: " + location + ", reward: " + reward);
	  GameObject okObject = GameObject.Find("SessionVars");
	  if (okObject != null)
	  {
			// Only the reward amount is forwarded, not the location; a reward of zero or a
			// negative value is passed through unchecked.
			okObject.SendMessage("ChartBoostRewardedVidCompleted", reward);
	  }
	}

	/// <summary>
	/// Ons the ad rewarded video opened.
	/// </summary>
	/// <param name="location">Location.</param>
	void OnAdRewardedVideoClicked(string location)
	{
	  if (debug)
	    Debug.Log(this.GetType().ToString() + " - OnAdRewardedVideoClicked() Fired. Location: " + location);
	}
}
