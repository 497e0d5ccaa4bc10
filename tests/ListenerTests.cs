/*
 * Drives the listeners by calling the agents' static callback fields directly, then checks what
 * the Receiver objects printed into the captured console. The constructor resets both listeners'
 * private static flags by reflection, redirects Console.Out, then adds the two listeners and a
 * "SessionVars" receiver. Dispose destroys every object a test added and restores the console.
 * Parallel runs are off because the scene list, PlayerPrefs, the agent fields and Console.Out are
 * static state shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Joins the listeners as the host does: each test gets fresh listeners added through AddComponent,
/// a "SessionVars" receiver (the example's) in the scene, and the captured log.
/// </summary>
public class ListenerTests : IDisposable {
	private readonly List<GameObject> objects = new List<GameObject>();
	private readonly StringWriter log = new StringWriter();
	private readonly TextWriter console = Console.Out;
	private readonly ChartboostAdListener chartboost;

	public ListenerTests()
	{
	  // The flag is reset so that the listener added below counts as the first one; left true from
	  // an earlier test, RetainGameObject would destroy it.
	  typeof(ChartboostAdListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	  typeof(VungleAdListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	  Console.SetOut(log);
	  chartboost = Add<ChartboostAdListener>("ChartboostAdListener");
	  Add<VungleAdListener>("VungleAdListener");
	  Add<Receiver>("SessionVars");
	}

	public void Dispose()
	{
	  // Destroy takes each object out of the shared static scene and calls OnDisable on its
	  // components, so the next test does not find this test's objects by name.
	  foreach (GameObject gameObject in objects)
	    GameObject.Destroy(gameObject);
	  Console.SetOut(console);
	}

	private T Add<T>(string name) where T : MonoBehaviour, new()
	{
	  GameObject gameObject = new GameObject(name);
	  objects.Add(gameObject);
	  return gameObject.AddComponent<T>();
	}

	/// <summary>The lines logged since the last call.</summary>
	private string[] Lines()
	{
	  // Console.WriteLine ends each line with Environment.NewLine, and RemoveEmptyEntries drops
	  // the empty piece after the last one. Clearing the buffer makes the next call return only
	  // newer lines.
	  string[] lines = log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	  log.GetStringBuilder().Clear();
	  return lines;
	}

	/// <summary>The messages that reached scene objects since the last call.</summary>
	private string[] Sent()
	{
	  // Receiver.Print writes "name <- method(value)", so this filter keeps delivered messages and
	  // drops every other log line.
	  return Array.FindAll(Lines(), line => line.Contains(" <- "));
	}

	[Fact]
	public void InterstitialLoadedFlagsVideoOnlyForTourVideo()
	{
	  ChartboostAdAgent.OnReceiveAdInterstitial("TOUR_VIDEO");
	  Assert.Equal(new[] { "SessionVars <- SetcbVidIntAvail(True)" }, Sent());
	  // The match on "TOUR_VIDEO" is case-sensitive: the lower-case location falls through to the
	  // plain interstitial flag.
	  ChartboostAdAgent.OnReceiveAdInterstitial("tour_video");
	  Assert.Equal(new[] { "SessionVars <- SetcbIntAvail(True)" }, Sent());
	}

	[Fact]
	public void InterstitialDismissedTellsSessionAndSetsFlagEvenWithoutSession()
	{
	  // With SessionVars gone, the dismissal must still set the PlayerPrefs flag to 1 and print
	  // nothing.
	  GameObject.Destroy(GameObject.Find("SessionVars"));
	  ChartboostAdAgent.OnDismissScreenInterstitial("Default");
	  Assert.Equal(1, PlayerPrefs.GetInt("CB_DISMISSED_AT_SOME_POINT", 0));
	  Assert.Empty(Sent());
	  Add<Receiver>("SessionVars");
	  ChartboostAdAgent.OnDismissScreenInterstitial("Main");
	  Assert.Equal(new[] { "SessionVars <- ChartboostAdDismissed(Main)" }, Sent());
	}

	[Fact]
	public void MoreAppsAndRewardedVideoDismissedTellSession()
	{
	  ChartboostAdAgent.OnDismissScreenMoreApps("MoreApps");
	  Assert.Equal(new[] { "SessionVars <- ChartboostAdDismissed(MoreApps)" }, Sent());
	  ChartboostAdAgent.OnDismissScreenRewardedVideo("Reward");
	  Assert.Equal(new[] { "SessionVars <- ChartboostAdDismissed(Reward)" }, Sent());
	}

	[Fact]
	public void RewardedVideoLoadedAndCompletedTellSession()
	{
	  ChartboostAdAgent.OnReceiveAdRewardedVideo("Default");
	  Assert.Equal(new[] { "SessionVars <- SetcbRewVidAvail(True)" }, Sent());
	  // The reward amount, 25 here, is expected to reach the receiver unchanged, while the
	  // location is not sent.
	  ChartboostAdAgent.OnAdRewardedVideoCompleted("Default", 25);
	  Assert.Equal(new[] { "SessionVars <- ChartBoostRewardedVidCompleted(25)" }, Sent());
	}

	[Fact]
	public void LogOnlyEventsLogWhenDebugAndSendNothing()
	{
	  // Each name must match the start of the logged line, so a renamed callback needs its name
	  // changed here too.
	  var events = new (string Name, Action Raise)[] {
	    ("OnReceiveAdMoreApps", () => ChartboostAdAgent.OnReceiveAdMoreApps("Spot")),
	    ("OnFailedToReceiveAdMoreApps", () => ChartboostAdAgent.OnFailedToReceiveAdMoreApps("Spot", "err")),
	    ("OnPresentScreenMoreApps", () => ChartboostAdAgent.OnPresentScreenMoreApps("Spot")),
	    ("OnFailedToReceiveAdInterstitial", () => ChartboostAdAgent.OnFailedToReceiveAdInterstitial("Spot", "err")),
	    ("OnPresentScreenInterstitial", () => ChartboostAdAgent.OnPresentScreenInterstitial("Spot")),
	    ("OnAdMoreAppsClicked", () => ChartboostAdAgent.OnAdMoreAppsClicked("Spot")),
	    ("OnAdInterstitialClicked", () => ChartboostAdAgent.OnAdInterstitialClicked("Spot")),
	    ("OnFailedToReceiveAdRewardedVideo", () => ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo("Spot", "err")),
	    ("OnPresentScreenRewardedVideo", () => ChartboostAdAgent.OnPresentScreenRewardedVideo("Spot")),
	    ("OnAdRewardedVideoClicked", () => ChartboostAdAgent.OnAdRewardedVideoClicked("Spot")),
	  };
	  foreach (var ev in events)
	  {
	    ev.Raise();
	    string[] lines = Lines();
	    Assert.Single(lines);
	    Assert.StartsWith("ChartboostAdListener - " + ev.Name + "() Fired. Location: Spot", lines[0]);
	  }
	  // With debug off, the same ten events must log nothing at all.
	  chartboost.debug = false;
	  foreach (var ev in events)
	    ev.Raise();
	  Assert.Empty(Lines());
	}

	[Fact]
	public void CompletedAdViewCompletesFirstReceiverFoundOnly()
	{
	  string[] receivers = { "WatchVideoButton", "GameResults", "CoachRewardBox" };
	  foreach (string name in receivers)
	    Add<Receiver>(name);
	  // Three of thirty seconds watched and not completed sends nothing.
	  VungleAdAgent.OnAdViewed(3f, 30f, false);
	  Assert.Empty(Sent());
	  foreach (string name in receivers)
	  {
	    // The receivers are expected to be served in the order listed. Destroying each one after
	    // its AdComplete exposes the next, and once all three are gone nothing is sent.
	    VungleAdAgent.OnAdViewed(30f, 30f, true);
	    Assert.Equal(new[] { name + " <- AdComplete()" }, Sent());
	    GameObject.Destroy(GameObject.Find(name));
	  }
	  VungleAdAgent.OnAdViewed(30f, 30f, true);
	  Assert.Empty(Sent());
	}

	[Fact]
	public void SecondListenerIsDestroyedAndDestroyedListenersLeaveNoCallback()
	{
	  // The flags are already set by the first listeners, so these second objects are expected to
	  // be destroyed at once.
	  Add<ChartboostAdListener>("SecondChartboost");
	  Add<VungleAdListener>("SecondVungle");
	  Assert.Null(GameObject.Find("SecondChartboost"));
	  Assert.Null(GameObject.Find("SecondVungle"));
	  Add<Receiver>("WatchVideoButton");
	  ChartboostAdAgent.OnReceiveAdRewardedVideo("Default");
	  VungleAdAgent.OnAdViewed(30f, 30f, true);
	  // The first listeners must still answer after the second ones are destroyed.
	  Assert.Equal(new[] { "SessionVars <- SetcbRewVidAvail(True)", "WatchVideoButton <- AdComplete()" }, Sent());
	  GameObject.Destroy(GameObject.Find("ChartboostAdListener"));
	  GameObject.Destroy(GameObject.Find("VungleAdListener"));
	  // After the remaining listeners are destroyed, every public static callback field on both
	  // agents must be null.
	  foreach (Type agent in new[] { typeof(ChartboostAdAgent), typeof(VungleAdAgent) })
	    foreach (FieldInfo field in agent.GetFields(BindingFlags.Public | BindingFlags.Static))
	      Assert.True(field.GetValue(null) == null, agent.Name + "." + field.Name + " still holds a callback");
	}
}
