/*
 * Lvl builds a minimal three-marble level and registers Scene as Host.SceneBuilder, so a reload
 * that Host performs builds the same level again. ContactTests sends trigger and collision events
 * from the paper (P), rubber (R) and metal (M) marbles to objects chosen by name or tag. It then
 * checks MainGame's flags, named sounds and particle effects, and Host.PendingLevel. After a death
 * PendingLevel reads 1, the level Scene was built as, and it reads -1 when no load is pending.
 * Lvl's fields are static and reassigned on every build, so tests read them after Build.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A minimal level: MainGame with its 2D sounds and effects as children, and the three marbles. A reload builds it again.</summary>
static class Lvl
{
	public static MainGame G;
	public static GameObject P, R, M;

	public static void Build()
	{
		World.Reset();
		MainGame.m_bStartLevelFromCheckpoint = false;
		// Registered before building, so a later reload also goes through Scene.
		Host.SceneBuilder = Scene;
		Scene(1);
	}

	static void Scene(int level)
	{
		G = World.Add<MainGame>("MainGame");
		LevelScene.SoundsAndEffects(G.gameObject);
		G.m_MarbleFollowCam = World.Make("FollowCam");
		G.m_PaperMarble = P = Marble("Paper", 0);
		G.m_RubberMarble = R = Marble("Rubber", 10);
		// The marbles sit 10 apart on x, so an effect placed at a marble's position shows which
		// marble caused it.
		G.m_MetalMarble = M = Marble("Metal", 20);
		G.m_bPaperInLevel = G.m_bRubberInLevel = G.m_bMetalInLevel = true;
	}

	static GameObject Marble(string type, float x)
	{
		GameObject m = Obj(type + " Marble", x);
		m.AddComponent<Rigidbody>();
		m.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Toon/Lighted"));
		m.AddComponent<Glow>();
		m.AddComponent<MarbleOnCollision>();
		return m;
	}

	public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = World.Make(name, x, y, z);
		go.AddComponent<BoxCollider>();
		return go;
	}

	public static GameObject Under(GameObject parent, GameObject child) { child.transform.parent = parent.transform; return child; }

	/// <summary>A fan, fire or conductor as the marbles find it: tagged, with its sound box and an emitter two levels down.</summary>
	public static GameObject Source(string name, string tag, string soundBox, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, x, y, z);
		go.tag = tag;
		Under(go, Obj(soundBox, x, y, z));
		GameObject fx = Under(go, World.Make("Fx", x, y, z));
		// The emitter is a grandchild of the source. Tests reach it through
		// GetComponentInChildren.
		Under(fx, World.Make("Particles", x, y, z)).AddComponent<ParticleEmitter>().maxEnergy = 2;
		return go;
	}

	public static BaseFanScript Fan(string name, float x = 0, float y = 0, float z = 0)
	{
		return Source(name, "Fan", "PlayWindSound", x, y, z).AddComponent<BaseFanScript>();
	}
}

public class ContactTests
{
	/// <summary>
	/// Records the button messages it receives, in order, so the test can check the sequence and
	/// the count of ButtonPressed calls.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public List<string> m_Calls = new List<string>();
		void ButtonOnEnter() { m_Calls.Add("enter"); }
		void ButtonPressed() { m_Calls.Add("pressed"); }
		void ButtonOnExit() { m_Calls.Add("exit"); }
	}

	/// <summary>
	/// Marble index 0 is paper, 1 rubber and 2 metal. A fresh level for each call keeps one death
	/// from showing up in the next case.
	/// </summary>
	static bool Dies(string hazard, int marble, string phase = "Enter")
	{
		Lvl.Build();
		GameObject h = Lvl.Obj(hazard);
		World.Frames(1);
		Host.Trigger(phase, new[] { Lvl.P, Lvl.R, Lvl.M }[marble], h);
		return Host.PendingLevel == 1;
	}

	[Fact]
	public void FireSpikesWaterAndElectricityKillOnlyLightMarbles()
	{
		foreach (string h in new[] { "FireSmoke", "Spike Tile" })
		{
			Assert.True(Dies(h, 0));
			Assert.True(Dies(h, 1));
			// Fire and spikes kill paper and rubber but not metal. Water and electricity are
			// checked for paper only, and electricity kills on Stay as well as Enter.
			Assert.False(Dies(h, 2));
		}
		Assert.True(Dies("Water", 0));
		Assert.True(Dies("Electric", 0));
		Assert.True(Dies("Electric", 0, "Stay"));
	}

	[Fact]
	public void RubberInAFieldStopsItsSparksAndShieldsPaper()
	{
		Lvl.Build();
		GameObject field = Lvl.Source("Electric Field", "Conductor", "PlayShockSound");
		ParticleEmitter sparks = field.GetComponentInChildren<ParticleEmitter>();
		ParticleEmitter other = Lvl.Source("Electric Field 2", "Conductor", "PlayShockSound", 50).GetComponentInChildren<ParticleEmitter>();
		sparks.Emit();
		World.Frames(1);
		MainGame g = Lvl.G;
		Host.Trigger("Enter", Lvl.R, field);
		// Rubber in a field stops and clears that field's own sparks, and plays ElectricBall. The
		// second field keeps emitting.
		Assert.True(g.m_bRubberInElectricity && g.m_ParticleSystems["ElectricBall"].isPlaying && other.emit);
		Assert.False(sparks.emit);
		Assert.Equal(0, sparks.particleCount);
		Host.Trigger("Enter", Lvl.P, field);
		Host.Trigger("Stay", Lvl.P, field);
		// While the rubber is in the field, paper in it causes no death. Once the rubber leaves,
		// paper's next Stay does.
		Assert.Equal(-1, Host.PendingLevel);
		Host.Trigger("Exit", Lvl.R, field);
		Assert.False(g.m_bRubberInElectricity || g.m_ParticleSystems["ElectricBall"].isPlaying);
		Assert.True(sparks.emit);
		Host.Trigger("Stay", Lvl.P, field);
		Assert.Equal(1, Host.PendingLevel);
	}

	[Fact]
	public void FansBlowPaperAlongAndUp()
	{
		Lvl.Build();
		BaseFanScript h = Lvl.Fan("Horizontal Fan", 0, 5, 3), v = Lvl.Fan("Vertical Fan");
		h.transform.rotation = Quaternion.Euler(0, 0, -90);
		World.Frames(1);
		GameObject p = Lvl.P;
		MainGame g = Lvl.G;
		Host.Trigger("Enter", p, h.gameObject);
		// Entering lifts the paper to the fan's height of 5 and leaves its x and z at 0.
		Assert.Equal(new Vector3(0, 5, 0), p.transform.position);
		Host.Trigger("Stay", p, h.gameObject);
		Assert.True(g.m_bPaperBeingBlownHorizontal);
		Assert.Equal(new Vector3(30, 0, 0), p.rigidbody.velocity);
		// Stay sets the velocity to the blow velocity, here 30 along x, and moves the paper to z
		// 0.3.
		Assert.Equal(new Vector3(0, 5, 0.3f), p.transform.position);
		h.m_vBlowVelocity = new Vector3(12, 0, 0);
		Host.Trigger("Stay", p, h.gameObject);
		Host.Trigger("Stay", Lvl.R, h.gameObject);
		Assert.Equal(new Vector3(12, 0, 0), p.rigidbody.velocity);
		// The velocity is replaced, not added to, and the rubber marble is not blown.
		Assert.Equal(Vector3.zero, Lvl.R.rigidbody.velocity);
		Host.Trigger("Exit", p, h.gameObject);
		Assert.False(g.m_bPaperBeingBlownHorizontal);

		p.rigidbody.velocity = new Vector3(30, 1, -20);
		v.m_vBlowVelocity = new Vector3(0, 25, 0);
		Host.Trigger("Stay", p, v.gameObject);
		Assert.True(g.m_bPaperBeingBlownVertical);
		// The vertical fan sets y to 25 and scales the rest: x 30 × 0.6 = 18 and z -20 × 0.75 =
		// -15.
		Assert.Equal(new Vector3(18, 25, -15), p.rigidbody.velocity);
		v.m_bIsActive = false;
		p.rigidbody.velocity = Vector3.one;
		Host.Trigger("Stay", p, v.gameObject);
		// An inactive fan leaves the velocity as it was.
		Assert.Equal(Vector3.one, p.rigidbody.velocity);
		Host.Trigger("Exit", p, v.gameObject);
		Assert.False(g.m_bPaperBeingBlownVertical);
	}

	[Fact]
	public void WaterSplashesRubberAndMetal()
	{
		Lvl.Build();
		GameObject w = Lvl.Obj("Water", 0, -2, 0);
		World.Frames(1);
		MainGame g = Lvl.G;
		AudioSource splash = g.m_2DSoundEffects["waterSplash"];
		ParticleEmitter medium = g.m_ParticleEffects["waterSplashMedium"];
		g.m_bRubberCanJump = false;
		Lvl.R.rigidbody.velocity = new Vector3(0, -12, 0);
		Host.Trigger("Enter", Lvl.R, w);
		Assert.True(g.m_bRubberInWater && g.m_bRubberCanJump && g.m_bRubberEnteredWaterOnce && splash.isPlaying);
		Assert.True(g.m_ParticleSystems["waterSplashUp"].isPlaying && !g.m_bRubberEnteredWaterTwice);
		Assert.Equal(-12, g.m_fRubberVelInWater);
		Assert.Equal(1, medium.particleCount);
		// The splash sits at the rubber's x and z, at height -1.5, half a unit above the water's
		// centre of -2.
		Assert.Equal(new Vector3(10, -1.5f, 0), medium.transform.position);
		// 70 frames is long enough for the single splash particle and the splash sound to end.
		World.Frames(70);
		Assert.Equal(0, medium.particleCount);
		Host.Trigger("Enter", Lvl.R, w);
		// Entering again without leaving first makes no splash.
		Assert.False(splash.isPlaying);
		Host.Trigger("Exit", Lvl.R, w);
		Assert.False(g.m_bRubberInWater);
		Host.Trigger("Enter", Lvl.R, w);
		Assert.True(g.m_bRubberEnteredWaterTwice && splash.isPlaying && medium.particleCount == 1);

		World.Frames(70);
		Host.Trigger("Enter", Lvl.M, w);
		// Metal's first entry makes no splash. With m_bStartTimerOnMove false, its next entry
		// splashes.
		Assert.True(g.m_bMetalInWater && !splash.isPlaying);
		g.m_bStartTimerOnMove = false;
		Host.Trigger("Enter", Lvl.M, w);
		Assert.True(splash.isPlaying);
		Host.Trigger("Stay", Lvl.M, w);
		Assert.Same(w, g.water);
		Host.Trigger("Exit", Lvl.M, w);
		Assert.False(g.m_bMetalInWater);
	}

	[Fact]
	public void ButtonsAreHeldWhileAMarbleIsOnThem()
	{
		Lvl.Build();
		GameObject b = Lvl.Obj("Button 1");
		BaseButtonScript s = b.AddComponent<BaseButtonScript>();
		Receiver r = b.AddComponent<Receiver>();
		World.Frames(1);
		Dictionary<string, AudioSource> sfx = Lvl.G.m_2DSoundEffects;
		Host.Trigger("Enter", Lvl.P, b);
		// Entering plays buttonRelease, and leaving plays buttonPress, as the names stand.
		Assert.True(s.m_bIsActive && sfx["buttonRelease"].isPlaying);
		World.Frames(2);
		Host.Trigger("Exit", Lvl.P, b);
		Assert.False(s.m_bIsActive);
		Assert.True(sfx["buttonPress"].isPlaying);
		World.Frames(1);
		Host.Trigger("Stay", Lvl.P, b);
		World.Frames(1);
		// Two held frames give two pressed calls. A Stay after exit gives one more pressed.
		Assert.Equal(new[] { "enter", "pressed", "pressed", "exit", "pressed" }, r.m_Calls);
		// pressed again once its sound has ended, the button sounds again
		World.Frames(70);
		Assert.False(sfx["buttonRelease"].isPlaying);
		Host.Trigger("Enter", Lvl.P, b);
		Assert.True(sfx["buttonRelease"].isPlaying);
	}

	[Fact]
	public void EndpointFlagsAndLightsTheMarble()
	{
		Lvl.Build();
		GameObject end = Lvl.Obj("Endpoint");
		World.Frames(1);
		MainGame g = Lvl.G;
		Glow glow = Lvl.R.GetComponent<Glow>();
		Host.Trigger("Enter", Lvl.R, end);
		Host.Trigger("Enter", Lvl.P, end);
		Assert.True(g.m_bRubberAtEnd && glow.hilite && g.m_bPaperAtEnd && Lvl.P.GetComponent<Glow>().hilite);
		// The highlight's blue channel is 211/255.
		Assert.Equal(211f / 255f, glow.color.b);
		Host.Trigger("Exit", Lvl.R, end);
		Assert.False(g.m_bRubberAtEnd || glow.hilite);
	}

	[Fact]
	public void CheckpointCountsEachMarbleOnce()
	{
		Lvl.Build();
		GameObject cp = Lvl.Obj("Checkpoint");
		cp.tag = "Checkpoint";
		Checkpoint c = cp.AddComponent<Checkpoint>();
		World.Frames(1);
		MainGame g = Lvl.G;
		AudioSource one = g.m_2DSoundEffects["checkpointOne"];
		Host.Trigger("Enter", Lvl.P, cp);
		Assert.True(c.m_bPaperAtCheckpoint && g.m_bPaperAtCheckpoint && one.isPlaying && g.m_ParticleSystems["CheckpointEffect_Paper"].isPlaying);
		World.Frames(70);
		Host.Trigger("Enter", Lvl.P, cp);
		Host.Trigger("Enter", Lvl.R, cp);
		// A second entry by paper does not count again. After two marbles only checkpointOne
		// plays, and the restart flag stays off.
		Assert.True(one.isPlaying && !MainGame.m_bStartLevelFromCheckpoint);
		Host.Trigger("Enter", Lvl.M, cp);
		// The third distinct marble plays checkpointAll and sets the static restart flag, which is
		// cleared so later tests start normally.
		Assert.True(g.m_2DSoundEffects["checkpointAll"].isPlaying && MainGame.m_bStartLevelFromCheckpoint);
		MainGame.m_bStartLevelFromCheckpoint = false;
	}

	[Fact]
	public void BoostStopsOnASideWallOnlyAndCratesGetHeavyUnderMarbles()
	{
		Lvl.Build();
		GameObject wall = Lvl.Obj("Wall"), crate = Lvl.Obj("Crate 2");
		Rigidbody box = crate.AddComponent<Rigidbody>();
		box.mass = 0.8f;
		MainGame g = Lvl.G;
		g.m_SelectedMarble = Lvl.M;
		World.Frames(1);
		Host.PressButton("Special");
		World.Frames(1);
		Host.Collide("Enter", Lvl.M, wall, Vector3.right, Vector3.zero);
		Assert.True(g.m_bMetalIsBoosting);
		World.Frames(6);
		foreach (string n in new[] { "Crate", "Fence", "BuzzSawBlade", "polySurface3" })
			Host.Collide("Enter", Lvl.M, Lvl.Obj(n), Vector3.forward, Vector3.zero);
		Host.Collide("Enter", Lvl.M, wall, Vector3.up, Vector3.zero);
		// A side wall hit with normal right, the named props, and a hit on a floor (normal up) all
		// keep the boost going.
		Assert.True(g.m_bMetalIsBoosting && g.m_2DSoundEffects["crateHit"].isPlaying);
		Host.Collide("Enter", Lvl.M, wall, -Vector3.forward, Vector3.zero);
		// A wall hit with normal -forward ends the boost, clears m_bMetalCanBoost and sets a 0.1
		// stop delay.
		Assert.False(g.m_bMetalIsBoosting || g.m_bMetalCanBoost);
		Assert.Equal(0.1f, g.m_fBoostStopDelay);

		Host.Collide("Stay", Lvl.P, crate, Vector3.right, Vector3.zero);
		Assert.Equal(0.8f, box.mass);
		Host.Collide("Stay", Lvl.P, crate, Vector3.up, Vector3.zero);
		// Only a marble resting on top (normal up) makes the crate heavy, at 5. Leaving restores
		// 0.8.
		Assert.Equal(5f, box.mass);
		Host.Collide("Exit", Lvl.P, crate, Vector3.up, Vector3.zero);
		Assert.Equal(0.8f, box.mass);
	}

	[Fact]
	public void LoopSoundsPlayOnlyForTheSelectedMarble()
	{
		Lvl.Build();
		BaseFanScript fan = Lvl.Fan("Horizontal Fan");
		GameObject fire = Lvl.Source("Flames", "Fire", "PlayFireSound"), shock = Lvl.Source("Coil", "Conductor", "PlayShockSound");
		MainGame g = Lvl.G;
		g.m_SelectedMarble = Lvl.R;
		World.Frames(1);
		AudioSource wind = g.m_2DSoundEffects["wind"];
		GameObject box = fan.transform.Find("PlayWindSound").gameObject;
		Host.Trigger("Stay", Lvl.P, box);
		World.Frames(1);
		Assert.False(wind.isPlaying);
		g.m_SelectedMarble = Lvl.P;
		World.Frames(1);
		// The wind loop plays only while the selected marble is in the sound box of an active fan.
		Assert.True(wind.isPlaying);
		fan.m_bIsActive = false;
		World.Frames(1);
		Assert.False(wind.isPlaying);
		fan.m_bIsActive = true;
		World.Frames(1);
		Host.Trigger("Exit", Lvl.P, box);
		Assert.True(wind.isPlaying);
		World.Frames(1);
		// It keeps playing in the frame of the exit and stops on the next.
		Assert.False(wind.isPlaying);
		foreach (GameObject src in new[] { fire, shock })
		{
			AudioSource loop = g.m_2DSoundEffects[src == fire ? "fire" : "electric"];
			// The sound box is the source's first child, as Source adds it.
			box = src.transform.GetChild(0).gameObject;
			Host.Trigger("Stay", Lvl.P, box);
			World.Frames(1);
			Assert.True(loop.isPlaying);
			Host.Trigger("Exit", Lvl.P, box);
			World.Frames(1);
			Assert.False(loop.isPlaying);
		}
	}
}
