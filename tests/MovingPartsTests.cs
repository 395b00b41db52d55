/*
 * Drives platforms, rotators, spinners, flippers and a shaker frame by frame through World, and
 * checks their transforms against values worked out from their speeds. Each test starts from
 * World.Reset, sets the public tuning fields before the first frame, then alternates World.Frames
 * with position or angle checks. Pausing goes through the shared MainGame instance's m_bIsPaused
 * flag, and Time.timeScale separates scaled timing from real-second timing.
 */
using UnityEngine;
using Xunit;

public class MovingPartsTests
{
	/// <summary>
	/// World-space Euler angles come back in the 0..360 range, so a turn to -35 degrees reads as
	/// 325.
	/// </summary>
	static Vector3 Angles(Component c) { return c.transform.eulerAngles; }

	[Fact]
	public void MoversPingPongPausingInRealSecondsAndFreezeWhilePausedOrInactive()
	{
		World.Reset();
		GameObject go = World.Make("Platform");
		MoveObjectOnX mx = go.AddComponent<MoveObjectOnX>();
		MoveObjectOnY my = go.AddComponent<MoveObjectOnY>();
		MoveObjectOnZ mz = go.AddComponent<MoveObjectOnZ>();
		mx.fHighPoint = my.fHighPoint = 1.05f;
		mz.fLowPoint = -1.05f;
		// The z mover starts backwards toward its low end, so its coordinate mirrors the x and y
		// ones throughout.
		mz.initialDirForward = false;
		mx.fMoveSpeed = my.fMoveSpeed = mz.fMoveSpeed = 12;
		mx.fPauseTime = my.fPauseTime = mz.fPauseTime = 0.5f;
		// At this scale each frame moves 12 × 0.5 / 60 = 0.1.
		Time.timeScale = 0.5f;
		// 0.1 a frame out past the end, then held there 0.5 real seconds: 30 frames, not 60
		World.Frames(39);
		World.Near(new Vector3(1.1f, 1.1f, -1.1f), go.transform.position);
		World.Frames(5);
		World.Near(new Vector3(0.65f, 0.65f, -0.65f), go.transform.position);
		MainGame.GetInstance().m_bIsPaused = true;
		World.Frames(5);
		World.Near(new Vector3(0.65f, 0.65f, -0.65f), go.transform.position);
		MainGame.GetInstance().m_bIsPaused = false;
		// Deactivating only the x mover leaves x at 0.65, while y and z move 0.5 over the next
		// five frames.
		mx.bActive = false;
		World.Frames(5);
		World.Near(new Vector3(0.65f, 0.15f, -0.15f), go.transform.position);
		// Two frames take y from 0.15 through 0.05 to -0.05, past the low end, and the third frame
		// is held.
		World.Frames(3);
		// below the low end the pause starts again
		World.Near(new Vector3(0.65f, -0.05f, 0.05f), go.transform.position);
	}

	[Fact]
	public void RotatorsCorrectTheirOvershootAndReverse()
	{
		World.Reset();
		RotateObjectOnX rx = World.Add<RotateObjectOnX>("X");
		RotateObjectOnY ry = World.Add<RotateObjectOnY>("Y");
		RotateObjectOnZ rz = World.Add<RotateObjectOnZ>("Z");
		rx.fLowPoint = ry.fLowPoint = rz.fLowPoint = 30;
		rx.fHighPoint = ry.fHighPoint = rz.fHighPoint = 330;
		// 420 degrees a second over a sixtieth of a second is the 7 degrees a frame the checks
		// use.
		rx.fMoveSpeed = ry.fMoveSpeed = rz.fMoveSpeed = 420;
		rx.initialDirClockwise = false;
		// Row i holds the angles after frame i + 1, with one column per rotator, each on its own
		// axis.
		float[,] a = new float[15, 3];
		for (int i = 0; i < 15; i++)
		{
			World.Frames(1);
			a[i, 0] = Angles(rx).x;
			a[i, 1] = Angles(ry).y;
			a[i, 2] = Angles(rz).z;
		}
		// 7 degrees a frame: past 30 to 35, then set back to 30 and turned the other way
		Assert.Equal(325, a[4, 0], 0.01f);
		// The x rotator starts counter-clockwise, 0, 353, … 325 on frame five, which is past 330;
		// on frame six it is put back at 330 and steps on to 337.
		Assert.Equal(337, a[5, 0], 0.01f);
		// It then climbs to 33 on frame fourteen, past 30, and on frame fifteen is set to 30 and
		// stepped back to 23.
		Assert.Equal(23, a[14, 0], 0.01f);
		for (int k = 1; k < 3; k++)
		{
			// The clockwise ones reach 35 on frame five, are reset to 30 and reversed to 23, then
			// fall through 0 to 327 before 330 turns them to 337.
			Assert.Equal(35, a[4, k], 0.01f);
			Assert.Equal(23, a[5, k], 0.01f);
			Assert.Equal(327, a[13, k], 0.01f);
			Assert.Equal(337, a[14, k], 0.01f);
		}
		MainGame.GetInstance().m_bIsPaused = true;
		World.Frames(3);
		Assert.Equal(a[14, 2], Angles(rz).z, 0.01f);
	}

	[Fact]
	public void SpinnersTurnAtTheirRatesAndDecorationsFreezeWhilePaused()
	{
		World.Reset();
		rotater rot = World.Add<rotater>("Decoration");
		// The xSpeed turn shows up about the y axis in the checks below.
		rot.xSpeed = 60;
		rot.ySpeed = rot.zSpeed = 0;
		SawRotator saw = World.Add<SawRotator>("Saw");
		saw.speed = 60;
		CFX_AutoRotate auto = World.Add<CFX_AutoRotate>("Effect");
		auto.transform.eulerAngles = new Vector3(0, 0, 90);
		auto.rotation = new Vector3(0, 60, 0);
		auto.space = Space.World;
		Time.timeScale = 0.5f;
		// Sixty frames are one real second but half a scaled one, so the scaled turns reach 30
		// degrees and the saw reaches 60.
		World.Frames(60);
		// the saw counts unscaled seconds, the others scaled ones
		World.Near(new Vector3(0, 30, 0), Angles(rot));
		World.Near(new Vector3(60, 0, 0), Angles(saw));
		World.Near(new Vector3(0, 30, 90), Angles(auto));
		MainGame.GetInstance().m_bIsPaused = true;
		World.Frames(10);
		World.Near(new Vector3(0, 30, 0), Angles(rot));
		World.Near(new Vector3(60, 0, 0), Angles(saw));
	}

	[Fact]
	public void FlippersTurnHalfTurnsTheWayTheirModeSays()
	{
		World.Reset();
		FlipperBehavior[] f = new FlipperBehavior[4];
		for (int i = 0; i < 4; i++)
		{
			f[i] = World.Add<FlipperBehavior>("Flipper" + i);
			f[i].p_bFlipXAxis = false;
			// Only the z axis turns, so every check reads the z angle.
			f[i].p_bFlipZAxis = true;
			f[i].p_FlipDirection = (FlipperBehavior.FlipDirection)i;
		}
		// FORWARD, BACKWARD, ALTERNATING_A, ALTERNATING_B; -1..1 maps onto -180..180 degrees
		Flip(f, 15, 45, 315, 315, 45);
		Flip(null, f, 50, 180, 180, 180, 180);
		Flip(f, 15, 225, 135, 225, 135);
		Flip(null, f, 50, 0, 0, 0, 0);
		// The alternating modes swap direction with each flip: A went back, forward, back, and B
		// the reverse.
		Flip(f, 30, 90, 270, 270, 90);
		// reversed mid-way: the alternating ones go back, the others carry on round
		Flip(f, 15, 135, 225, 315, 45);
		// The forward flipper runs on from 135 to 195 toward a full turn, while the alternating
		// ones reach 0 after 15 frames and stop.
		Flip(null, f, 20, 195, 165, 0, 0);
		Assert.Equal(FlipperBehavior.FlipStatus.NOT_FLIPPING, f[2].p_FlipStatus);
		Assert.Equal(FlipperBehavior.FlipStatus.FLIPPING_TO_TOP, f[0].p_FlipStatus);
		// From 195 the forward flipper needs 55 frames to finish at 0.
		Flip(null, f, 60, 0, 0, 0, 0);
		Assert.Equal(FlipperBehavior.FlipStatus.NOT_FLIPPING, f[0].p_FlipStatus);
	}

	static void Flip(FlipperBehavior[] flip, int frames, params float[] z) { Flip(flip, flip, frames, z); }

	/// <summary>
	/// flip names the flippers to flip, or null for none; f names those whose z angles are checked,
	/// in order, against z.
	/// </summary>
	static void Flip(FlipperBehavior[] flip, FlipperBehavior[] f, int frames, params float[] z)
	{
		if (flip != null) foreach (FlipperBehavior b in flip) b.Flip();
		World.Frames(frames);
		for (int i = 0; i < f.Length; i++) Assert.Equal(z[i], Angles(f[i]).z, 0.01f);
	}

	[Fact]
	public void ShakeTweensTheHeightWithinFiveHundredthsOfItsStart()
	{
		World.Reset();
		ShakeGameObject shake = World.Add<ShakeGameObject>("Rubble", 1, 2, 3);
		float lo = 2, hi = 2;
		for (int i = 0; i < 60; i++)
		{
			World.Frames(1);
			Vector3 p = shake.transform.position;
			Assert.Equal(new Vector3(1, p.y, 3), p);
			lo = Mathf.Min(lo, p.y);
			hi = Mathf.Max(hi, p.y);
		}
		// The height must stay within 0.05 of 2 and must move more than 0.01, so a shake that
		// never moves fails.
		Assert.InRange(lo, 1.95f, 2);
		Assert.InRange(hi, 2, 2.05f);
		Assert.True(hi - lo > 0.01f);
	}
}
