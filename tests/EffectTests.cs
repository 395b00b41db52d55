/*
 * Runs the visual effect scripts frame by frame on bare objects and checks what they leave behind.
 * That means outline values from Glow, particle arrays from FireSineWave, the lifetime of
 * self-destroying effects, emission held back for one frame, and random angles, shots and
 * SmoothRandom values kept within ranges. Expected values follow from frame counts at a 1/60 s
 * step.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
	[Fact]
	public void GlowPulsesWhileHighlightedAndFreezesWhilePaused()
	{
		World.Reset(0);
		Glow glow = World.Add<Glow>("PaperMarble");
		Renderer r = glow.gameObject.AddComponent<MeshRenderer>();
		r.material = new Material(Shader.Find("Outlined/Silhouetted Diffuse"));
		r.material.SetFloat("_Outline", 0.002f);
		r.material.SetColor("_OutlineColor", Color.black);
		glow.hilite = true;
		glow.width = 2;
		World.Frames(30);
		// With width 2, the outline reaches 0.01 after 30 frames.
		Assert.Equal(0.01f, r.material.GetFloat("_Outline"), 4);
		Assert.Equal(1.0f, r.material.GetColor("_OutlineColor").g, 2);
		World.Frames(60);
		Assert.Equal(0.5f, r.material.GetColor("_OutlineColor").g, 2);
		MainGame.GetInstance().m_bIsPaused = true;
		glow.hilite = false;
		World.Frames(30);
		// Paused, the colour stays where the pulse left it, even with the highlight off.
		Assert.Equal(0.5f, r.material.GetColor("_OutlineColor").g, 2);
		MainGame.GetInstance().m_bIsPaused = false;
		World.Frames(1);
		// One unpaused frame without the highlight restores the material's own black colour and
		// 0.002 width.
		Assert.Equal(Color.black, r.material.GetColor("_OutlineColor"));
		Assert.Equal(0.002f, r.material.GetFloat("_Outline"));
	}

	[Fact]
	public void FireSineWaveSwaysSevenLiveParticles()
	{
		World.Reset();
		ParticleEmitter emitter = World.Add<ParticleEmitter>("Fire");
		emitter.gameObject.AddComponent<FireSineWave>();
		World.Frames(1);
		Particle[] p = emitter.particles;
		Assert.Equal(7, p.Length);
		// Even-indexed particles sway left and odd ones right, at 0.05 to 0.3 on x.
		for (int i = 0; i < 7; i++) Assert.InRange(p[i].velocity.x * (i % 2 == 0 ? -1 : 1), 0.05f, 0.3f);
		// refilled each frame, they outlive their energy
		World.Frames(120);
		Assert.Equal(7, emitter.particles.Length);
		foreach (Particle q in emitter.particles)
		{
			// Each particle is one 1/60 s frame below its start energy, so it is refilled every
			// frame.
			Assert.Equal(q.startEnergy - 1 / 60f, q.energy, 4);
			Assert.InRange(q.velocity.x, -1.8f, 1.8f);
			Assert.Equal(0, q.velocity.y);
		}
	}

	[Fact]
	public void AutoDestructWaitsForEveryParticleThenDestroysOrDeactivates()
	{
		World.Reset();
		ParticleSystem ps = World.Add<ParticleSystem>("Explosion");
		ParticleSystem child = World.Add<ParticleSystem>("Sparks");
		child.transform.parent = ps.transform;
		child.particleCount = 3;
		ps.loop = false;
		ps.duration = 1;
		ps.Play();
		ps.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		World.Frames(80);
		// The child's 3 live particles keep the parent alive 80 frames after its 1-second run.
		Assert.True(ps.gameObject);
		child.particleCount = 0;
		World.Frames(31);
		Assert.False(ps.gameObject);

		CFX_AutoDestructShuriken pooled = World.Add<CFX_AutoDestructShuriken>("Pooled");
		pooled.gameObject.AddComponent<ParticleSystem>();
		pooled.OnlyDeactivate = true;
		World.Frames(35);
		// OnlyDeactivate leaves the object existing but inactive. Reactivated, it deactivates
		// again.
		Assert.True(pooled.gameObject && !pooled.gameObject.active);
		pooled.gameObject.SetActiveRecursively(true);
		World.Frames(35);
		Assert.False(pooled.gameObject.active);

		GameObject holder = World.Add<CFX_AutodestructWhenNoChildren>("Holder").gameObject;
		GameObject last = World.Make("Last");
		last.transform.parent = holder.transform;
		World.Frames(2);
		Assert.True(holder);
		Object.Destroy(last);
		World.Frames(2);
		// The holder goes within two frames of losing its last child.
		Assert.False(holder);
	}

	[Fact]
	public void ShurikenThreadFixHoldsEmissionForOneFrame()
	{
		World.Reset();
		ParticleSystem ps = World.Add<ParticleSystem>("Smoke");
		ParticleSystem child = World.Add<ParticleSystem>("Embers");
		child.transform.parent = ps.transform;
		ps.gameObject.AddComponent<CFX_ShurikenThreadFix>();
		World.Frames(1);
		// In the first frame, emission is off and nothing plays on the system or its child. Both
		// start in the second.
		Assert.False(ps.enableEmission || child.enableEmission || ps.isPlaying || child.isPlaying);
		World.Frames(1);
		Assert.True(ps.enableEmission && child.enableEmission && ps.isPlaying && child.isPlaying);
	}

	[Fact]
	public void DemoRandomDirectionsStayWithinTheirRanges()
	{
		World.Reset();
		CFX_Demo_RandomDir a = World.Add<CFX_Demo_RandomDir>("A"), b = World.Add<CFX_Demo_RandomDir>("B");
		a.min = b.min = new Vector3(10, 90, 0);
		a.max = b.max = new Vector3(30, 180, 0);
		CFX_Demo_RandomDirectionTranslate shot = World.Add<CFX_Demo_RandomDirectionTranslate>("Shot");
		shot.baseDir = Vector3.right;
		shot.gravity = true;
		World.Frames(60);
		foreach (CFX_Demo_RandomDir d in new[] { a, b })
		{
			Vector3 e = d.transform.eulerAngles;
			Assert.InRange(e.x, 10, 30);
			Assert.InRange(e.y, 90, 180);
			Assert.InRange(e.z, -0.01f, 0.01f);
		}
		// Each axis stays within its min and max, and two instances get different angles.
		Assert.NotEqual(a.transform.eulerAngles, b.transform.eulerAngles);
		Vector3 v = shot.transform.position;
		// After one second along baseDir with gravity, the shot reads x 30 and y -9.81.
		Assert.Equal(30, v.x, 2);
		Assert.Equal(-9.81f, v.y, 2);
		Assert.InRange(v.z, 0, 30);
	}

	[Fact]
	public void SmoothRandomDriftsSmoothlyWithinBounds()
	{
		World.Reset();
		Vector3 first = SmoothRandom.GetVector3(100), last = first;
		float fFirst = SmoothRandom.Get(10000), fLast = fFirst;
		Assert.NotEqual(first.x, first.y);
		Assert.NotEqual(first.y, first.z);
		for (int i = 0; i < 180; i++)
		{
			World.Frames(1);
			Vector3 v = SmoothRandom.GetVector3(100);
			float f = SmoothRandom.Get(10000);
			// Each frame's change stays within 0.25, the values stay within ±3, and both drift
			// measurably over 180 frames.
			Assert.InRange((v - last).magnitude, 0, 0.25f);
			Assert.InRange(f - fLast, -0.25f, 0.25f);
			Assert.InRange(v.x, -3, 3);
			Assert.InRange(f, -3, 3);
			last = v;
			fLast = f;
		}
		Assert.True((last - first).magnitude > 0.1f);
		Assert.NotEqual(fFirst, fLast);
	}
}
