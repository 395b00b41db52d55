using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: does the engine player's part. It lists the scenes, builds each one in code when it
/// is loaded (the menu scene at index 0, one small level for the levels), steps frames, gives input
/// and prints what the scripts did.
/// </summary>
static class Program
{
	static void Main()
	{
		List<string> scenes = new List<string> { "LM_Menu" };
		for (int i = 1; i <= 30; i++) scenes.Add("Level" + i.ToString("00"));
		Host.Reset(scenes);
		Host.SceneBuilder = index =>
		{
			if (index == 0) MenuScene.Build();
			else LevelScene.Build(index);
		};
		Host.LoadScene(0);
		MenuScene.Play();
		LevelScene.Play();
	}
}
