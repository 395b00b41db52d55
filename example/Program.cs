using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: does the engine player's part. It lists the scenes, builds each one in code when it
/// is loaded, steps frames, gives input and prints what the scripts did.
/// </summary>
static class Program
{
	static void Main()
	{
		List<string> scenes = new List<string> { "LM_Menu" };
		for (int i = 1; i <= 30; i++) scenes.Add("Level" + i.ToString("00"));
		Host.Reset(scenes);

		GameObject platform = new GameObject("Platform");
		MoveObjectOnX mover = platform.AddComponent<MoveObjectOnX>();
		mover.fHighPoint = 2;
		mover.fMoveSpeed = 6;
		for (int frame = 0; frame < 45; frame += 15)
		{
			Host.Steps(15);
			Console.WriteLine("Platform at x = " + platform.transform.position.x.ToString("0.00"));
		}
	}
}
