/*
 * Checks the tutorial scripts by building a bare level with Level, which also records the hint
 * zones and their boxes in shared static fields, then firing trigger messages at the script's
 * object through Host and stepping frames. Walk reads those statics to visit every zone in turn.
 * The remaining tests check what the scripts lock or unlock on MainGame, read through s_Game, and
 * what the modal hints draw and how they react to buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// The game of the level built last; each Level call replaces it.
	/// </summary>
	static MainGame s_Game;
	/// <summary>
	/// Zone and box names alternating, zone first, as passed to Level.
	/// </summary>
	static string[] s_Pairs;
	static Dictionary<string, GameObject> s_Boxes;
	static readonly string[] s_Paper1 = { "ShowPaperText", "PaperBox", "ShowAbilityText", "AbilityBox", "ShowWat3rText", "WaterBox" };
	static readonly string[] s_Metal1 = { "ShowBeginText", "BeginBox", "ShowAbilityText", "AbilityBox", "ShowBoostCoolText", "BoostCoolBox", "ShowTr4pDoorText", "Tr4pDoorBox" };

	/// <summary>A level with the rubber marble selected, the boxes the script finds (odd entries of
	/// zone/box pairs) and the script on an object of its own; Start runs on the next frame.</summary>
	static T Level<T>(params string[] pairs) where T : MonoBehaviour
	{
		World.Reset();
		// The checkpoint flag is static and lasts through World.Reset, so it is cleared here.
		// Tests that want it set do so after Level and before the first frame.
		MainGame.m_bStartLevelFromCheckpoint = false;
		s_Game = World.Add<MainGame>("MainGame");
		// The marble sits at (5, 1, 2), the position the follow checks compare against.
		s_Game.m_RubberMarble = World.Add<Rigidbody>("RubberMarble", 5, 1, 2).gameObject;
		s_Game.m_bRubberInLevel = true;
		s_Game.m_SelectedMarble = s_Game.m_RubberMarble;
		s_Game.m_MenuGUISkin = new GUISkin();
		World.Make("Endpoint");
		s_Pairs = pairs;
		s_Boxes = new Dictionary<string, GameObject>();
		// Starting at 1 and stepping by 2 takes only the box names; if a box name repeats, the
		// later object replaces the earlier one in the map.
		for (int i = 1; i < pairs.Length; i += 2) s_Boxes[pairs[i]] = World.Make(pairs[i]);
		T script = World.Add<T>("Tutorial");
		script.gameObject.AddComponent<SphereCollider>();
		return script;
	}

	static GameObject Zone(string name)
	{
		GameObject zone = World.Make("Trigger" + name + "Zone");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		return zone;
	}

	/// <summary>Boxes hidden at start; each zone shows its box and hides the timer while inside and
	/// undoes both on leaving. Only zones whose name holds unlock turn the special on, for good.</summary>
	static T Walk<T>(T script, string unlock = null) where T : MonoBehaviour
	{
		// Every box must be hidden once Start has run.
		World.Frames(1);
		foreach (GameObject box in s_Boxes.Values) Assert.False(box.active);
		for (int i = 0; i < s_Pairs.Length; i += 2)
		{
			// A plain substring match on the zone name, so "Ability" unlocks only in
			// ShowAbilityText of the paper and metal lists.
			bool bUnlock = unlock != null && s_Pairs[i].Contains(unlock);
			GameObject zone = Zone(s_Pairs[i]), box = s_Boxes[s_Pairs[i + 1]];
			// Cleared before each zone, so a true afterwards can only come from that zone.
			s_Game.m_bCanUseSpecial = false;
			// Enter and Stay are both sent before the frame, so a script may react to either one.
			Host.Trigger("Enter", script.gameObject, zone);
			Host.Trigger("Stay", script.gameObject, zone);
			World.Frames(1);
			Assert.True(box.active, s_Pairs[i]);
			Assert.False(s_Game.m_bShowLevelTimer, s_Pairs[i]);
			Assert.Equal(bUnlock, s_Game.m_bCanUseSpecial);
			Host.Trigger("Exit", script.gameObject, zone);
			World.Frames(1);
			Assert.False(box.active, s_Pairs[i]);
			Assert.True(s_Game.m_bShowLevelTimer, s_Pairs[i]);
			// The flag still matches after leaving, so an unlock is not taken back on exit.
			Assert.Equal(bUnlock, s_Game.m_bCanUseSpecial);
		}
		return script;
	}

	[Fact]
	public void EachHintShowsItsBoxInItsZone()
	{
		Walk(Level<RubberTutorial2>("ShowJumpText", "JumpBox"), "Jump");
		Walk(Level<RubberTutorial3>("ShowCamZoomText", "CamZoomBox", "ShowSpikeText", "HazardBox", "ShowDeathText", "DeathBox"));
		Walk(Level<RubberTutorial4>("ShowFireText", "FireBox"));
		Walk(Level<RubberTutorial5>("ShowCh3ckpointText", "CheckpointBox"));
		Walk(Level<RubberTutorial6>("ShowPhysicsText", "PhysicsBox", "ShowWat3rText", "WaterBox"));
		Walk(Level<PaperTutorial1>(s_Paper1), "Ability");
		Walk(Level<MetalTutorial1>(s_Metal1), "Ability");
		Walk(Level<MetalTutorial2>("ShowBuzzS4wText", "BuzzS4wBox", "ShowBeginText", "BeginBox", "ShowFenceText", "FenceBox", "ShowW4terText", "W4terBox"), "Begin");
		// Every level's marble is made at (5, 1, 2), so each two-marble script object must end up
		// there after Walk, moved onto the marble.
		Vector3 vMarble = s_Game.m_SelectedMarble.transform.position;
		Assert.Equal(vMarble, Walk(Level<TwoMarbleTutorial1>("ShowBeginText", "BeginBox", "ShowF4nText", "F4nBox", "ShowButt0nText", "Butt0nBox", "ShowLightEnoughText", "LightEnoughBox", "ShowCh3ckpointText", "Ch3ckpointBox"), "F4n").transform.position);
		Assert.Equal(vMarble, Walk(Level<TwoMarbleTutorial2>("ShowBeginText", "BeginBox")).transform.position);
		Assert.Equal(vMarble, Walk(Level<FatalAttraction>("ShowMagn3tBoostBox", "Magn3tBoostBox", "ShowMagn3tAttractOtherBox", "Magn3tAttractOtherBox", "ShowMagn3tDetachBox", "Magn3tDetachBox"), "Magn3t").transform.position);
		Assert.Equal(vMarble, Walk(Level<PerfectStrangers>("ShowEl3ctricText", "El3ctricBox"), "El3ctric").transform.position);
	}

	[Fact]
	public void RubberTutorial1LocksUntilTheCameraZone()
	{
		RubberTutorial1 tutorial = Level<RubberTutorial1>("ShowMoveControls", "WelcomeBox", "ShowCamControls", "CamBox", "ShowEndGoal", "EndBox");
		World.Frames(1);
		Assert.False(s_Game.m_bShowLevelTimer || s_Game.m_bCanSwap || s_Game.m_bCanMoveCamera || s_Game.m_bCanUseSpecial);
		// Turned back on by hand to show that the script clears them again on later frames, not
		// only in Start.
		s_Game.m_bCanMoveCamera = s_Game.m_bCanUseSpecial = true;
		World.Frames(1);
		Assert.False(s_Game.m_bCanMoveCamera || s_Game.m_bCanUseSpecial);
		Walk(tutorial);
		// With no unlock, walking all zones ends with the camera free but swapping still off.
		Assert.True(s_Game.m_bCanMoveCamera);
		Assert.False(s_Game.m_bCanSwap);
	}

	[Fact]
	public void SpecialsHeldOffUntilTheAbilityZoneUnlessFromCheckpoint()
	{
		for (int i = 0; i < 4; i++)
		{
			// The loop runs paper, metal, paper, metal, and the last two start from a checkpoint.
			bool bCheckpoint = i >= 2;
			if (i % 2 == 0) Level<PaperTutorial1>(s_Paper1);
			else Level<MetalTutorial1>(s_Metal1);
			// Set after Level, which clears it, and before the first frame so that Start sees it.
			MainGame.m_bStartLevelFromCheckpoint = bCheckpoint;
			World.Frames(1);
			Assert.Equal(bCheckpoint, s_Game.m_bCanUseSpecial);
			// Forced on to check that, without a checkpoint, the script turns the special off
			// again on the next frame.
			s_Game.m_bCanUseSpecial = true;
			World.Frames(1);
			Assert.Equal(bCheckpoint, s_Game.m_bCanUseSpecial);
		}
		// Cleared because the static flag would otherwise carry into other tests.
		MainGame.m_bStartLevelFromCheckpoint = false;
		Level<RubberTutorial2>("ShowJumpText", "JumpBox");
		World.Frames(1);
		Assert.False(s_Game.m_bCanUseSpecial);
	}

	[Fact]
	public void PaperTutorial2FreezesTheCrateOnTheLift()
	{
		PaperTutorial2 tutorial = Level<PaperTutorial2>("ShowHorWindText", "HorBox", "ShowCrat3Text", "CrateBox", "ShowVertWindText", "VertBox");
		tutorial.m_MovingCrate = World.Add<Rigidbody>("Crate", 0, 0, 0).gameObject;
		tutorial.m_MovingCrate.AddComponent<BoxCollider>();
		// The lift box is centred at height 10 with the default unit size, so it spans 9.5 to
		// 10.5.
		tutorial.m_EndLiftCollider = World.Add<BoxCollider>("EndLift", 0, 10, 0);
		Walk(tutorial);
		Assert.Equal(RigidbodyConstraints.None, tutorial.m_MovingCrate.rigidbody.constraints);
		// At 9.5 the crate's unit box reaches from 9 to 10, up into the lift's box.
		tutorial.m_MovingCrate.transform.position = new Vector3(0, 9.5f, 0);
		World.Frames(1);
		Assert.Equal(RigidbodyConstraints.FreezeAll, tutorial.m_MovingCrate.rigidbody.constraints);
	}

	[Fact]
	public void TeamTutorialsShowModalHintsAndFollowTheMarble()
	{
		// There are no zone pairs, so no boxes are made and Walk is not used.
		TeamTutorial1 tutorial = Level<TeamTutorial1>();
		tutorial.m_MarbleTriggerFollower = World.Make("Follower");
		GameObject go = tutorial.gameObject;
		World.Frames(1);
		Assert.False(s_Game.m_bShowLevelTimer);
		Assert.Equal(s_Game.m_SelectedMarble.transform.position, tutorial.m_MarbleTriggerFollower.transform.position);
		Host.Trigger("Stay", go, Zone("ShowBeginText"));
		World.Frames(1);
		Assert.Contains("Next", Host.Drawn);
		Assert.False(s_Game.m_bCanMove || s_Game.m_bCanSwap || s_Game.m_bCanMoveCamera || s_Game.m_bCanUseSpecial);
		// Two frames let the click be handled and the next hint be drawn.
		Host.ClickGUIButton("Next");
		World.Frames(2);
		Assert.True(s_Game.m_bCanSwap);
		Assert.Contains("Swap Marbles: Q and E", Host.Drawn);
		Assert.Equal(Color.black, s_Game.m_MenuGUISkin.label.normal.textColor);
		// Pressing swap while the swap hint shows ends the intro and gives back every control.
		Host.PressButton("SwapMarbleUp");
		World.Frames(1);
		Assert.DoesNotContain("Swap Marbles: Q and E", Host.Drawn);
		Assert.True(s_Game.m_bCanMove && s_Game.m_bCanMoveCamera && s_Game.m_bCanUseSpecial && s_Game.m_bShowLevelTimer);
		Rigidbody marble = s_Game.m_SelectedMarble.rigidbody;
		HashSet<string> drawn = new HashSet<string>();
		foreach (string hint in new[] { "ShowCrat3Text", "ShowEl3ctricText", "ShowW1ndText", "ShowCh3ckpointText", "ShowW1nd2Text", "ShowButt0nText", "ShowCrat3PushText" })
		{
			// Each hint starts with the marble moving right and boost off, so the test can see the
			// modal stop the marble and later restore boost.
			marble.velocity = Vector3.right;
			s_Game.m_bMetalCanBoost = false;
			Host.Trigger("Enter", go, Zone(hint));
			World.Frames(1);
			Assert.False(s_Game.m_bCanMove || s_Game.m_bCanSwap || s_Game.m_bShowLevelTimer, hint);
			Assert.Equal(2.0f, marble.drag);
			// Only the electric hint leaves the velocity as it was; every other hint zeroes it.
			Assert.Equal(hint == "ShowEl3ctricText" ? Vector3.right : Vector3.zero, marble.velocity);
			Assert.Single(Host.Drawn, "Okay");
			drawn.UnionWith(Host.Drawn);
			Host.ClickGUIButton("Okay");
			World.Frames(2);
			Assert.True(s_Game.m_bCanMove && s_Game.m_bCanSwap && s_Game.m_bShowLevelTimer && s_Game.m_bMetalCanBoost, hint);
			Assert.DoesNotContain("Okay", Host.Drawn);
			// Entering the same zone again must not block movement, so each hint shows once.
			Host.Trigger("Enter", go, Zone(hint));
			World.Frames(1);
			Assert.True(s_Game.m_bCanMove, hint);
		}
		// The seven modals together drew eight different strings, one of them Okay.
		Assert.Equal(8, drawn.Count);

		tutorial = Level<TeamTutorial1>();
		tutorial.m_MarbleTriggerFollower = World.Make("Follower");
		MainGame.m_bStartLevelFromCheckpoint = true;
		World.Frames(1);
		Host.Trigger("Stay", tutorial.gameObject, Zone("ShowBeginText"));
		World.Frames(1);
		// Cleared before the asserts so that a failing assert cannot leave it set for later tests.
		MainGame.m_bStartLevelFromCheckpoint = false;
		Assert.True(s_Game.m_bCanMove && s_Game.m_bShowLevelTimer);
		Assert.DoesNotContain("Next", Host.Drawn);

		// The second team tutorial must snap its follower onto the marble in the same way.
		TeamTutorial2 follow = Level<TeamTutorial2>();
		follow.m_MarbleTriggerFollower = World.Make("Follower");
		World.Frames(1);
		Assert.Equal(s_Game.m_SelectedMarble.transform.position, follow.m_MarbleTriggerFollower.transform.position);
	}
}
