/*
 * Makes a fixed set of seven particles sway from side to side. Start emits them and gives each one
 * a random swing speed and swing width. Update then keeps them alive every frame and sets their x
 * velocity from a sine of time.
 */
using UnityEngine;

public class  FireSineWave : MonoBehaviour
{ //Quick Particle effect that quasi randomizes the movement  of particles.
	
	/// <summary>
	/// Indexed by particle and sized 7 to match the Emit(7) call in Start.
	/// </summary>
	float[]m_FireMoveSpeeds = new float[7];
	float[]m_FireMoveDistances = new float[7];
	
	void Start()
	{
		particleEmitter.Emit( 7 );
		
		for(int whichParticle = 0; whichParticle < particleEmitter.particles.Length; whichParticle++)
		{
			m_FireMoveSpeeds.SetValue(Random.Range(6.0f, 8.5f) , whichParticle) ;
			m_FireMoveDistances.SetValue(Random.Range(1.0f, 1.8f) , whichParticle) ;
		}
	}
	
	void Update(){
		if (!(particleEmitter == null)) {
			Particle[] particles = particleEmitter.particles;
			
			for (int whichParticle = 0; whichParticle < particles.Length; whichParticle++) {
			// Resetting energy to startEnergy every frame stops the particles from expiring.
			particles[whichParticle].energy = particles[whichParticle].startEnergy;
			float sinMove = Mathf.Sin(Time.time*m_FireMoveSpeeds[whichParticle])*m_FireMoveDistances[whichParticle];
			
			Vector3 vWorldMove = Vector3.zero;
			vWorldMove.x = sinMove;
			
			// Even-index particles are mirrored, so neighbouring particles swing opposite ways.
			if (whichParticle % 2 == 0)
				vWorldMove *=-1.0f;
			
			particles[whichParticle].velocity = vWorldMove;
			}
			particleEmitter.particles = particles;
		}
	}
}
