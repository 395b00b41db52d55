using System;
using UnityEngine;

/// <summary>One small level scene, built in code, used for every level index.</summary>
public static class LevelScene
{
	public static void Build(int index)
	{
	}

	/// <summary>Plays the loaded level to its end and prints each step.</summary>
	public static void Play()
	{
	}
}
