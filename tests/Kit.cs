using System;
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
}
