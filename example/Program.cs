// Plays the host's part: builds the scene, adds the listeners as Unity does, then raises the
// agents' callbacks read from standard input, one a line: its name, then its values.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

foreach (string name in args.Length > 0 ? args : new[] { "SessionVars", "WatchVideoButton" })
	new GameObject(name).AddComponent<Receiver>();
new GameObject("ChartboostAdListener").AddComponent<ChartboostAdListener>();
new GameObject("VungleAdListener").AddComponent<VungleAdListener>();

string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
	  continue;
	FieldInfo field = typeof(ChartboostAdAgent).GetField(words[0]) ?? typeof(VungleAdAgent).GetField(words[0]);
	if (field == null)
	{
	  Console.Error.WriteLine("Unknown ad event: " + words[0]);
	  continue;
	}
	Type[] types = field.FieldType.IsGenericType ? field.FieldType.GetGenericArguments() : Type.EmptyTypes;
	if (words.Length - 1 != types.Length)
	{
	  Console.Error.WriteLine(words[0] + " takes " + types.Length + " values, not " + (words.Length - 1));
	  continue;
	}
	object[] values = new object[types.Length];
	for (int i = 0; i < types.Length; i++)
	  values[i] = Convert.ChangeType(words[i + 1], types[i], CultureInfo.InvariantCulture);
	((Delegate)field.GetValue(null))?.DynamicInvoke(values);
}
Console.WriteLine("CB_DISMISSED_AT_SOME_POINT = " + PlayerPrefs.GetInt("CB_DISMISSED_AT_SOME_POINT", 0));

/// <summary>
/// Stands for the game's scene objects: prints each message that a listener sends to it.
/// </summary>
public class Receiver : MonoBehaviour {
	void SetcbIntAvail(bool value) { Print("SetcbIntAvail", value); }
	void SetcbVidIntAvail(bool value) { Print("SetcbVidIntAvail", value); }
	void SetcbRewVidAvail(bool value) { Print("SetcbRewVidAvail", value); }
	void ChartboostAdDismissed(string location) { Print("ChartboostAdDismissed", location); }
	void ChartBoostRewardedVidCompleted(int reward) { Print("ChartBoostRewardedVidCompleted", reward); }
	void AdComplete() { Print("AdComplete", ""); }

	void Print(string method, object value)
	{
	  Debug.Log(gameObject.name + " <- " + method + "(" + value + ")");
	}
}
