/*
 * Plays levels end to end through the host and checks the results in MainGame, the drawn text and
 * the saved prefs. Load resets the world, points PlayerPrefs at a new temp file, clears the
 * checkpoint start, sets the hardcore flag and lets the host load the level scene for one frame.
 * Tests then steer with Roll and Press, and send all three marbles into named triggers with Enter.
 * MainGame and MainMenuScript statics outlive a test, so the tests that change them set them back.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelPlayTests
{
	/// <summary>
	/// Path of the prefs file from the latest Load. It is reopened before reading what a finished
	/// level saved.
	/// </summary>
	static string s_strPrefs;

	// The example's level scene loaded as the host loads it, one frame run; the menu scene stays empty
	static MainGame Load(int level, bool hardcore = false)
	{
		World.Reset(level);
		s_strPrefs = Path.GetTempFileName();
		PlayerPrefs.UseFile(s_strPrefs);
		MainGame.m_bStartLevelFromCheckpoint = false;
		MainMenuScript.m_bHardcoreModeActive = hardcore;
		Host.SceneBuilder = i => { if (i > 0) LevelScene.Build(i); };
		Host.LoadScene(level);
		World.Frames(1);
		return MainGame.GetInstance();
	}

	static GameObject[] Marbles(MainGame g) { return new[] { g.m_PaperMarble, g.m_RubberMarble, g.m_MetalMarble }; }

	/// <summary>
	/// Sends a trigger enter from each of the three marbles into the object found by that name.
	/// </summary>
	static void Enter(MainGame g, string name)
	{
		GameObject target = GameObject.Find(name);
		foreach (GameObject m in Marbles(g)) Host.Trigger("Enter", m, target);
	}

	static void Press(string button, int frames = 1) { Host.PressButton(button); World.Frames(frames); }

	/// <summary>
	/// The axis goes back to 0 after the frames, so later steps start with no steering.
	/// </summary>
	static void Roll(int frames) { Host.SetAxis("Vertical", 1); World.Frames(frames); Host.SetAxis("Vertical", 0); }

	[Fact]
	public void LevelIsPlayedToItsEndAndTheMenuOpensWithTheTimeAndUnlockSaved()
	{
		MainGame g = Load(1);
		Assert.Same(g.m_PaperMarble, g.m_SelectedMarble);
		Roll(60);
		// After 60 frames only the selected paper marble moves, at 20 along z, while the rubber
		// marble stays at rest.
		Assert.Equal(20f, g.m_PaperMarble.rigidbody.velocity.z, 3);
		Assert.Equal(0f, g.m_RubberMarble.rigidbody.velocity.z);
		// The drawn timer reads 00:00.98, just under the 60 frames at 1/60 s each.
		Assert.Contains("00:00.98", Host.Drawn);
		Press("SwapMarbleUp");
		Assert.Same(g.m_RubberMarble, g.m_SelectedMarble);
		Enter(g, "Endpoint");
		World.Frames(1);
		// Reaching the endpoint loads scene 0 on the next frame. The saved time is about 1 s, and
		// level 2 is unlocked.
		Assert.Equal(0, Application.loadedLevel);
		PlayerPrefs.UseFile(s_strPrefs);
		Assert.InRange(PlayerPrefs.GetFloat("Level1Time"), 0.95f, 1.05f);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlocked"));
	}

	[Fact]
	public void SwapCyclesOnlyPresentMarblesAndOnlyWhileAllowed()
	{
		MainGame g = Load(1);
		// With rubber removed, swapping up from paper skips to metal and then wraps to paper.
		// Swapping down returns to metal, and nothing changes once m_bCanSwap is false.
		g.m_bRubberInLevel = false;
		Press("SwapMarbleUp");
		Assert.Same(g.m_MetalMarble, g.m_SelectedMarble);
		Press("SwapMarbleUp");
		Assert.Same(g.m_PaperMarble, g.m_SelectedMarble);
		Press("SwapMarbleDown");
		Assert.Same(g.m_MetalMarble, g.m_SelectedMarble);
		g.m_bCanSwap = false;
		Press("SwapMarbleDown");
		Assert.Same(g.m_MetalMarble, g.m_SelectedMarble);
	}

	[Fact]
	public void NoMoveWhileLockedAndPauseFreezesTimerAndSounds()
	{
		MainGame g = Load(1);
		g.m_bCanMove = false;
		// While m_bCanMove is false, steering leaves the marble at rest and the timer still waits
		// for the first move.
		Roll(10);
		Assert.Equal(Vector3.zero, g.m_PaperMarble.rigidbody.velocity);
		Assert.True(g.m_bStartTimerOnMove);
		g.m_bCanMove = true;
		Roll(10);
		Assert.True(g.m_PaperMarble.rigidbody.velocity.z > 0);
		AudioSource splash = g.m_2DSoundEffects["waterSplash"];
		splash.Play();
		// Pause holds the drawn time through 30 frames of steering and stops the playing splash
		// sound. A second Pause followed by 30 frames resumes both.
		Press("Pause");
		string strTime = Host.Drawn[0];
		Roll(30);
		Assert.Equal(strTime, Host.Drawn[0]);
		Assert.False(splash.isPlaying);
		Press("Pause", 30);
		Assert.True(splash.isPlaying);
		Assert.NotEqual(strTime, Host.Drawn[0]);
	}

	[Fact]
	public void MetalBoostRunsItsTimeThenCoolsDown()
	{
		MainGame g = Load(1);
		g.m_SelectedMarble = g.m_MetalMarble;
		Rigidbody body = g.m_MetalMarble.rigidbody;
		// Special pushes metal to 80 along z. The boost is still on after 48 frames and off after
		// 50. A press followed by 100 frames ends with no boost, and a press after 60 more frames
		// starts one again.
		Press("Special");
		Assert.True(g.m_bMetalIsBoosting);
		Assert.Equal(80f, body.velocity.z, 3);
		World.Frames(47);
		Assert.True(g.m_bMetalIsBoosting);
		World.Frames(2);
		Assert.False(g.m_bMetalIsBoosting);
		Press("Special", 100);
		Assert.False(g.m_bMetalIsBoosting);
		World.Frames(60);
		Press("Special");
		Assert.True(g.m_bMetalIsBoosting);
		// A tutorial ends the boost by zeroing its timer and stopping the marble: no push follows
		g.m_fMetalBoostTimer = 0;
		body.velocity = Vector3.zero;
		World.Frames(1);
		Assert.False(g.m_bMetalIsBoosting);
		Assert.Equal(Vector3.zero, body.velocity);
	}

	[Fact]
	public void PaperGrowsWhileHeldUntilACeilingContactShrinksItBack()
	{
		MainGame g = Load(1);
		// The ceiling sits at (-3,3,0), above the paper marble's start at x=-3.
		GameObject ceiling = World.Make("Ceiling", -3, 3, 0);
		ceiling.AddComponent<BoxCollider>();
		Host.HoldButton("Special", true);
		// Holding Special for 15 frames grows paper to about 1.5. A contact whose normal points
		// down stops the growth, and 30 frames later the scale is 1 and shrinking has finished.
		Press("Special", 15);
		Assert.True(g.m_bPaperIsGrowing);
		Assert.InRange(g.m_PaperMarble.transform.localScale.x, 1.45f, 1.55f);
		Host.Collide("Enter", g.m_PaperMarble, ceiling, new Vector3(0, -1, 0), Vector3.zero);
		Assert.False(g.m_bPaperIsGrowing);
		World.Frames(30);
		Assert.Equal(1f, g.m_PaperMarble.transform.localScale.x);
		Assert.False(g.m_bPaperIsShrinking);
	}

	[Fact]
	public void KilledMarbleRestartsTheLevelFromTheStartOrTheCheckpoint()
	{
		MainGame g = Load(1);
		g.m_PaperMarble.transform.position = new Vector3(-3, 1, 30);
		// A kill reloads the level within two frames, so the instance is fetched again. Without a
		// checkpoint, paper moves from z=30 back to its start at (-3,1,0).
		g.KillAMarble(MainGame.MarbleType.PAPER);
		World.Frames(2);
		g = MainGame.GetInstance();
		Assert.Equal(new Vector3(-3, 1, 0), g.m_PaperMarble.transform.position);
		// After the checkpoint, a kill yields a new MainGame whose marbles start at z=20, at x
		// values -3, 0 and 3.
		Enter(g, "Checkpoint");
		Assert.True(MainGame.m_bStartLevelFromCheckpoint);
		g.KillAMarble(MainGame.MarbleType.RUBBER);
		Assert.True(g.m_bRubberIsDead);
		World.Frames(2);
		MainGame g2 = MainGame.GetInstance();
		Assert.NotSame(g, g2);
		Assert.Equal(new Vector3(-3, 1, 20), g2.m_PaperMarble.transform.position);
		Assert.Equal(new Vector3(0, 1, 20), g2.m_RubberMarble.transform.position);
		Assert.Equal(new Vector3(3, 1, 20), g2.m_MetalMarble.transform.position);
		// The checkpoint flag is static and would otherwise carry into the next test.
		MainGame.m_bStartLevelFromCheckpoint = false;
	}

	[Fact]
	public void CompletionKeepsOnlyABetterTimeAndUnlocksByModeWithoutSkinsInTheDemo()
	{
		MainGame g = Load(1);
		// A stored 0.5 s beats the run of about 1 s, so the stored time is kept.
		PlayerPrefs.SetFloat("Level1Time", 0.5f);
		Roll(60);
		Enter(g, "Endpoint");
		World.Frames(1);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Level1Time"));
		// a hardcore win opens nothing in the demo
		g = Load(10, true);
		PlayerPrefs.SetFloat("Level10Time", 100);
		Roll(60);
		Enter(g, "Endpoint");
		World.Frames(1);
		// The static hardcore flag is cleared before the asserts, so a failing assert cannot leave
		// it set.
		MainMenuScript.m_bHardcoreModeActive = false;
		// The worse stored time of 100 is replaced, yet neither unlock key for level 11 and no
		// paper skin key is written.
		Assert.InRange(PlayerPrefs.GetFloat("Level10Time"), 0.95f, 1.05f);
		Assert.False(PlayerPrefs.HasKey("Level11UnlockedHC") || PlayerPrefs.HasKey("Level11Unlocked"));
		Assert.False(PlayerPrefs.HasKey("PaperSkin4"));
	}
}
