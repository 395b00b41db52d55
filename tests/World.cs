using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's scene, time and input are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the few objects a test needs and steps frames, as the engine's player would.</summary>
static class World
{
	public static readonly string[] Scenes = SceneNames();

	static string[] SceneNames()
	{
		List<string> names = new List<string> { "LM_Menu" };
		for (int i = 1; i <= 30; i++) names.Add("Level" + i.ToString("00"));
		return names.ToArray();
	}

	/// <summary>An empty scene at time zero, with fresh preferences in a file of their own.</summary>
	public static void Reset(int level = 1)
	{
		Host.Reset(Scenes);
		Host.SceneBuilder = null;
		Host.LoadScene(level);
		PlayerPrefs.UseFile(Path.GetTempFileName());
	}

	public static GameObject Make(string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Make(name, x, y, z).AddComponent<T>();
	}

	public static void Frames(int count) { Host.Steps(count); }

	public static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.x + ", " + actual.y + ", " + actual.z);
	}
}
