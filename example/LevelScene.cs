/*
 * Builds the one small level used for every level index, then plays it through from the menu's
 * level click to the return to the menu. Build makes the manager, three marbles, two cameras, a
 * ground box and two trigger boxes, and hands them to MainGame's fields. SoundsAndEffects hangs
 * named audio and particle children under the manager, where MainGame looks them up. Play steps
 * frames, rolls and swaps marbles through the axes and the swap button, sends each marble into the
 * endpoint, and reads back the best time and unlock key that MainGame's LevelComplete saves.
 */
using System;
using UnityEngine;

/// <summary>One small level scene, built in code, used for every level index.</summary>
public static class LevelScene
{
	/// <summary>
	/// Each name becomes a child called the name plus "Sound" whose clip carries the bare name,
	/// because MainGame keys its 2D sounds by clip name, not by object name.
	/// </summary>
	static readonly string[] s_Sounds = { "wind", "fire", "electric", "crateHit", "rubberLand", "buttonRelease", "buttonPress",
		"waterSplash", "checkpointAll", "checkpointOne", "woodFenceBreak", "trapDoorOpen", "marbleHit", "objectHit" };
	/// <summary>
	/// These children keep the bare name, since MainGame keys particle systems by object name.
	/// </summary>
	static readonly string[] s_Effects = { "ElectricBall", "Thunderbolt", "waterSplashUp",
		"CheckpointEffect_Paper", "CheckpointEffect_Rubber", "CheckpointEffect_Metal" };

	/// <summary>Three marbles on a floor, a checkpoint half way and the endpoint at the far end.</summary>
	public static void Build(int index)
	{
		// The manager comes first in the scene, so the marbles' own scripts (the velocity caps) run after its push
		GameObject root = new GameObject("MainGame");
		MainGame game = root.AddComponent<MainGame>();
		// The marbles sit at x -3, 0 and 3 on z 0, the same x offsets the checkpoint restores them
		// to at z 20.
		GameObject paper = Marble("Paper Marble", -3);
		GameObject rubber = Marble("Rubber Marble", 0);
		GameObject metal = Marble("Metal Marble", 3);

		GameObject mainCam = new GameObject("Main Camera");
		mainCam.tag = "MainCamera";
		mainCam.AddComponent<Camera>();
		mainCam.AddComponent<MouseOrbit>();
		// A bare object with no rotation, so its forward is +z and its right is +x; MainGame
		// pushes the marble along these, so Vertical 1 rolls toward the checkpoint and the
		// endpoint.
		GameObject followCam = new GameObject("MarbleFollowCam");

		// The ground spans x -10 to 10, z -10 to 50 and y -1 to 0, so its top face lies at y 0
		// under the marbles and both triggers.
		Box("Ground", new Vector3(0, -0.5f, 20), new Vector3(20, 1, 60), false);
		// A trigger 12 wide and 2 deep, spanning z 19 to 21 across the path of all three marbles.
		GameObject checkpoint = Box("Checkpoint", new Vector3(0, 1, 20), new Vector3(12, 4, 2), true);
		checkpoint.tag = "Checkpoint";
		Checkpoint cp = checkpoint.AddComponent<Checkpoint>();
		cp.m_PaperPosOnRestart = new Vector3(-3, 1, 20);
		cp.m_RubberPosOnRestart = new Vector3(0, 1, 20);
		cp.m_MetalPosOnRestart = new Vector3(3, 1, 20);
		// The endpoint trigger spans z 38 to 42; Play sends the marbles into it directly rather
		// than rolling them there.
		Box("Endpoint", new Vector3(0, 1, 40), new Vector3(12, 4, 4), true);

		game.m_PaperMarble = paper;
		game.m_RubberMarble = rubber;
		game.m_MetalMarble = metal;
		// With all three in the level, SwapMarble cycles through all three and the completion
		// check waits for each to be at the end.
		game.m_bPaperInLevel = game.m_bRubberInLevel = game.m_bMetalInLevel = true;
		game.m_MainCamera = mainCam;
		game.m_MarbleFollowCam = followCam;
		game.m_MenuGUISkin = new GUISkin();
		game.m_fCurrentLevelLowPoint = -20;
		SoundsAndEffects(root);
	}

	/// <summary>The level's 2D sounds and effects, under the manager, which finds them by clip and object name.</summary>
	public static void SoundsAndEffects(GameObject root)
	{
		foreach (string clip in s_Sounds)
		{
			AudioSource source = Child(root, clip + "Sound").AddComponent<AudioSource>();
			source.clip = new AudioClip { name = clip, length = 1 };
			source.volume = 0.5f;
			// Only the three ambient clips loop; the rest are one-shots.
			source.loop = clip == "wind" || clip == "fire" || clip == "electric";
		}
		foreach (string effect in s_Effects)
		{
			ParticleSystem system = Child(root, effect).AddComponent<ParticleSystem>();
			system.loop = effect == "ElectricBall";
			system.duration = 2;
		}
		// A legacy emitter rather than a particle system, so MainGame files it under
		// m_ParticleEffects.
		Child(root, "waterSplashMedium").AddComponent<ParticleEmitter>();
	}

	static GameObject Marble(string name, float x)
	{
		GameObject marble = new GameObject(name);
		marble.transform.position = new Vector3(x, 1, 0);
		marble.AddComponent<SphereCollider>();
		marble.AddComponent<Rigidbody>();
		MeshRenderer r = marble.AddComponent<MeshRenderer>();
		// The outline width is 0.005 here, against 0.002 on the menu's skins.
		r.material = new Material(Shader.Find("Outlined/Silhouetted Diffuse"));
		r.material.SetFloat("_Outline", 0.005f);
		r.material.SetColor("_OutlineColor", Color.black);
		marble.AddComponent<Glow>();
		marble.AddComponent<MarbleOnCollision>();
		marble.AddComponent<CapMarbleVelocity>();
		return marble;
	}

	static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		BoxCollider c = box.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return box;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>Plays the loaded level to its end and prints each step.</summary>
	public static void Play()
	{
		// A level load asked for by the menu's level button may still be pending; one step lets it
		// happen.
		if (Host.PendingLevel >= 0) Host.Steps(1);
		if (Application.loadedLevel != 1)
		{
			Console.WriteLine("Level 1 was not opened from the menu; loading it directly.");
			Host.LoadScene(1);
		}
		Host.Steps(1);
		MainGame game = MainGame.GetInstance();
		// MainGame writes this key as "Level" plus the loaded scene index plus "Time", so it holds
		// level 1's best; 0 means none yet.
		float fBefore = PlayerPrefs.GetFloat("Level1Time", 0);
		Console.WriteLine("Level 1 (" + Application.loadedLevel + ") loaded: selected " + game.m_SelectedMarble.name
			+ "; best time so far " + (fBefore > 0 ? MainMenuScript.FormatLevelTime(fBefore) : "none"));

		// With paper selected, SwapMarbleUp steps to rubber and then to metal, so each marble gets
		// one roll.
		Roll(game, "Vertical", 1, 45);
		Host.PressButton("SwapMarbleUp");
		Host.Steps(1);
		Console.WriteLine("SwapMarbleUp: selected " + game.m_SelectedMarble.name);
		Roll(game, "Horizontal", 1, 30);
		Host.PressButton("SwapMarbleUp");
		Host.Steps(1);
		Console.WriteLine("SwapMarbleUp: selected " + game.m_SelectedMarble.name);
		Roll(game, "Vertical", 1, 30);
		Console.WriteLine("Level timer shows " + string.Join(", ", Host.Drawn));

		GameObject endpoint = GameObject.Find("Endpoint");
		// Once all three at-end flags are set, MainGame's next Update runs LevelComplete, which
		// saves the time and the unlock and loads scene 0.
		foreach (GameObject marble in new[] { game.m_PaperMarble, game.m_RubberMarble, game.m_MetalMarble })
		{
			Host.Trigger("Enter", marble, endpoint);
			Console.WriteLine(marble.name + " enters the Endpoint (at end: paper " + game.m_bPaperAtEnd + ", rubber "
				+ game.m_bRubberAtEnd + ", metal " + game.m_bMetalAtEnd + ")");
			Host.Steps(1);
		}
		// With hardcore off, LevelComplete's unlock key for level 1 is "Level" plus 2 plus
		// "Unlocked", read below as Level2Unlocked.
		float fBest = PlayerPrefs.GetFloat("Level1Time", 0);
		Console.WriteLine("Level complete; now in scene " + Application.loadedLevel + " (" + (Application.loadedLevel == 0 ? "the menu" : "a level")
			+ "). Saved: Level1Time " + MainMenuScript.FormatLevelTime(fBest) + ", Level2Unlocked " + PlayerPrefs.GetInt("Level2Unlocked", 0));

		Host.Steps(2);
		Console.WriteLine("Menu reopened on level select: " + MainMenuScript.m_bOnLevelSelectMenu);
		Console.WriteLine("Level 1's best time in the menu: " + MenuBestTime("Hello World"));
	}

	static void Roll(MainGame game, string axis, float value, int frames)
	{
		// The axis is zeroed after the run so that later steps do not keep pushing.
		Host.SetAxis(axis, value);
		Host.Steps(frames);
		Host.SetAxis(axis, 0);
		Vector3 v = game.m_SelectedMarble.rigidbody.velocity;
		Console.WriteLine(axis + " " + value + " for " + frames + " frames rolls " + game.m_SelectedMarble.name
			+ ": velocity (" + v.x.ToString("0.0") + ", " + v.y.ToString("0.0") + ", " + v.z.ToString("0.0") + ")");
	}

	/// <summary>The best-time label beside the level name on the menu's level button.</summary>
	static string MenuBestTime(string levelName)
	{
		// Matches on the name label's text because every cloned level button has children with the
		// same names; the time label is then found as a sibling under the same button.
		foreach (GameObject go in Host.Objects)
		{
			UILabel name = go.GetComponent<UILabel>();
			if (name == null || go.name != "LabelLevelName" || name.text != levelName) continue;
			Transform label = go.transform.parent.FindChild("LabelLevelTime");
			if (label != null) return label.GetComponent<UILabel>().text;
		}
		return "(no level button in the menu scene)";
	}
}
