using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene; Make builds the few objects a job needs.</summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest() { Host.Reset(); }
	public void Dispose() { Host.Reset(); }

	protected static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0, Transform parent = null)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>A GUITexture at the screen's corner covering the given pixel rect.</summary>
	protected static GUITexture Button(string name, float x, float y, float w = 40, float h = 40, string tag = "Untagged")
	{
		var g = Make(name, tag);
		var t = g.AddComponent<GUITexture>();
		t.pixelInset = new Rect(x, y, w, h);
		return t;
	}

	/// <summary>An Animation on the object holding these clips, each 1 s long.</summary>
	protected static Animation Clips(GameObject g, params string[] names)
	{
		var a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
		foreach (string n in names) Host.AddClip(a, n);
		return a;
	}

	protected static int Pref(string key) => PlayerPrefs.GetInt(key);

	/// <summary>A script's own field, whatever its access, as a scene or the script itself sets it.</summary>
	protected static T Field<T>(object o, string name) => (T) Find(o, name).GetValue(o);
	protected static void SetField(object o, string name, object value) => Find(o, name).SetValue(o, value);
	static FieldInfo Find(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}
}
