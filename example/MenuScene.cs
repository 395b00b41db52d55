using System;
using UnityEngine;

/// <summary>The menu scene ("LM_Menu"), built in code as the scene file would hold it.</summary>
public static class MenuScene
{
	public static void Build()
	{
	}

	/// <summary>Runs the menu as a player would and prints what it shows.</summary>
	public static void Play()
	{
	}
}
