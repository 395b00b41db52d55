/*
 * Drives single gameplay components in small scripted worlds and pins the numbers they produce.
 * Each test builds its objects with the World and Lvl helpers and feeds input through Host axes,
 * buttons, collisions and triggers. Most advance whole frames with World.Frames before asserting
 * positions, velocities, MainGame flags and sound states. Blade and Fence assemble the child
 * hierarchies that BuzzSaw and BreakableFence look up by name, and Capped and Mat are small shared
 * helpers. MainGame flags carry from one step to the next within a test, so a test clears each
 * flag that would change a later expectation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
	/// <summary>
	/// Writes a velocity, lets one frame run so the CapMarbleVelocity on that body can act, and
	/// returns whatever velocity is left for comparison.
	/// </summary>
	static Vector3 Capped(Rigidbody rb, Vector3 v)
	{
		rb.velocity = v;
		World.Frames(1);
		return rb.velocity;
	}

	/// <summary>
	/// Each renderer gets its own fresh Toon/Lighted material; the crate test expects this shader
	/// to be swapped for its transparent variant and then put back.
	/// </summary>
	static Material Mat() { return new Material(Shader.Find("Toon/Lighted")); }

	/// <summary>
	/// Builds a blade at the given z with the named children the saw uses: Spark, a particle system
	/// holding a Flash system, plus Collision Plane and Rotor, which carries SawRotator. _spark is
	/// assigned here so that tests can check emission after a hit.
	/// </summary>
	static BuzzSaw Blade(float z)
	{
		GameObject b = World.Make("BuzzSawBlade", 0, 0, z);
		b.AddComponent<MeshCollider>();
		b.AddComponent<MeshRenderer>().material = Mat();
		BuzzSaw s = b.AddComponent<BuzzSaw>();
		s._spark = Lvl.Under(b, World.Make("Spark", 0, 0, z)).AddComponent<ParticleSystem>();
		Lvl.Under(s._spark.gameObject, World.Make("Flash")).AddComponent<ParticleSystem>();
		Lvl.Under(b, World.Make("Collision Plane"));
		Lvl.Under(b, World.Make("Rotor")).AddComponent<SawRotator>();
		return s;
	}

	/// <summary>
	/// Builds a fence with a Rigidbody and a renderer two levels down, Fence/object/Planks. It
	/// points fragments at the pieces object, which a break copies as FencePieces(Clone). Both
	/// fences in the test share one pieces object.
	/// </summary>
	static BreakableFence Fence(float x, GameObject pieces)
	{
		GameObject f = Lvl.Obj("Fence", x);
		f.AddComponent<Rigidbody>();
		Lvl.Under(Lvl.Under(f, World.Make("object", x)), World.Make("Planks", x)).AddComponent<MeshRenderer>().material = Mat();
		BreakableFence b = f.AddComponent<BreakableFence>();
		b.fragments = pieces.transform;
		return b;
	}

	[Fact]
	public void CapMarbleVelocityFollowsTheSteering()
	{
		Lvl.Build();
		Rigidbody r = Lvl.R.rigidbody, m = Lvl.M.rigidbody;
		Lvl.R.AddComponent<CapMarbleVelocity>();
		Lvl.M.AddComponent<CapMarbleVelocity>();
		MainGame g = Lvl.G;
		g.m_bCanMove = false;
		g.m_SelectedMarble = Lvl.M;
		Vector3 fast = new Vector3(30, 30, 30);
		Host.SetAxis("Vertical", 1);
		// With the vertical axis at 1, a (30,30,30) velocity comes back as (8,20,20). y is held to
		// 20 here and in every later case except the paused one.
		Assert.Equal(new Vector3(8, 20, 20), Capped(r, fast));
		Host.SetAxis("Horizontal", -1);
		// Adding a horizontal axis of -1 and reversing the input gives -20 on all three axes.
		Assert.Equal(new Vector3(-20, -20, -20), Capped(r, -fast));
		// With both water flags set, the same input comes back with x and z capped at 6 for r and
		// at 10 for m.
		g.m_bRubberInWater = g.m_bMetalInWater = true;
		Assert.Equal(new Vector3(6, 20, 6), Capped(r, fast));
		Assert.Equal(new Vector3(10, 20, 10), Capped(m, fast));
		g.m_bRubberInWater = false;
		// While paper is being blown vertically, x and z are left at 30 and only y is capped.
		g.m_bPaperBeingBlownVertical = true;
		Assert.Equal(new Vector3(30, 20, 30), Capped(r, fast));
		g.m_bPaperBeingBlownVertical = false;
		// After Special is pressed, m comes back as (0,20,80) from the same (30,30,30) input.
		Host.PressButton("Special");
		Assert.Equal(new Vector3(0, 20, 80), Capped(m, fast));
		// While paused, the component leaves the written velocity exactly as it is.
		g.m_bIsPaused = true;
		Assert.Equal(fast, Capped(r, fast));
	}

	[Fact]
	public void MarbleControlsSpinAlongTheMainCamera()
	{
		World.Reset();
		GameObject cam = World.Make("Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// A 90 degree yaw on the camera maps the forces onto world axes: zForce 2 lands on x, and
		// xForce 1 lands on z with its sign flipped.
		cam.transform.rotation = Quaternion.Euler(0, 90, 0);
		MarbleControls mc = World.Add<MarbleControls>("Ball");
		Rigidbody rb = mc.gameObject.AddComponent<Rigidbody>();
		mc.zForce = 2;
		mc.xForce = 1;
		// Three frames are run, so the expected angular velocity is (2,0,-1) times three fixed
		// steps. A different frame count or fixed step changes this product.
		World.Frames(3);
		Assert.Equal(new Vector3(2, 0, -1) * 3 * Time.fixedDeltaTime, rb.angularVelocity);
	}

	[Fact]
	public void FallenCratesRespawnAndFadeBackIn()
	{
		World.Reset();
		Lvl.Obj("Floor", 0, -5, 0).GetComponent<BoxCollider>().size = new Vector3(10, 1, 10);
		GameObject c = Lvl.Obj("Crate");
		c.tag = "Crate";
		Rigidbody rb = c.AddComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezeRotation;
		c.AddComponent<MeshRenderer>().material = Mat();
		c.AddComponent<RespawnFallenObject>().m_vRespawnLocation = new Vector3(0, 3, 0);
		World.Frames(1);
		// One frame over the floor keeps the frozen rotation. At x=20, well past the 10-wide
		// floor, the constraint is released to None.
		Assert.Equal(RigidbodyConstraints.FreezeRotation, rb.constraints);
		c.transform.position = new Vector3(20, 0, 0);
		World.Frames(1);
		Assert.Equal(RigidbodyConstraints.None, rb.constraints);
		// At y=-60 with a downward velocity the crate counts as fallen. One frame moves it to
		// m_vRespawnLocation, zeroes its velocity and restores FreezeRotation.
		c.transform.position = new Vector3(20, -60, 0);
		rb.velocity = -Vector3.up;
		World.Frames(1);
		// The material is read after the respawn because the respawn swaps its shader to
		// Toon/LightedTransparent. renderer.material gives the instance being faded.
		Material mat = c.renderer.material;
		Assert.Equal(new Vector3(0, 3, 0), c.transform.position);
		Assert.Equal(Vector3.zero, rb.velocity);
		Assert.Equal(RigidbodyConstraints.FreezeRotation, rb.constraints);
		Assert.Equal("Toon/LightedTransparent", mat.shader.name);
		// One frame into the fade, alpha is near 1/60, inside 0.01 to 0.02. After 60 more frames
		// alpha is exactly 1 and the opaque shader is back.
		Assert.InRange(mat.color.a, 0.01f, 0.02f);
		World.Frames(60);
		Assert.Equal(1, mat.color.a);
		Assert.Equal("Toon/Lighted", mat.shader.name);
	}

	[Fact]
	public void PlatformsCarryMarblesAndCrates()
	{
		World.Reset();
		GameObject plat = Lvl.Obj("Platform"), ball = Lvl.Obj("Rubber Marble", 0, 1), crate = Lvl.Obj("Crate", 1, 1), saw = Lvl.Obj("Saw", 2, 1);
		plat.AddComponent<StayOnPlatform>();
		// The marble joins through a collision enter and the crate through a trigger stay. The
		// saw's trigger enter is expected to have no effect.
		Host.Collide("Enter", plat, ball, -Vector3.up, Vector3.zero);
		Host.Trigger("Stay", plat, crate);
		Host.Trigger("Enter", plat, saw);
		// Moving the platform to x=5 carries the marble from (0,1,0) to (5,1,0) and the crate from
		// (1,1,0) to (6,1,0). The saw stays at (2,1,0).
		plat.transform.position = new Vector3(5, 0, 0);
		Assert.Equal(new Vector3(5, 1, 0), ball.transform.position);
		Assert.Equal(new Vector3(6, 1, 0), crate.transform.position);
		Assert.Equal(new Vector3(2, 1, 0), saw.transform.position);
		// The exit events must leave both objects with a null parent, which shows that carrying
		// works by parenting.
		Host.Collide("Exit", plat, ball, -Vector3.up, Vector3.zero);
		Host.Trigger("Exit", plat, crate);
		Assert.True(ball.transform.parent == null && crate.transform.parent == null);
	}

	[Fact]
	public void DontGoThroughThingsPushesBackInsideTheWalls()
	{
		Lvl.Build();
		GameObject m = Lvl.M;
		m.AddComponent<DontGoThroughThings>();
		World.Frames(1);
		GameObject wall = Lvl.Obj("Wall");
		Host.Trigger("Enter", m, wall);
		Host.Trigger("Stay", m, wall);
		// These positions are compared as exact floats, so any change to the push-back arithmetic
		// or to the layout Lvl.Build makes breaks them.
		Assert.Equal(new Vector3(336, 0, -9.148252f), m.transform.position);
		m.transform.position = new Vector3(400, 0, -100);
		Host.Trigger("Stay", m, Lvl.Obj("Wall2"));
		Assert.Equal(new Vector3(366.7302f, 0, -100), m.transform.position);
		// On the water tile the outcome depends on z: at z=-40 x stays at 370, while at z=-20 it
		// is pushed to 376.0804.
		GameObject tile = Lvl.Obj("WaterTile1");
		m.transform.position = new Vector3(370, 0, -40);
		Host.Trigger("Stay", m, tile);
		Assert.Equal(370, m.transform.position.x);
		m.transform.position = new Vector3(370, 0, -20);
		Host.Trigger("Stay", m, tile);
		Assert.Equal(376.0804f, m.transform.position.x);
	}

	[Fact]
	public void BuzzSawSpawnerGrowsAndLaunchesBlades()
	{
		Lvl.Build();
		// The spawner sits at z=5 and the template blade far away at z=-100, so a clone at z=5
		// comes from the spawner.
		BuzzSawSpawner sp = World.Add<BuzzSawSpawner>("Spawner", 0, 0, 5);
		sp._blade = Blade(-100);
		sp._bladeVelocity = new Vector3(0, 0, 10);
		sp.bCanHitMagnet = true;
		AudioSource launch = sp.m_BladeLaunchSound = sp.gameObject.AddComponent<AudioSource>();
		launch.clip = new AudioClip { length = 0.5f };
		// After 61 frames a clone stands at the spawner with zero scale, its collider off and
		// bHasLaunched false. Its vMoveSpeed is copied from _bladeVelocity.
		World.Frames(61);
		BuzzSaw b = GameObject.Find("BuzzSawBlade(Clone)").GetComponent<BuzzSaw>();
		Assert.Equal(new Vector3(0, 0, 5), b.transform.position);
		Assert.Equal(Vector3.zero, b.transform.localScale);
		Assert.False(b.GetComponent<MeshCollider>().enabled || b.bHasLaunched);
		Assert.Equal(sp._bladeVelocity, b.vMoveSpeed);
		// Twenty frames later the blade has grown to scale 3 but is still waiting. After 41 more
		// it is launched, with its collider on, the launch sound playing and its body kinematic.
		World.Frames(20);
		Assert.Equal(Vector3.one * 3, b.transform.localScale);
		Assert.False(b.bHasLaunched);
		World.Frames(41);
		Assert.True(b.bHasLaunched && b.GetComponent<MeshCollider>().enabled && launch.isPlaying && b.rigidbody.isKinematic);
		// any hit after launch drops the blade, not only the metal marble's
		Host.Collide("Enter", b.gameObject, Lvl.Obj("Crate"), Vector3.forward, Vector3.zero);
		Assert.False(b.rigidbody.isKinematic);
		// Lvl.P is moved to z=200 before the next 61 frames. After them two launched clones exist,
		// and the 0.5 s launch clip has finished.
		Lvl.P.transform.position = new Vector3(0, 0, 200);
		World.Frames(61);
		Assert.Equal(2, Host.Objects.Count(o => o.name == "BuzzSawBlade(Clone)" && o.GetComponent<BuzzSaw>().bHasLaunched));
		Assert.False(launch.isPlaying);
	}

	[Fact]
	public void LaunchedBladesMoveKillAndFallAway()
	{
		Lvl.Build();
		// idle is a second blade that starts unlaunched. At the end it shows how an unlaunched
		// blade reacts to the same hit.
		BuzzSaw b = Blade(50), idle = Blade(-50);
		b.bHasLaunched = true;
		b.vMoveSpeed = new Vector3(0, 0, -6);
		b.vImpactVelocity = new Vector3(0, 0, 45);
		b.fTimeBeforeDestroy = 1;
		// Thirty frames at -6 per second along z take the blade from 50 to about 47, which is half
		// a second at 60 frames a second.
		World.Frames(30);
		Vector3 at = b.transform.position;
		Assert.InRange(at.z, 46.99f, 47.01f);
		MainGame g = Lvl.G;
		g.m_bMetalIsBoosting = true;
		// A hit while boosting stops the blade. It sets bHasCollided, turns on gravity and sparks,
		// gives the body vImpactVelocity, disables the rotor and clears both metal boost flags.
		Host.Collide("Enter", b.gameObject, Lvl.M, Vector3.forward, Vector3.zero);
		Assert.True(b.bHasCollided && b.rigidbody.useGravity && b._spark.enableEmission);
		Assert.Equal(b.vImpactVelocity, b.rigidbody.velocity);
		Assert.False(b.GetComponentInChildren<SawRotator>().enabled || g.m_bMetalIsBoosting || g.m_bMetalCanBoost);
		// A second hit, from Lvl.P, sets the host's pending level to -1.
		Host.Collide("Enter", b.gameObject, Lvl.P, Vector3.forward, Vector3.zero);
		Assert.Equal(-1, Host.PendingLevel);
		// After the hit the blade no longer advances, so it still sits at the spot recorded before
		// the hit.
		World.Frames(1);
		Assert.Equal(at, b.transform.position);
		// With fTimeBeforeDestroy at 1, the blade has destroyed itself by 86 frames after the hit.
		World.Frames(85);
		Assert.True(b == null);
		g.m_bMetalIsBoosting = g.m_bMetalCanBoost = true;
		// The unlaunched blade still clears m_bMetalIsBoosting but does not set bHasCollided. Once
		// it is launched, a hit from Lvl.R sets the pending level to 1.
		Host.Collide("Enter", idle.gameObject, Lvl.M, Vector3.forward, Vector3.zero);
		Assert.False(g.m_bMetalIsBoosting || idle.bHasCollided);
		idle.bHasLaunched = true;
		Host.Collide("Enter", idle.gameObject, Lvl.R, Vector3.forward, Vector3.zero);
		Assert.Equal(1, Host.PendingLevel);
	}

	[Fact]
	public void TrapDoorShakesUnderRubberThenDrops()
	{
		Lvl.Build();
		GameObject door = Lvl.Obj("TrapDoor", 10, -1, 0);
		TrapDoor td = door.AddComponent<TrapDoor>();
		// Each side gets a kinematic Rigidbody and two ConfigurableJoints. The drop is later
		// checked by every side turning non-kinematic and every joint having angular X and Z
		// limited.
		foreach (string side in new[] { "LeftSide", "RightSide" })
		{
			GameObject s = Lvl.Under(door, World.Make(side, 10, -1, 0));
			s.AddComponent<Rigidbody>().isKinematic = true;
			s.AddComponent<ConfigurableJoint>();
			s.AddComponent<ConfigurableJoint>();
		}
		World.Frames(1);
		// Lvl.P entering the door does not start the collapse, but Lvl.R entering does.
		Host.Trigger("Enter", Lvl.P, door);
		World.Frames(5);
		Assert.False(td.m_bDoCollapse);
		Host.Trigger("Enter", Lvl.R, door);
		// During 20 frames of shaking the door stays within 0.25 of x=10 without resting on it,
		// and the sides stay kinematic. Thirty frames later it is back at (10,-1,0), the open
		// sound plays and the sides drop.
		World.Frames(20);
		Assert.InRange(door.transform.position.x, 9.75f, 10.25f);
		Assert.NotEqual(10, door.transform.position.x);
		Assert.True(door.transform.Find("LeftSide").rigidbody.isKinematic);
		World.Frames(30);
		Assert.Equal(new Vector3(10, -1, 0), door.transform.position);
		Assert.True(Lvl.G.m_2DSoundEffects["trapDoorOpen"].isPlaying);
		foreach (Transform side in door.transform)
		{
			Assert.False(side.rigidbody.isKinematic);
			foreach (ConfigurableJoint j in side.GetComponents<ConfigurableJoint>())
				Assert.True(j.angularXMotion == ConfigurableJointMotion.Limited && j.angularZMotion == ConfigurableJointMotion.Limited);
		}
	}

	[Fact]
	public void BoostingMetalBreaksFencesIntoFragments()
	{
		Lvl.Build();
		// A single pieces object holding three rendered fragments at y=100 serves both fences.
		GameObject pieces = World.Make("FencePieces", 0, 100, 0), frags = Lvl.Under(pieces, World.Make("fragments", 0, 100, 0));
		for (int i = 0; i < 3; i++)
			Lvl.Under(frags, World.Make("Piece", i, 100, 0)).AddComponent<MeshRenderer>();
		BreakableFence a = Fence(30, pieces), b = Fence(40, pieces);
		// b cannot be boosted through and has a 100 percent slow.
		b.cantBoostThrough = true;
		b.boostSlowPercent = 100;
		World.Frames(1);
		MainGame g = Lvl.G;
		g.m_bMetalIsBoosting = true;
		g.m_fMetalBoostSpeed = 60;
		// Neither Lvl.R hitting a at (0,70,0) nor Lvl.M hitting b at (40,5,0) breaks anything, as
		// the missing clone shows.
		Host.Collide("Enter", a.gameObject, Lvl.R, Vector3.right, new Vector3(0, 70, 0));
		Host.Collide("Enter", b.gameObject, Lvl.M, Vector3.right, new Vector3(40, 5, 0));
		Assert.True(GameObject.Find("FencePieces(Clone)") == null);
		// Lvl.M hitting a at (40,0,0) breaks it. The break sound plays, the boost continues, and
		// the boost speed falls from 60 to 54, a cut of 10 percent.
		Host.Collide("Enter", a.gameObject, Lvl.M, Vector3.right, new Vector3(40, 0, 0));
		Assert.True(g.m_2DSoundEffects["woodFenceBreak"].isPlaying && g.m_bMetalIsBoosting);
		Assert.Equal(54, g.m_fMetalBoostSpeed);
		// Hitting b from above, with an up normal and a downward velocity, ends the boost, clears
		// m_bMetalCanBoost and leaves the speed at 80.
		Host.Collide("Enter", b.gameObject, Lvl.M, Vector3.up, new Vector3(0, -30, 0));
		Assert.False(g.m_bMetalIsBoosting || g.m_bMetalCanBoost);
		Assert.Equal(80, g.m_fMetalBoostSpeed);
		// One frame later a has lost its collider and its object child. The clone holds three
		// fragments, each with a Rigidbody, a collider, layer 2 and a's material as its shared
		// material.
		World.Frames(1);
		Assert.True(a.collider == null && a.transform.Find("object") == null);
		Transform broken = GameObject.Find("FencePieces(Clone)").transform.Find("fragments");
		Assert.Equal(3, broken.childCount);
		foreach (Transform f in broken)
		{
			Assert.True(f.rigidbody != null && f.collider != null && f.gameObject.layer == 2);
			Assert.Same(a.mat, f.renderer.sharedMaterial);
			// Once every fragment has dropped to y=-80, the next frame destroys the fragments and
			// fence a, while b remains.
			f.position = new Vector3(30, -80, 0);
		}
		World.Frames(1);
		Assert.True(a == null && broken == null && b != null);
	}

	[Fact]
	public void BlockersShortenAFanUntilTheyLeave()
	{
		World.Reset();
		BaseFanScript fan = Lvl.Fan("Horizontal Fan");
		// Euler(90,0,0) turns the fan's local up onto world +z. The box, 10 long on y and centred
		// at 5, therefore covers z from 0 to 10.
		fan.transform.rotation = Quaternion.Euler(90, 0, 0);
		BoxCollider box = fan.GetComponent<BoxCollider>();
		box.size = new Vector3(4, 10, 4);
		box.center = new Vector3(0, 5, 0);
		ParticleEmitter wind = fan.GetComponentInChildren<ParticleEmitter>();
		wind.particles = new[] { 3f, 4.5f, 8f }.Select(z => new Particle { position = new Vector3(0, 0, z), energy = 1 }).ToArray();
		GameObject near = Lvl.Obj("Crate", 0, 0, 4), far = Lvl.Obj("Crate", 0, 0, 7);
		near.AddComponent<ObjectBlockWind>();
		far.AddComponent<ObjectBlockWind>();
		World.Frames(1);
		// The nearest blocker at z=4 cuts the box to length 4, centred at 2, and energy becomes
		// 0.8. The full length of 10 gives 2, so energy is 0.2 per unit of length. Only one object
		// is counted in m_ObjectsInFan.
		Assert.Equal(new Vector3(4, 4, 4), box.size);
		Assert.Equal(new Vector3(0, 2, 0), box.center);
		Assert.True(wind.maxEnergy == 0.8f && wind.minEnergy == 0.8f && fan.m_ObjectsInFan.Count == 1);
		// The expected particle energies are 1, 0.3 and 0.9, each less one 1/60 frame.
		Assert.Equal(new[] { 1f, 0.3f, 0.9f }.Select(e => e - 1 / 60f), wind.particles.Select(p => p.energy));
		// Moving the near crate away lets the far crate at z=7 set the length. Moving both away
		// restores size 10, centre 5 and energy 2, and empties the list.
		near.transform.position = new Vector3(50, 0, 4);
		World.Frames(1);
		Assert.Equal(7, box.size.y);
		far.transform.position = new Vector3(50, 0, 7);
		World.Frames(1);
		Assert.Equal(new Vector3(4, 10, 4), box.size);
		Assert.Equal(new Vector3(0, 5, 0), box.center);
		Assert.True(wind.maxEnergy == 2 && wind.minEnergy == 2 && fan.m_ObjectsInFan.Count == 0);
		// the closest blocker cuts the fan, whatever the order they are listed in
		foreach (float z in new[] { 5f, 5.4f, 5.2f }) Lvl.Obj("Crate", 0, 0, z).AddComponent<ObjectBlockWind>();
		World.Frames(1);
		Assert.Equal(5, box.size.y);
		// and so does a fan that blows along x
		fan.transform.rotation = Quaternion.Euler(0, 0, -90);
		foreach (GameObject c in Host.Objects.Where(o => o.name == "Crate" && o.transform.position.x == 0)) c.transform.position = new Vector3(c.transform.position.z, 0, 0);
		World.Frames(2);
		Assert.Equal(5, box.size.y);
	}

	[Fact]
	public void ImpactSoundsFollowTheHitAndCoolDown()
	{
		Lvl.Build();
		GameObject bell = Lvl.Obj("Bell"), rock = Lvl.Obj("Rock"), crate = Lvl.Obj("Crate");
		PlaySoundOnImpact ps = bell.AddComponent<PlaySoundOnImpact>();
		// The clips are named so that m_2DSoundEffects can be indexed by the same names after the
		// first frame.
		ps.m_MarbleHitSound = new AudioClip { name = "marbleHit" };
		ps.m_ObjectHitSound = new AudioClip { name = "objectHit" };
		ps.m_ObjectToHit = crate;
		World.Frames(1);
		AudioSource hit = Lvl.G.m_2DSoundEffects["marbleHit"], obj = Lvl.G.m_2DSoundEffects["objectHit"];
		// Each clip lasts 0.1 s, about 6 frames, so isPlaying reflects only the most recent hit.
		hit.clip.length = obj.clip.length = 0.1f;
		float full = 0.5f * MainMenuScript.m_fGlobalEffectsVolume;
		// A speed of 25 along the up normal gives half volume, which is 0.5 times the global
		// effects volume. A speed of 50 along the forward normal gives full volume.
		Host.Collide("Enter", bell, Lvl.R, Vector3.up, new Vector3(40, -25, 3));
		Assert.True(hit.isPlaying);
		Assert.Equal(full * 0.5f, hit.volume, 4);
		// The hit 20 frames after the first stays silent, but the one 40 frames after it plays.
		World.Frames(10);
		Host.Collide("Enter", bell, Lvl.R, Vector3.forward, new Vector3(0, 0, 50));
		World.Frames(10);
		Host.Collide("Enter", bell, Lvl.R, Vector3.forward, new Vector3(0, 0, 50));
		Assert.False(hit.isPlaying);
		World.Frames(20);
		Host.Collide("Enter", bell, Lvl.R, Vector3.forward, new Vector3(3, 0, 50));
		Assert.True(hit.isPlaying);
		Assert.Equal(full, hit.volume, 4);
		World.Frames(20);
		// A trigger enter from Lvl.P also plays the marble hit sound.
		Host.Trigger("Enter", bell, Lvl.P);
		Assert.True(hit.isPlaying);

		// The object sound needs m_ObjectToHit. The crate at 0.5 and the rock at 5 stay silent,
		// the crate at 5 plays, and the crate entering as a trigger at a velocity of 3 also plays.
		Host.Collide("Enter", bell, crate, Vector3.up, Vector3.up * 0.5f);
		Host.Collide("Enter", bell, rock, Vector3.up, Vector3.up * 5);
		Assert.False(obj.isPlaying);
		World.Frames(20);
		Host.Collide("Enter", bell, crate, Vector3.up, Vector3.up * 5);
		Assert.True(obj.isPlaying);
		World.Frames(20);
		crate.AddComponent<Rigidbody>().velocity = Vector3.right * -3;
		Host.Trigger("Enter", bell, crate);
		Assert.True(obj.isPlaying);
	}
}
