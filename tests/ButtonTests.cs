/*
 * Runs the button scripts end to end in a level from CameraTests.Level, which calls World.Reset
 * first, so no test sees another's objects. Each test builds buttons, wires each controller to its
 * gate, wheel, fan, spike tiles or walls, rolls the rubber marble on and off with Host.Trigger,
 * and advances time with World.Frames. It then checks positions, angles, active flags and, for
 * camera pans, the input locks. Expected values are worked out from speeds per second and frame
 * counts at a 1/60 s step.
 */
using UnityEngine;
using Xunit;

public class ButtonTests
{
	/// <summary>
	/// The button gets a trigger BoxCollider, then BaseButtonScript, then the controller T, in that
	/// order. T is returned so the caller can set its target.
	/// </summary>
	static T Button<T>(string name) where T : Component
	{
		GameObject button = World.Make(name);
		button.AddComponent<BoxCollider>().isTrigger = true;
		button.AddComponent<BaseButtonScript>();
		return button.AddComponent<T>();
	}

	/// <summary>The rubber marble rolls onto ("Enter") or off ("Exit") the button.</summary>
	static void Touch(string phase, params Component[] buttons)
	{
		// Each button gets its own trigger event from the rubber marble, in argument order. The
		// marble comes from MainGame.GetInstance, so a level must already exist.
		foreach (Component b in buttons) Host.Trigger(phase, MainGame.GetInstance().m_RubberMarble, b.gameObject);
	}

	[Fact]
	public void MarbleOnButtonsSwitchesMoversRotatorsAndFans()
	{
		MainGame game = CameraTests.Level();
		MoveObjectOnX gate = World.Add<MoveObjectOnX>("Gate");
		// Inactive, so the gate's x changes only through the button. The high point of 100 keeps
		// it from reaching an end within the test.
		gate.bActive = false;
		gate.fHighPoint = 100;
		gate.fMoveSpeed = 6;
		SingleMoveXController x = Button<SingleMoveXController>("Button X");
		x.m_Object = gate.gameObject;
		SingleMoveZController z = Button<SingleMoveZController>("Button Z");
		MoveObjectOnZ mz = World.Add<MoveObjectOnZ>("Bridge");
		z.m_Object = mz.gameObject;
		SingleRotateXController rx = Button<SingleRotateXController>("Button RX");
		rx.m_Object = World.Make("Wheel X");
		RotateObjectOnX wheelX = rx.m_Object.AddComponent<RotateObjectOnX>();
		SingleRotateYController ry = Button<SingleRotateYController>("Button RY");
		ry.m_Object = World.Make("Wheel Y");
		RotateObjectOnY wheelY = ry.m_Object.AddComponent<RotateObjectOnY>();
		SingleRotateZController rz = Button<SingleRotateZController>("Button RZ");
		rz.m_Object = World.Make("Wheel Z");
		RotateObjectOnZ wheelZ = rz.m_Object.AddComponent<RotateObjectOnZ>();
		// These two wheels start on, so pressing turns them off. The X wheel starts off, so
		// pressing turns it on.
		ry.StartOff = rz.StartOff = false;
		SingleFanController f = Button<SingleFanController>("Button Fan");
		BaseFanScript fan = World.Add<BaseFanScript>("Fan");
		f.m_Fan = fan.gameObject;
		SingleFanControllerOFF fo = Button<SingleFanControllerOFF>("Button Fan Off");
		BaseFanScript fanOff = World.Add<BaseFanScript>("Fan Off");
		fo.m_Fan = fanOff.gameObject;
		// One frame lets every component start before the marble touches anything.
		World.Frames(1);
		Touch("Enter", x, z, rx, ry, rz, f, fo);
		World.Frames(10);
		// 0.1 a frame from the frame after the first ButtonPressed
		Assert.Equal(0.9f, gate.transform.position.x, 0.001f);
		// The order is bridge, wheel X, wheel Y, wheel Z, fan, off-button fan. The OFF
		// controller's fan reads false while the button is held.
		Assert.Equal(new bool[] { true, true, false, false, true, false }, new bool[] { mz.bActive, wheelX.bActive, wheelY.bActive, wheelZ.bActive, fan.m_bIsActive, fanOff.m_bIsActive });
		Touch("Exit", x, z, rx, ry, rz, f, fo);
		World.Frames(5);
		// Leaving stops the gate where it is, still at 0.9. Every flag below flips back.
		Assert.Equal(0.9f, gate.transform.position.x, 0.001f);
		Assert.Equal(new bool[] { false, false, true, true, false, true }, new bool[] { mz.bActive, wheelX.bActive, wheelY.bActive, wheelZ.bActive, fan.m_bIsActive, fanOff.m_bIsActive });
	}

	/// <summary>
	/// While locked, moving, swapping, the special and orbit following are all off, and the orbit
	/// targets the panned object. Unlocked, all are on and the orbit is back on the marble.
	/// </summary>
	static void Panning(MainGame game, GameObject target, bool bLocked)
	{
		MouseOrbit orbit = game.m_MainCamera.GetComponent<MouseOrbit>();
		Assert.Equal(new bool[] { !bLocked, !bLocked, !bLocked, !bLocked }, new bool[] { game.m_bCanMove, game.m_bCanSwap, game.m_bCanUseSpecial, orbit.m_bFollowMarble });
		Assert.Same(target.transform, orbit.target);
	}

	[Fact]
	public void CameraPansLockInputUntilTheirTimerEndsOrTheMarbleLeaves()
	{
		MainGame game = CameraTests.Level();
		GameObject marble = game.m_RubberMarble;
		SingleMoveXController x = Button<SingleMoveXController>("Button X");
		x.m_Object = World.Add<MoveObjectOnX>("Gate X").gameObject;
		SingleMoveYController y = Button<SingleMoveYController>("Button Y");
		y.m_Object = World.Add<MoveObjectOnY>("Gate Y").gameObject;
		SingleRotateZController z = Button<SingleRotateZController>("Button Z");
		z.m_Object = World.Add<RotateObjectOnZ>("Wheel Z").gameObject;
		SingleFanController f = Button<SingleFanController>("Button Fan"), f2 = Button<SingleFanController>("Button Fan 2");
		f.m_Fan = World.Add<BaseFanScript>("Fan").gameObject;
		f2.m_Fan = World.Add<BaseFanScript>("Fan 2").gameObject;
		x.m_bDoCameraPan = y.m_bDoCameraPan = z.m_bDoCameraPan = f.m_bDoCameraPan = f2.m_bDoCameraPan = true;
		World.Frames(1);
		// 1.8 real seconds, here at half speed
		Time.timeScale = 0.5f;
		Touch("Enter", x);
		// At 60 frames a second, 1.8 s is 108 frames, which lies between the checks at 100 and
		// 110.
		World.Frames(100);
		Panning(game, x.m_Object, true);
		World.Frames(10);
		Panning(game, marble, false);
		Touch("Exit", x);
		// Restores normal time, so the fan's pan below counts plain seconds.
		Time.timeScale = 1;
		// leaving ends the pan at once, and it does not run again
		LeaveMidPan(game, y.m_Object, y);
		// The Y button has already panned once, so pressing it again with Z gives the pan to Z's
		// wheel.
		LeaveMidPan(game, z.m_Object, y, z);
		Touch("Enter", z);
		World.Frames(1);
		Panning(game, marble, false);
		// the fan's pan counts 3 scaled seconds
		Touch("Enter", f);
		// Three seconds is 180 frames: still locked at 170 and free at 185.
		World.Frames(170);
		Panning(game, f.m_Fan, true);
		World.Frames(15);
		Panning(game, marble, false);
		LeaveMidPan(game, f2.m_Fan, f2);
	}

	/// <summary>
	/// Presses every given button, expects a locked pan on the target after 30 frames, and expects
	/// control back on the marble one frame after leaving.
	/// </summary>
	static void LeaveMidPan(MainGame game, GameObject target, params Component[] buttons)
	{
		Touch("Enter", buttons);
		World.Frames(30);
		Panning(game, target, true);
		Touch("Exit", buttons);
		World.Frames(1);
		Panning(game, game.m_RubberMarble, false);
	}

	/// <summary>
	/// The parent's name alone puts the tile in the on or the off group.
	/// </summary>
	static Transform Tile(string group)
	{
		Transform tile = World.Make("Spike Tile").transform;
		tile.parent = World.Make(group).transform;
		return tile;
	}

	/// <summary>
	/// eulerAngles reads 0 to 360, so a tile turned to -90 degrees reads 270.
	/// </summary>
	static void Angles(float a, Transform ta, float b, Transform tb)
	{
		Assert.Equal(a, ta.eulerAngles.z, 0.01f);
		Assert.Equal(b, tb.eulerAngles.z, 0.01f);
	}

	[Fact]
	public void SpikeTilesTurnOverWhileTheButtonIsHeldAndBackWhenLeft()
	{
		CameraTests.Level();
		Transform on = Tile("WaterOn_Spikes"), off = Tile("WaterOff_Spikes");
		QDSpikeButtonController spikes = Button<QDSpikeButtonController>("Button Spikes");
		// 60 degrees a second, stopping at 0 and 180
		World.Frames(200);
		Angles(180, on, 0, off);
		Touch("Enter", spikes);
		World.Frames(90);
		// 90 frames at 60 degrees a second is 90 degrees: the on tile goes 180 to 270, the off
		// tile 0 to -90, which reads 270.
		Angles(270, on, 270, off);
		World.Frames(110);
		// After 200 held frames both have hit their ends: on at 0 (360), off at 180.
		Angles(0, on, 180, off);
		Touch("Exit", spikes);
		World.Frames(200);
		Angles(180, on, 0, off);
	}

	[Fact]
	public void SharedButtonScriptTiltsItsFloorOrRunsTheLiftByItsName()
	{
		CameraTests.Level();
		Transform floor1 = World.Make("Sp1keFloor1").transform, floor2 = World.Make("Sp1keFloor2").transform;
		MoveObjectOnY lift = World.Add<MoveObjectOnY>("Lift Metal");
		lift.bActive = false;
		lift.fHighPoint = 100;
		TwoMarbles1Buttons first = Button<TwoMarbles1Buttons>("Button First Sp1kes");
		TwoMarbles1Buttons second = Button<TwoMarbles1Buttons>("Button Second Sp1kes");
		TwoMarbles1Buttons liftButton = Button<TwoMarbles1Buttons>("Button L1ft");
		World.Frames(1);
		Touch("Enter", first, second, liftButton);
		World.Frames(60);
		// At 60 degrees a second, floor 1 turns to -60 (300) and floor 2 to 60. After 60 more
		// frames both stop at 90 degrees.
		Angles(300, floor1, 60, floor2);
		Assert.Equal(5, lift.transform.position.y, 0.001f);
		World.Frames(60);
		Angles(270, floor1, 90, floor2);
		Touch("Exit", first, second, liftButton);
		World.Frames(60);
		// After leaving, the floors turn back 60 degrees in 60 frames and stay at 0. The lift
		// reads 10 rather than returning.
		Angles(330, floor1, 30, floor2);
		Assert.Equal(10, lift.transform.position.y, 0.001f);
		World.Frames(60);
		Angles(0, floor1, 0, floor2);
	}

	[Fact]
	public void TeamButtonSwingsBothWallsBetweenTheirEndsWhileHeld()
	{
		CameraTests.Level();
		TeamTutorialButtonScript walls = Button<TeamTutorialButtonScript>("Button Team");
		walls.m_LeftWall = World.Make("Left Wall", 400, 0, 0);
		walls.m_RightWall = World.Make("Right Wall", 360, 0, 0);
		World.Frames(1);
		Touch("Enter", walls);
		World.Frames(60);
		// Each wall moves 0.05 a frame, outward from 400 and 360: 3 units in 60 frames.
		Assert.Equal(403, walls.m_LeftWall.transform.position.x, 0.01f);
		Assert.Equal(357, walls.m_RightWall.transform.position.x, 0.01f);
		// the left wall turns at 404.1033 after 83 frames, the right at 356.1035 after 78
		World.Frames(60);
		// After 120 frames, the left wall has come back 37 frames' worth from its turn, and the
		// right 42.
		Assert.Equal(404.1033f - 37 * 0.05f, walls.m_LeftWall.transform.position.x, 0.01f);
		Assert.Equal(356.1035f + 42 * 0.05f, walls.m_RightWall.transform.position.x, 0.01f);
		Touch("Exit", walls);
		World.Frames(30);
		// After the marble leaves, the right wall stays where it was.
		Assert.Equal(356.1035f + 42 * 0.05f, walls.m_RightWall.transform.position.x, 0.01f);
	}
}
