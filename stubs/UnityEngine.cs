// Stand-in for the Unity engine, which cannot run here: only the part of UnityEngine that the
// listeners call (scene objects found by name, components woken and told by message, the log and
// PlayerPrefs), so that they build and run outside Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
	  /// <summary>Takes the object out of the scene and calls OnDisable on its components.</summary>
	  public static void Destroy(GameObject gameObject)
	  {
	    GameObject.scene.Remove(gameObject);
	    foreach (MonoBehaviour component in gameObject.components)
	      GameObject.Call(component, "OnDisable", null);
	  }
	}

	public class MonoBehaviour : Object
	{
	  public GameObject gameObject { get; internal set; }
	}

	public class GameObject : Object
	{
	  internal static readonly List<GameObject> scene = new List<GameObject>();
	  internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
	  public string name;

	  public GameObject(string name)
	  {
	    this.name = name;
	    scene.Add(this);
	  }

	  public static GameObject Find(string name)
	  {
	    return scene.Find(found => found.name == name);
	  }

	  /// <summary>Creates the component, then calls its Awake and, unless Awake destroyed the object, its OnEnable.</summary>
	  public T AddComponent<T>() where T : MonoBehaviour, new()
	  {
	    T component = new T();
	    component.gameObject = this;
	    components.Add(component);
	    Call(component, "Awake", null);
	    if (scene.Contains(this))
	      Call(component, "OnEnable", null);
	    return component;
	  }

	  /// <summary>Calls the method of that name on every component, with the value where the method takes one.</summary>
	  public void SendMessage(string methodName, object value = null)
	  {
	    bool received = false;
	    foreach (MonoBehaviour component in components)
	      received |= Call(component, methodName, value);
	    if (!received)
	      Debug.LogError("SendMessage " + methodName + " has no receiver!");
	  }

	  internal static bool Call(MonoBehaviour component, string methodName, object value)
	  {
	    MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	    if (method == null)
	      return false;
	    method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
	    return true;
	  }
	}

	public static class Debug
	{
	  public static void Log(object message)
	  {
	    Console.WriteLine(message);
	  }

	  public static void LogError(object message)
	  {
	    Console.Error.WriteLine(message);
	  }
	}

	public static class PlayerPrefs
	{
	  private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

	  public static void SetInt(string key, int value)
	  {
	    ints[key] = value;
	  }

	  public static int GetInt(string key, int defaultValue)
	  {
	    return ints.TryGetValue(key, out int value) ? value : defaultValue;
	  }
	}
}
