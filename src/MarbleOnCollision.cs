using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attached to each of the three marbles. The marble's own GameObject name decides which of the
/// paper, rubber and metal branches below run for this instance.
/// </summary>
public class MarbleOnCollision : MonoBehaviour {
	
	bool m_bIsRubber;
	bool m_bIsPaper;
	bool m_bIsMetal;
	
	GameObject m_PaperMarble;
	GameObject m_RubberMarble;
	GameObject m_MetalMarble;
	
	MainGame m_MainGameInstance;
	
	GameObject[] m_FansInLevel;
	GameObject[] m_FiresInLevel;
	GameObject[] m_ConductorsInLevel;
	
	List<Vector3> m_vSizeOfFans = new List<Vector3>();
	List<Vector3> m_vCenterOfFans = new List<Vector3>();
	List<float> m_fWindEnergyOfFans = new List<float>();
	List<BaseFanScript> m_LevelFanScripts = new List<BaseFanScript>();
	List<BoxCollider> m_WindSoundColliders = new List<BoxCollider>();
	List<BoxCollider> m_FireSoundColliders = new List<BoxCollider>();
	List<BoxCollider> m_ElectricSoundColliders = new List<BoxCollider>();
	List<ParticleEmitter> m_AllElectricEmitters = new List<ParticleEmitter>();
	
	/// <summary>
	/// These three flags are static, so all marble instances share them. Any marble entering or
	/// leaving a sound trigger sets or clears them for every instance. Update then narrows playback
	/// to the selected marble by checking the sound colliders itself.
	/// </summary>
	static bool m_bInWindTrigger = false;
	static bool m_bInFireTrigger = false;
	static bool m_bInShockTrigger = false;
	
	/// <summary>
	/// Metal crate hits can repeat over several contacts. After a hit, Update counts
	/// m_fCrateSoundDelay down from 1 second before another crate sound is allowed.
	/// </summary>
	bool m_bCanPlayCrateSound = true;
	float m_fCrateSoundDelay = 1.0f;
	
	Glow m_GlowScript;
	
	GameObject m_LevelCheckpoint;
	Checkpoint m_LevelCheckpointScript;
	
	/// <summary>
	/// The timer sits at the full delay when a sound may play. A collision knocks it just below
	/// full, Update counts it down, and at zero it snaps back to full. With a 0.3 delay, rubber
	/// impact sounds are spaced at least about 0.3 seconds apart.
	/// </summary>
	float m_fMarbleSoundDelayTimer;
	float m_fMarbleSoundDelay = 0.3f;
	
	// Use this for initialization
	void Start () {
		// Start the timer at the full delay so that the first impact is allowed to play a sound.
		m_fMarbleSoundDelayTimer = m_fMarbleSoundDelay;
		
		// Get the marble type
		if(name == "Rubber Marble")
		{
			m_bIsRubber = true;
		}
		else if(name == "Paper Marble")
		{
			m_bIsPaper = true;
		}
		else if(name == "Metal Marble")
		{
			m_bIsMetal = true;
		}
		
		// Get each marble instance
		m_PaperMarble = GameObject.Find("Paper Marble");
		m_RubberMarble = GameObject.Find("Rubber Marble");
		m_MetalMarble = GameObject.Find("Metal Marble");
		
		m_MainGameInstance = (MainGame)MainGame.GetInstance();

		// Get the glow components
		if(m_MainGameInstance.m_bPaperInLevel && m_bIsPaper)
		{
			m_GlowScript = m_PaperMarble.GetComponent<Glow>();
		}
		if(m_MainGameInstance.m_bRubberInLevel && m_bIsRubber)
		{
			m_GlowScript = m_RubberMarble.GetComponent<Glow>();
		}
		if(m_MainGameInstance.m_bMetalInLevel && m_bIsMetal)
		{
			m_GlowScript = m_MetalMarble.GetComponent<Glow>();
		}
		
		// Get all electric emitters in the level
		GameObject[] ElectricObjects = GameObject.FindGameObjectsWithTag("Conductor");
		foreach(GameObject cElectricObject in ElectricObjects)
		{
			ParticleEmitter[] EmitterInObject = cElectricObject.GetComponentsInChildren<ParticleEmitter>();
			for(int i = 0; i < EmitterInObject.Length; i++)
			{
				m_AllElectricEmitters.Add(EmitterInObject[i]);
			}
		}
		
		// Get the checkpoint in the level
		m_LevelCheckpoint = GameObject.FindGameObjectWithTag("Checkpoint");
		if(m_LevelCheckpoint != null)
		{
			// Get the checkpoint script
			m_LevelCheckpointScript = m_LevelCheckpoint.GetComponent<Checkpoint>();
			
			// The restart positions are published as soon as the level loads, before any marble
			// reaches the checkpoint.
			MainGame.m_vPaperCheckpointPos = m_LevelCheckpointScript.m_PaperPosOnRestart;
			MainGame.m_vRubberCheckpointPos = m_LevelCheckpointScript.m_RubberPosOnRestart;
			MainGame.m_vMetalCheckpointPos = m_LevelCheckpointScript.m_MetalPosOnRestart;
			
			// Marbles not in the level, or a restart from the checkpoint, count as already at the checkpoint
			if(m_MainGameInstance.m_bPaperInLevel == false || MainGame.m_bStartLevelFromCheckpoint == true)
			{
				m_LevelCheckpointScript.m_bPaperAtCheckpoint = true;
			}
			if(m_MainGameInstance.m_bRubberInLevel == false || MainGame.m_bStartLevelFromCheckpoint == true)
			{
				m_LevelCheckpointScript.m_bRubberAtCheckpoint = true;
			}
			if(m_MainGameInstance.m_bMetalInLevel == false || MainGame.m_bStartLevelFromCheckpoint == true)
			{
				m_LevelCheckpointScript.m_bMetalAtCheckpoint = true;
			}
		}
		
		// Get all the fans in the level
		m_FansInLevel = GameObject.FindGameObjectsWithTag("Fan");
		for(int i = 0; i < m_FansInLevel.Length; i++)
		{
			// Get the play wind sound collider
			Transform t = m_FansInLevel[i].transform.Find("PlayWindSound");
			m_WindSoundColliders.Add (t.GetComponent<BoxCollider>());
			
			// Get the level fan script
			m_LevelFanScripts.Add(m_FansInLevel[i].GetComponent<BaseFanScript>());
			
			// Get each fan's stuff
			BoxCollider fanBoxCollider = m_FansInLevel[i].GetComponent<BoxCollider>();
			m_vCenterOfFans.Add(fanBoxCollider.center);
			m_vSizeOfFans.Add(fanBoxCollider.size);
			
			// Get the wind particles
			ParticleEmitter WindParticles = m_FansInLevel[i].GetComponentInChildren<ParticleEmitter>();
			m_fWindEnergyOfFans.Add(WindParticles.maxEnergy);
		}	
		
		// Get all the fires in the level
		m_FiresInLevel = GameObject.FindGameObjectsWithTag("Fire");
		for(int i = 0; i < m_FiresInLevel.Length; i++)
		{
			Transform t = m_FiresInLevel[i].transform.Find("PlayFireSound");
			m_FireSoundColliders.Add(t.GetComponent<BoxCollider>());
		}
		
		// Get all the conductors in the level
		m_ConductorsInLevel = GameObject.FindGameObjectsWithTag("Conductor");
		for(int i = 0; i < m_ConductorsInLevel.Length; i++)
		{
			Transform t = m_ConductorsInLevel[i].transform.Find("PlayShockSound");
			m_ElectricSoundColliders.Add(t.GetComponent<BoxCollider>());
		}

	}
	
	// Update is called once per frame
	void Update () {
		// The instance is fetched again every frame rather than relying on the reference cached in
		// Start.
		m_MainGameInstance = (MainGame)MainGame.GetInstance();
		
		// Check for marble sound delay - make sure marbles can't play collision sounds all the time, cause they'll break!
		// Count the timer down if the collision sound is delayed
		if(m_fMarbleSoundDelayTimer < m_fMarbleSoundDelay)
		{
			m_fMarbleSoundDelayTimer -= Time.deltaTime;
		}
		// Reset timer when elapsed
		if(m_fMarbleSoundDelayTimer <= 0)
		{
			m_fMarbleSoundDelayTimer = m_fMarbleSoundDelay;
		}
		
		// Prevent crate hit sound for metal occuring multiple times
		if(m_bCanPlayCrateSound == false)
		{
			m_fCrateSoundDelay -= Time.deltaTime;
			if(m_fCrateSoundDelay < 0)
			{
				m_fCrateSoundDelay = 1.0f;
				m_bCanPlayCrateSound = true;
			}
		}
		
		// Check if the game is paused -- hence, all sounds must be paused too! Unpause sounds are in the main game class
		if(m_MainGameInstance.m_bIsPaused == true)
		{
			return;
		}
		
		// Check if marble is in a location to play the ongoing wind sound
		if(m_bInWindTrigger)
		{
			bool bStopWindSound = true;
			
			// Go through each fan
			for(int i = 0; i < m_FansInLevel.Length; i++)
			{
				// An inactive fan never keeps the wind sound going, even if the marble is inside
				// its box.
				if(m_LevelFanScripts[i].m_bIsActive == false)
				{
					continue;
				}
				
				// Go through each possible fan sound collider
				if(m_MainGameInstance.m_bPaperInLevel)
				{
					if(m_WindSoundColliders[i].bounds.Contains(m_PaperMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_PaperMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["wind"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["wind"].Play();
						}
						bStopWindSound = false;
						// The first fan that holds the selected marble is enough, so the search
						// stops there.
						break;
					}
				}
				if(m_MainGameInstance.m_bRubberInLevel)
				{
					if(m_WindSoundColliders[i].bounds.Contains(m_RubberMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_RubberMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["wind"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["wind"].Play();
						}
						bStopWindSound = false;
						break;
					}
				}
				if(m_MainGameInstance.m_bMetalInLevel)
				{  
					if(m_WindSoundColliders[i].bounds.Contains(m_MetalMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_MetalMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["wind"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["wind"].Play();
						}
						bStopWindSound = false;
						break;
					}
				}
			}
			
			// Turn off the sound if it's not played
			if(bStopWindSound)
			{
				if(m_MainGameInstance.m_2DSoundEffects.ContainsKey("wind") == true)
				{
					if(m_MainGameInstance.m_2DSoundEffects["wind"].isPlaying == true)
					{
						m_MainGameInstance.m_2DSoundEffects["wind"].Stop();
					}
				}
			}
		}
		// If not just stop
		else
		{
			if(m_MainGameInstance.m_2DSoundEffects.ContainsKey("wind") == true)
			{
				if(m_MainGameInstance.m_2DSoundEffects["wind"].isPlaying == true)
				{
					m_MainGameInstance.m_2DSoundEffects["wind"].Stop();
				}
			}
		}
		
		// Check if in fire trigger
		if(m_bInFireTrigger)
		{
			bool bStopFireSound = true;
			
			// This mirrors the wind check. The loop assumes m_FireSoundColliders has one entry per
			// fire in m_FiresInLevel.
			for(int i = 0; i < m_FiresInLevel.Length; i++)
			{
				// Go through each possible fire sound collider
				if(m_MainGameInstance.m_bPaperInLevel)
				{
					if(m_FireSoundColliders[i].bounds.Contains(m_PaperMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_PaperMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["fire"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["fire"].Play();
						}
						bStopFireSound = false;
						break;
					}
				}
				if(m_MainGameInstance.m_bRubberInLevel)
				{
					if(m_FireSoundColliders[i].bounds.Contains(m_RubberMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_RubberMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["fire"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["fire"].Play();
						}
						bStopFireSound = false;
						break;
					}
				}
				if(m_MainGameInstance.m_bMetalInLevel)
				{  
					if(m_FireSoundColliders[i].bounds.Contains(m_MetalMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_MetalMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["fire"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["fire"].Play();
						}
						bStopFireSound = false;
						break;
					}
				}
			}
			
			// Turn off the sound if it's not played
			if(bStopFireSound)
			{
				if(m_MainGameInstance.m_2DSoundEffects.ContainsKey("fire") == true)
				{
					if(m_MainGameInstance.m_2DSoundEffects["fire"].isPlaying == true)
					{
						m_MainGameInstance.m_2DSoundEffects["fire"].Stop();
					}
				}
			}
		}
		// If marble is not in fire trigger
		else
		{
			if(m_MainGameInstance.m_2DSoundEffects.ContainsKey("fire") == true)
			{
				if(m_MainGameInstance.m_2DSoundEffects["fire"].isPlaying == true)
				{
					m_MainGameInstance.m_2DSoundEffects["fire"].Stop();
				}
			}
		}
		
		// Check if in shock trigger
		if(m_bInShockTrigger)
		{
			bool bStopElectricSound = true;
			
			// This mirrors the wind check. Conductors have no active flag, so any conductor's box
			// keeps the sound going.
			for(int i = 0; i < m_ConductorsInLevel.Length; i++)
			{
				// Go through each possible electric sound collider
				if(m_MainGameInstance.m_bPaperInLevel)
				{
					if(m_ElectricSoundColliders[i].bounds.Contains(m_PaperMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_PaperMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["electric"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["electric"].Play();
						}
						bStopElectricSound = false;
						break;
					}
				}
				if(m_MainGameInstance.m_bRubberInLevel)
				{
					if(m_ElectricSoundColliders[i].bounds.Contains(m_RubberMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_RubberMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["electric"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["electric"].Play();
						}
						bStopElectricSound = false;
						break;
					}
				}
				if(m_MainGameInstance.m_bMetalInLevel)
				{  
					if(m_ElectricSoundColliders[i].bounds.Contains(m_MetalMarble.transform.position) == true && m_MainGameInstance.m_SelectedMarble == m_MetalMarble)
					{
						if(m_MainGameInstance.m_2DSoundEffects["electric"].isPlaying == false)
						{
							m_MainGameInstance.m_2DSoundEffects["electric"].Play();
						}
						bStopElectricSound = false;
						break;
					}
				}
			}
			
			// Turn off the sound if it's not played
			if(bStopElectricSound)
			{
				if(m_MainGameInstance.m_2DSoundEffects.ContainsKey("electric") == true)
				{
					if(m_MainGameInstance.m_2DSoundEffects["electric"].isPlaying == true)
					{
						m_MainGameInstance.m_2DSoundEffects["electric"].Stop();
					}
				}
			}
		}
		// If marble is not in shock trigger
		else
		{
			if(m_MainGameInstance.m_2DSoundEffects.ContainsKey("electric") == true)
			{
				if(m_MainGameInstance.m_2DSoundEffects["electric"].isPlaying == true)
				{
					m_MainGameInstance.m_2DSoundEffects["electric"].Stop();
				}
			}
		}
		
	}
	
	void OnCollisionEnter(Collision col)
	{
		// Don't read collisions between marbles!
		if(col.gameObject.transform.name == "Paper Marble" || col.gameObject.transform.name == "Rubber Marble" || col.gameObject.transform.name == "Metal Marble")
		{
			return;
		}
		
		// Only hit if it's a crate, you're the metal marble, and you're boosting
		if(col.gameObject.name.IndexOf("Crate") != -1 && m_bIsMetal && m_MainGameInstance.m_bMetalIsBoosting && m_bCanPlayCrateSound == true)
		{
			m_bCanPlayCrateSound = false;
			m_MainGameInstance.m_2DSoundEffects["crateHit"].Play();
		}
		
		// Get the contact normal and velocity
		Vector3 vColNorm = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 vVelocity = col.relativeVelocity;
		Vector3 vImpact = col.impactForceSum;
		if(col.contacts.Length > 0) // Uses the first detected contact
		{
			vColNorm = col.contacts[0].normal;
		}
		
		// Save the last contact of all marbles
		if(m_bIsPaper)
		{
			m_MainGameInstance.m_vPaperLastColNorm = vColNorm;
		}
		else if(m_bIsRubber)
		{
			m_MainGameInstance.m_vRubberLastColNorm = vColNorm;
		}
		else if(m_bIsMetal)
		{
			m_MainGameInstance.m_vMetalLastColNorm = vColNorm;
		}
		
		// Check for the metal boost collision reset
		if(m_bIsMetal && col.gameObject.name.IndexOf("BuzzSawBlade") == -1)
		{
			if(Mathf.Abs(vColNorm.z) >= 0.9f || Mathf.Abs(vColNorm.x) >= 0.9f)
			{
				if(m_MainGameInstance.m_fBoostStopDelay < 0.0f)
				{
					if(col.gameObject.name.IndexOf("Crate") == -1 && col.gameObject.name.IndexOf("Fence") == -1
						&& col.gameObject.name.IndexOf("polySurface") == -1)
					{
						m_MainGameInstance.m_fBoostStopDelay = 0.1f;
						m_MainGameInstance.m_fMetalBoostTimer = 0.8f;
						m_MainGameInstance.m_bMetalIsBoosting = false;
						m_MainGameInstance.m_bMetalCanBoost = false;
					}
				}
			}
		}
		
		// Check for the paper fustrum collision
		if(m_bIsPaper && vColNorm.y < 0)
		{
			if(m_MainGameInstance.m_bPaperIsGrowing == true && (m_MainGameInstance.m_fPaperCurrentScale != m_MainGameInstance.m_fPaperStartScale))
			{
				m_MainGameInstance.m_bPaperIsGrowing = false;
				m_MainGameInstance.m_bPaperIsShrinking = true;
			}
		}
		
		// Check for rubber hit ground type thingy
		if(m_bIsRubber)
		{
			PlaySoundOnImpact pSound = col.gameObject.GetComponent<PlaySoundOnImpact>();
			
			// Only for objects without their own impact sound
			if(m_MainGameInstance.m_bRubberInWater == false && m_MainGameInstance.m_bRubberIsDead == false && pSound == null)
			{
				// Find the hit direction
				int hitDir = 1;
				if(Mathf.Abs(vColNorm.y) > Mathf.Abs(vColNorm.x) && Mathf.Abs(vColNorm.y) > Mathf.Abs(vColNorm.z))
				{
					hitDir = 2;
				}
				else if(Mathf.Abs(vColNorm.z) > Mathf.Abs(vColNorm.x) && Mathf.Abs(vColNorm.z) > Mathf.Abs(vColNorm.y))
				{
					hitDir = 3;
				}
				
				// Hit the ground sideways
				if(((hitDir == 1 && Mathf.Abs(vVelocity.x) > 5.0f && Mathf.Abs(vImpact.x) > 10.0f) ||
					(hitDir == 2 && Mathf.Abs(vVelocity.y) > 5.0f && Mathf.Abs(vImpact.y) > 20.0f) ||
					(hitDir == 3 && Mathf.Abs(vVelocity.z) > 5.0f && Mathf.Abs(vImpact.z) > 10.0f)))
				{
					// Begin the timer
					if(m_fMarbleSoundDelayTimer == m_fMarbleSoundDelay)
					{
						m_fMarbleSoundDelayTimer -= Time.deltaTime;
						
						// Play the sound
						if(m_bIsRubber && m_MainGameInstance.m_fRubberOffGroundTimer <= 0)
						{
							// The 0.1 second off-ground timer also keeps a second landing sound
							// from starting immediately.
							m_MainGameInstance.m_fRubberOffGroundTimer = 0.1f;
							
							// Convert to absolute
							float velConvert = Mathf.Abs(vVelocity.y);
							float maxSoundConvert = (m_MainGameInstance.m_OriginalSoundVolumes["rubberLand"] * MainMenuScript.m_fGlobalEffectsVolume);
							float vol = (velConvert / 50.0f) * (m_MainGameInstance.m_OriginalSoundVolumes["rubberLand"] * MainMenuScript.m_fGlobalEffectsVolume);
							if(vol > maxSoundConvert)
							{
								vol = maxSoundConvert;
							}
							m_MainGameInstance.m_2DSoundEffects["rubberLand"].volume = vol;
							m_MainGameInstance.m_2DSoundEffects["rubberLand"].Play();
						}
					}
				}
			}
		}
	}
	
	void OnCollisionStay(Collision col)
	{
		// Don't read collisions between marbles!
		if(col.gameObject.transform.name == "Paper Marble" || col.gameObject.transform.name == "Rubber Marble" || col.gameObject.transform.name == "Metal Marble")
		{
			return;
		}
		
		// Get the contact normal and velocity
		Vector3 vColNorm = new Vector3(0.0f, 0.0f, 0.0f);
		if(col.contacts.Length > 0) // Uses the first detected contact
		{
			vColNorm = col.contacts[0].normal;
		}
		
		// Save the last contact of all marbles
		if(m_bIsPaper)
		{
			m_MainGameInstance.m_vPaperLastColNorm = vColNorm;
		}
		else if(m_bIsRubber)
		{
			m_MainGameInstance.m_vRubberLastColNorm = vColNorm;
		}
		else if(m_bIsMetal)
		{
			m_MainGameInstance.m_vMetalLastColNorm = vColNorm;
		}
		
		// Make a crate heavy while the marble rests on top of it
		if(col.gameObject.name.IndexOf("Crate") != -1 && vColNorm.y >= 0.9f && col.transform.childCount == 0)
		{
			col.gameObject.rigidbody.mass = 5.0f;
		}
	}
	
	void OnCollisionExit(Collision col)
	{
		// The mass is restored only if it is still the 5.0 set above, so other mass values are
		// left alone.
		if(col.gameObject.name.IndexOf("Crate") != -1 && Mathf.Approximately(col.gameObject.rigidbody.mass, 5.0f))
		{
			col.gameObject.rigidbody.mass = 0.8f;
		}
	}
	
	/// <summary>
	/// Dispatch is by substring of the trigger's name, and the first matching branch wins. A name
	/// containing two keys only reaches the earlier branch.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name.IndexOf("Horizontal Fan") != -1)
		{
			BaseFanScript cFanScript = col.gameObject.GetComponent<BaseFanScript>();
			if(cFanScript.m_bIsActive)
			{
				if(m_bIsPaper)
				{
					// Paper never hits the ground because its in the air from wind
					Vector3 vFanPos = m_PaperMarble.transform.position;
					// On entry, paper snaps to the fan's height so the fan's push starts level
					// with it.
					vFanPos.y = col.gameObject.transform.position.y; // The marble doesn't leave the ground up to the height of the fan
					m_PaperMarble.transform.position = vFanPos;
				}
			}
		}
		else if(col.gameObject.name == "FireSmoke")
		{
			// Metal is absent from this branch, so metal survives fire smoke and spikes.
			if(m_bIsPaper)
			{
				m_MainGameInstance.KillAMarble(MainGame.MarbleType.PAPER);
			}
			else if(m_bIsRubber)
			{
				m_MainGameInstance.KillAMarble(MainGame.MarbleType.RUBBER);
			}
		}
		else if(col.gameObject.name.IndexOf("Spike Tile") != -1)
		{
			if(m_bIsPaper)
			{
				m_MainGameInstance.KillAMarble(MainGame.MarbleType.PAPER);
			}
			else if(m_bIsRubber)
			{
				m_MainGameInstance.KillAMarble(MainGame.MarbleType.RUBBER);
			}
		}
		else if(col.gameObject.name.IndexOf("Button") != -1)
		{
			// Check for sound effect
			if(m_MainGameInstance.m_2DSoundEffects["buttonRelease"].isPlaying == false)
			{
				m_MainGameInstance.m_2DSoundEffects["buttonRelease"].Play();
			}
			BaseButtonScript ButtonScript = col.gameObject.GetComponent<BaseButtonScript>();
			ButtonScript.m_bIsActive = true;
			// DontRequireReceiver lets buttons without a ButtonOnEnter handler work without
			// errors.
			col.gameObject.SendMessage("ButtonOnEnter", SendMessageOptions.DontRequireReceiver);
		}
		else if(col.gameObject.name.IndexOf("Electric") != -1)
		{
			if(m_bIsRubber)
			{
				m_MainGameInstance.m_bRubberInElectricity = true;
				m_MainGameInstance.m_ParticleSystems["ElectricBall"].Play();
				m_MainGameInstance.m_ParticleSystems["ElectricBall"].transform.position = m_RubberMarble.transform.position;
				
				// Disable sparking
				for(int i = 0; i < m_AllElectricEmitters.Count; i++)
				{
					// An emitter belongs to this field when its grandparent is the field's
					// transform. Only those emitters stop and clear while rubber is inside.
					if(m_AllElectricEmitters[i].transform.parent.transform.parent == col.gameObject.transform)
					{
						m_AllElectricEmitters[i].emit = false;
						m_AllElectricEmitters[i].ClearParticles();
					}
				}
			}
			if(m_bIsPaper)
			{
				// Check the m_bRubberInElectricity just in case a paper lands in the field just created by rubber when it died
				if(m_MainGameInstance.m_bRubberInElectricity == false)
				{
					m_MainGameInstance.m_ParticleSystems["Thunderbolt"].Play();
					m_MainGameInstance.m_ParticleSystems["Thunderbolt"].transform.position = m_PaperMarble.transform.position;
					
					m_MainGameInstance.KillAMarble(MainGame.MarbleType.PAPER);
				}
			}
		}
		else if(col.gameObject.name == "Endpoint")
		{
			if(m_bIsPaper)
			{
				m_MainGameInstance.m_bPaperAtEnd = true;
				m_GlowScript.hilite = true;
			}
			else if(m_bIsRubber)
			{
				m_MainGameInstance.m_bRubberAtEnd = true;
				m_GlowScript.hilite = true;
				Color tmpColor = Color.white;
				tmpColor.b = 211f / 255f;
				m_GlowScript.color = tmpColor;
			}
			else if(m_bIsMetal)
			{
				m_MainGameInstance.m_bMetalAtEnd = true;
				m_GlowScript.hilite = true;
			}
		}
		else if(col.gameObject.name.IndexOf("Water") != -1)
		{
			if(m_bIsRubber)
			{
				// The flag ensures the splash, the velocity capture and the enter-count logic run
				// once per entry, even though OnTriggerStay keeps reasserting it.
				if(m_MainGameInstance.m_bRubberInWater == false)
				{
					m_MainGameInstance.m_bRubberCanJump = true;
					m_MainGameInstance.m_bRubberInWater = true;
					m_MainGameInstance.m_fRubberVelInWater = m_RubberMarble.rigidbody.velocity.y;
					m_MainGameInstance.m_2DSoundEffects["waterSplash"].Play();
					if(m_MainGameInstance.m_bRubberEnteredWaterOnce == false)
					{
						m_MainGameInstance.m_bRubberEnteredWaterOnce = true;
					}
					else
					{
						// The first entry sets Once, and every later entry sets Twice.
						m_MainGameInstance.m_bRubberEnteredWaterTwice = true;
					}

					ParticleSystem splashParticle = m_MainGameInstance.m_ParticleSystems["waterSplashUp"];
					ParticleEmitter Medium = m_MainGameInstance.m_ParticleEffects["waterSplashMedium"];
					if(Medium != null)
					{
						Medium.transform.position = m_RubberMarble.transform.position;
						Medium.transform.position -= new Vector3(0.0f, 1.5f, 0.0f);
						// A new splash starts only once the previous one has no particles left, so
						// rapid re-entries never stack effects.
						if(Medium.particleCount <= 0)
						{
							Medium.Emit();
						}
					}
					if(splashParticle != null)
					{
						splashParticle.transform.position = m_RubberMarble.transform.position;
						splashParticle.transform.position -= new Vector3(0.0f, 1.5f, 0.0f);
						if(splashParticle.particleCount <= 0)
						{
							splashParticle.Play();
						}
					}

				}
			}
			else if(m_bIsMetal)
			{
				m_MainGameInstance.m_bMetalInWater = true;
				
				// Prevent the sound from playing just for hitting the level
				if(m_MainGameInstance.m_bStartTimerOnMove == false)
				{
					m_MainGameInstance.m_2DSoundEffects["waterSplash"].Play();
				}

				ParticleSystem splashParticle = m_MainGameInstance.m_ParticleSystems["waterSplashUp"];
				ParticleEmitter Medium = m_MainGameInstance.m_ParticleEffects["waterSplashMedium"];
				if(Medium != null)
				{
					Medium.transform.position = m_MetalMarble.transform.position;
					Medium.transform.position -= new Vector3(0.0f, 1.5f, 0.0f);
					if(Medium.particleCount <= 0)
					{
						Medium.Emit();
					}
				}
				if(splashParticle != null)
				{
					splashParticle.transform.position = m_MetalMarble.transform.position;
					splashParticle.transform.position -= new Vector3(0.0f, 1.5f, 0.0f);
					if(splashParticle.particleCount <= 0)
					{
						splashParticle.Play();
					}
				}
				
				
			}
			else if(m_bIsPaper)
			{
				m_MainGameInstance.KillAMarble(MainGame.MarbleType.PAPER);
			}
		}
		else if(col.gameObject.name.IndexOf("TrapDoor") != -1)
		{
			// Paper never collapses trap doors. A door that is already collapsing is left as it
			// is.
			if(m_bIsPaper == false) // No paper - too light
			{
				TrapDoor TrapDoorScript = col.gameObject.GetComponent<TrapDoor>();
				if(TrapDoorScript.m_bDoCollapse == false)
				{
					TrapDoorScript.m_bDoCollapse = true;
				}
			}
		}
		// Check for collision triggers of the fire and wind -- cannot just check for contains because it needs to check for marble and type of marble
		else if(col.gameObject.name.IndexOf("PlayShockSound") != -1)
		{
			if(m_MainGameInstance.m_2DSoundEffects["electric"].isPlaying == false)
			{
				m_MainGameInstance.m_2DSoundEffects["electric"].Play();
			}
		}
		else if(col.gameObject.name.IndexOf("Checkpoint") != -1)
		{
			// Each marble triggers its checkpoint effect once. The "all" sound and the
			// restart-from-checkpoint state follow when the third flag is set. Flags preset in
			// Start, for absent marbles or restarts, count toward that total.
			if(m_bIsPaper)
			{
				// Check if checkpoint has been activated first!
				if(m_LevelCheckpointScript.m_bPaperAtCheckpoint == false)
				{
					m_LevelCheckpointScript.m_bPaperAtCheckpoint = true;
					m_MainGameInstance.m_bPaperAtCheckpoint = true;
					m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Paper"].Play();
					if(m_LevelCheckpointScript.m_bPaperAtCheckpoint && m_LevelCheckpointScript.m_bRubberAtCheckpoint && m_LevelCheckpointScript.m_bMetalAtCheckpoint)
					{
						m_MainGameInstance.m_2DSoundEffects["checkpointAll"].Play();
						MainGame.m_bStartLevelFromCheckpoint = true;
						MainGame.m_vPaperCheckpointPos = m_LevelCheckpointScript.m_PaperPosOnRestart;
						MainGame.m_vRubberCheckpointPos = m_LevelCheckpointScript.m_RubberPosOnRestart;
						MainGame.m_vMetalCheckpointPos = m_LevelCheckpointScript.m_MetalPosOnRestart;
					}
					else
					{
						m_MainGameInstance.m_2DSoundEffects["checkpointOne"].Play();
					}
				}
			}
			if(m_bIsRubber)
			{
				// Check if checkpoint has been activated first!
				if(m_LevelCheckpointScript.m_bRubberAtCheckpoint == false)
				{
					m_LevelCheckpointScript.m_bRubberAtCheckpoint = true;
					m_MainGameInstance.m_bRubberAtCheckpoint = true;
					m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Rubber"].Play();
					if(m_LevelCheckpointScript.m_bPaperAtCheckpoint && m_LevelCheckpointScript.m_bRubberAtCheckpoint && m_LevelCheckpointScript.m_bMetalAtCheckpoint)
					{
						m_MainGameInstance.m_2DSoundEffects["checkpointAll"].Play();
						MainGame.m_bStartLevelFromCheckpoint = true;
						MainGame.m_vPaperCheckpointPos = m_LevelCheckpointScript.m_PaperPosOnRestart;
						MainGame.m_vRubberCheckpointPos = m_LevelCheckpointScript.m_RubberPosOnRestart;
						MainGame.m_vMetalCheckpointPos = m_LevelCheckpointScript.m_MetalPosOnRestart;
					}
					else
					{
						m_MainGameInstance.m_2DSoundEffects["checkpointOne"].Play();
					}
				}
			}
			if(m_bIsMetal)
			{
				// Check if checkpoint has been activated first!
				if(m_LevelCheckpointScript.m_bMetalAtCheckpoint == false)
				{
					m_LevelCheckpointScript.m_bMetalAtCheckpoint = true;
					m_MainGameInstance.m_bMetalAtCheckpoint = true;
					m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Metal"].Play();
					if(m_LevelCheckpointScript.m_bPaperAtCheckpoint && m_LevelCheckpointScript.m_bRubberAtCheckpoint && m_LevelCheckpointScript.m_bMetalAtCheckpoint)
					{
						m_MainGameInstance.m_2DSoundEffects["checkpointAll"].Play();
						MainGame.m_bStartLevelFromCheckpoint = true;
						MainGame.m_vPaperCheckpointPos = m_LevelCheckpointScript.m_PaperPosOnRestart;
						MainGame.m_vRubberCheckpointPos = m_LevelCheckpointScript.m_RubberPosOnRestart;
						MainGame.m_vMetalCheckpointPos = m_LevelCheckpointScript.m_MetalPosOnRestart;
					}
					else
					{
						m_MainGameInstance.m_2DSoundEffects["checkpointOne"].Play();
					}
				}
			}
		}
	}
	
	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.name.IndexOf("Horizontal Fan") != -1)
		{
			BaseFanScript cFanScript = col.gameObject.GetComponent<BaseFanScript>();
			if(cFanScript.m_bIsActive)
			{
				if(m_bIsPaper)
				{
					m_MainGameInstance.m_bPaperBeingBlownHorizontal = true;
					
					// Check if the fan's blow velocity has been set
					Vector3 vBlow = col.gameObject.GetComponent<BaseFanScript>().m_vBlowVelocity;
					// A zero x component means no speed was set, so the default of 30 is used.
					// Otherwise x is taken as the speed along the fan's up direction.
					if(vBlow.x == 0)
					{
						m_PaperMarble.rigidbody.velocity = col.gameObject.transform.up * 30.0f; // Default blow speed
					}
					else
					{
						m_PaperMarble.rigidbody.velocity = col.gameObject.transform.up * vBlow.x; 
					}
				
					// Move the marble towards the center line of the fan
					Vector3 vFanPos = m_PaperMarble.transform.position;
					// Paper is pulled toward the fan's centre line at no more than 0.3 units per
					// call. Only the axis across the blow direction and the height are moved.
					if(Mathf.Abs(col.gameObject.transform.up.x) > 0.1f)
					{
						vFanPos.z = col.gameObject.transform.position.z;
					}
					if(Mathf.Abs(col.gameObject.transform.up.z) > 0.1f)
					{
						vFanPos.x = col.gameObject.transform.position.x;
					}
					vFanPos.y = col.gameObject.transform.position.y;
					m_PaperMarble.transform.position = Vector3.MoveTowards(m_PaperMarble.transform.position, vFanPos, 0.3f);
				}
			}
		}
		else if(col.gameObject.name.IndexOf("Vertical Fan") != -1)
		{
			BaseFanScript cFanScript = col.gameObject.GetComponent<BaseFanScript>();
			if(cFanScript.m_bIsActive)
			{
				if(m_bIsPaper)
				{
					m_MainGameInstance.m_bPaperBeingBlownVertical = true;
					
					// Cap the max speed
					Vector3 vCurVel = m_PaperMarble.rigidbody.velocity;
					// Speeds above 15 are scaled by at least 0.6. Example: x = 20 gives a factor
					// of 0.75 and a result of 15. x = 30 gives 0.6 and a result of 18.
					if(Mathf.Abs(vCurVel.x) > 15.0f)
					{
						vCurVel.x *= Mathf.Max(0.6f, 15.0f/Mathf.Abs(vCurVel.x));
					}
					if(Mathf.Abs(vCurVel.z) > 15.0f)
					{
						vCurVel.z *= Mathf.Max(0.6f, 15.0f/Mathf.Abs(vCurVel.z));
					}
					
					// Check if the fan's blow velocity has been set
					Vector3 vBlow = col.gameObject.GetComponent<BaseFanScript>().m_vBlowVelocity;
					// Each non-zero blow component replaces that axis of the capped velocity
					// outright.
					if(vBlow.x != 0) { vCurVel.x = vBlow.x; }
					if(vBlow.y != 0) { vCurVel.y = vBlow.y; }
					if(vBlow.z != 0) { vCurVel.z = vBlow.z; }
					
					m_PaperMarble.rigidbody.velocity = vCurVel;
				}
			}
		}
		else if(col.gameObject.name.IndexOf("Button") != -1)
		{
			BaseButtonScript ButtonScript = col.gameObject.GetComponent<BaseButtonScript>();
			ButtonScript.m_bIsActive = true;
		}
		else if(col.gameObject.name.IndexOf("Electric") != -1)
		{
			if(m_bIsPaper)
			{	
				// Check the m_bRubberInElectricity just in case a paper lands in the field just created by rubber when it died
				if(m_MainGameInstance.m_bRubberInElectricity == false)
				{
					m_MainGameInstance.KillAMarble(MainGame.MarbleType.PAPER);
				}
			}
			if(m_bIsRubber)
			{
				m_MainGameInstance.m_bRubberInElectricity = true;
				m_MainGameInstance.m_ParticleSystems["ElectricBall"].transform.position = m_RubberMarble.transform.position;
			}
		}
		else if(col.gameObject.name.IndexOf("Water") != -1)
		{
			// The water object last touched by any marble is shared through MainGame.
			m_MainGameInstance.water = col.gameObject;
			if(m_bIsRubber)
			{
				m_MainGameInstance.m_bRubberInWater = true;
			}
			else if(m_bIsMetal)
			{
				m_MainGameInstance.m_bMetalInWater = true;
			}
		}
		// Check for collision triggers of the fire and wind -- cannot just check for contains because it needs to check for marble and type of marble
		else if(col.gameObject.name.IndexOf("PlayShockSound") != -1)
		{
			// Stay, rather than Enter, keeps these shared flags true while any marble remains
			// inside. Exit clears them, even if another marble is still inside.
			m_bInShockTrigger = true;
		}
		else if(col.gameObject.name.IndexOf("PlayWindSound") != -1)
		{
			m_bInWindTrigger = true;
		}
		else if(col.gameObject.name.IndexOf("PlayFireSound") != -1)
		{
			m_bInFireTrigger = true;
		}
		else if(col.gameObject.name.IndexOf("Checkpoint") != -1)
		{
			// Move the particle system with the player
			if(m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Paper"].isPlaying == true)
			{
				m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Paper"].transform.position = m_PaperMarble.transform.position;
			}
			if(m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Rubber"].isPlaying == true)
			{
				m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Rubber"].transform.position = m_RubberMarble.transform.position;
			}
			if(m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Metal"].isPlaying == true)
			{
				m_MainGameInstance.m_ParticleSystems["CheckpointEffect_Metal"].transform.position = m_MetalMarble.transform.position;
			}
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.name.IndexOf("Horizontal Fan") != -1)
		{
			if(m_bIsPaper)
			{
				m_MainGameInstance.m_bPaperBeingBlownHorizontal = false;
			}
		}
		else if(col.gameObject.name.IndexOf("Vertical Fan") != -1)
		{
			if(m_bIsPaper)
			{
				m_MainGameInstance.m_bPaperBeingBlownVertical = false;
			}
		}
		else if(col.gameObject.name.IndexOf("Button") != -1)
		{
			// Check for sound effect
			if(MainGame.GetInstance().m_2DSoundEffects["buttonPress"].isPlaying == false)
			{
				MainGame.GetInstance().m_2DSoundEffects["buttonPress"].Play();
			}
			BaseButtonScript ButtonScript = col.gameObject.GetComponent<BaseButtonScript>();
			ButtonScript.m_bIsActive = false;
			col.gameObject.SendMessage("ButtonOnExit", SendMessageOptions.DontRequireReceiver);
		}
		else if(col.gameObject.name.IndexOf("Electric") != -1)
		{
			if(m_bIsRubber)
			{
				m_MainGameInstance.m_bRubberInElectricity = false;
				m_MainGameInstance.m_ParticleSystems["ElectricBall"].Stop();
				
				// Re-enable sparking
				ParticleEmitter[] AllSparks = col.gameObject.GetComponentsInChildren<ParticleEmitter>();
				for(int i = 0; i < AllSparks.Length; i++)
				{
					AllSparks[i].emit = true;
				}
			}
		}
		else if(col.gameObject.name == "Endpoint")
		{
			if(m_bIsPaper)
			{
				m_MainGameInstance.m_bPaperAtEnd = false;
				m_GlowScript.hilite = false;
			}
			else if(m_bIsRubber)
			{
				m_MainGameInstance.m_bRubberAtEnd = false;
				m_GlowScript.hilite = false;
			}
			else if(m_bIsMetal)
			{
				m_MainGameInstance.m_bMetalAtEnd = false;
				m_GlowScript.hilite = false;
			}
		}
		else if(col.gameObject.name.IndexOf("Water") != -1)
		{
			if(m_bIsRubber)
			{
				m_MainGameInstance.m_bRubberInWater = false;
			}
			else if(m_bIsMetal)
			{
				m_MainGameInstance.m_bMetalInWater = false;
			}
		}
		// Check for collision triggers of the fire and wind -- cannot just check for contains because it needs to check for marble and type of marble
		else if(col.gameObject.name.IndexOf("PlayShockSound") != -1)
		{
			m_bInShockTrigger = false;
		}
		else if(col.gameObject.name.IndexOf("PlayWindSound") != -1)
		{
			m_bInWindTrigger = false;
		}
		else if(col.gameObject.name.IndexOf("PlayFireSound") != -1)
		{
			m_bInFireTrigger = false;
		}
	}
}
