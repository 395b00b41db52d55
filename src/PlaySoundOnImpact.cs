/*
 * Plays a marble-hit sound or an object-hit sound when something collides with or enters this
 * object, using AudioSources that MainGame keeps in m_2DSoundEffects under each clip's name. Each
 * sound has a cooldown timer: a value equal to its delay means ready, and playing drops it just
 * below. Update then counts it down in unscaled time and resets it to the delay once it reaches 0.
 * Marbles are recognised by names containing "Rubber Marble", "Paper Marble" or "Metal Marble";
 * any other body plays the object sound only above m_fMinVelocity.
 */
using UnityEngine;

public class PlaySoundOnImpact : MonoBehaviour 
{
	/*
	 * All these attributes are public because they will be changed in the editor.
	 */
	public AudioClip m_MarbleHitSound = null;
	public AudioClip m_ObjectHitSound = null;
	public float m_fMinVelocity = 1.0f;
	public float m_fMinMarbleVelocity = 10.0f;
    public GameObject m_ObjectToHit = null;

    //private attributes
	private AudioSource m_MarbleHitAudioSource = null;
	private AudioSource m_ObjectHitAudioSource = null;
	private MainGame m_MainGameInstance = null;
	private float m_fMarbleSoundDelayTimer;
	private float m_fMarbleSoundVolume = 1.0f;
	private float m_fMarbleSoundDelay = 0.3f;
	private float m_fObjectSoundDelay = 0.3f;
	private float m_fObjectSoundDelayTimer;

	private void Start()
	{
		m_MainGameInstance = MainGame.GetInstance();
		// Timers start equal to their delays, so both sounds are ready at first.
		m_fMarbleSoundDelayTimer = m_fMarbleSoundDelay;
		m_fObjectSoundDelayTimer = m_fObjectSoundDelay;
	}
	
	private void Update()
	{
		m_MainGameInstance = MainGame.GetInstance();
		// Sources are looked up in Update, only while still unset and only when their clip is
		// assigned.
		if (m_MarbleHitAudioSource == null && m_MarbleHitSound != null)
		{
			m_MarbleHitAudioSource = m_MainGameInstance.m_2DSoundEffects[m_MarbleHitSound.name];
			// Base volume for the marble sound; the collision path multiplies it by impact speed.
			m_fMarbleSoundVolume = m_MainGameInstance.m_OriginalSoundVolumes[m_MarbleHitSound.name];
		}
		if (m_ObjectHitAudioSource == null && m_ObjectHitSound != null)
		{
			m_ObjectHitAudioSource = m_MainGameInstance.m_2DSoundEffects[m_ObjectHitSound.name];
		}

		// While paused the cooldowns stop counting.
		if (m_MainGameInstance.m_bIsPaused) return;

		if (m_fMarbleSoundDelayTimer < m_fMarbleSoundDelay)
		{
            // Dividing by timeScale counts real seconds regardless of slow motion. With a delay of
            // 0.3 the sound becomes ready again about 0.3 s after it played.
            m_fMarbleSoundDelayTimer -= Time.deltaTime/Time.timeScale;
		}
		if(m_fMarbleSoundDelayTimer <= 0.0f)
		{
			m_fMarbleSoundDelayTimer = m_fMarbleSoundDelay;
		}
		if (m_fObjectSoundDelayTimer < m_fObjectSoundDelay)
		{
            m_fObjectSoundDelayTimer -= Time.deltaTime / Time.timeScale;
		}
		if (m_fObjectSoundDelayTimer <= 0.0f)
		{
			m_fObjectSoundDelayTimer = m_fObjectSoundDelay;
		}
	}

	/// <summary>
	/// This method plays the marble hit sound, if the marble bounces from an
	/// object and colliders are used.
	/// </summary>
	/// <param name="col">
	/// The collision information.
	/// </param>
	private void OnCollisionEnter(Collision col)
	{
		string sColName = col.gameObject.name;
		Vector3 vVelocity = col.relativeVelocity;
        Vector3 normal = col.contacts[0].normal;
        Vector3 impact = col.impactForceSum;

		// A collision during a cooldown restarts it from nearly full, so rapid repeated contacts
		// keep the marble sound silent.
		if (m_fMarbleSoundDelayTimer > 0.0f && m_fMarbleSoundDelayTimer < m_fMarbleSoundDelay)
		{
            m_fMarbleSoundDelayTimer = m_fMarbleSoundDelay - Time.deltaTime / Time.timeScale;
		}
		if (sColName.IndexOf("Rubber Marble") != -1 || sColName.IndexOf("Paper Marble") != -1 || sColName.IndexOf("Metal Marble") != -1)
		{			
			float vol = 1.0f;
			int side = 1;
			// Picks the contact normal's dominant axis; ties fall back to x (side 1).
			if (Mathf.Abs(normal.y) > Mathf.Abs(normal.x) && Mathf.Abs(normal.y) > Mathf.Abs(normal.z)) side = 2;
			else if (Mathf.Abs(normal.z) > Mathf.Abs(normal.x) && Mathf.Abs(normal.z) > Mathf.Abs(normal.y)) side = 3;

			if (side == 1)
			{
				// Volume is the relative speed along that axis divided by 50, so a speed of 25
				// gives 0.5.
				vol = Mathf.Abs(vVelocity.x) / 50.0f;
			}
			else if (side == 2)
			{
				vol = Mathf.Abs(vVelocity.y) / 50.0f;
			}
			else if (side == 3)
			{
				vol = Mathf.Abs(vVelocity.z) / 50.0f;
			}

			// Plays only when ready; the cooldown starts even when no source is set.
			if (m_fMarbleSoundDelayTimer == m_fMarbleSoundDelay)
			{
                m_fMarbleSoundDelayTimer -= Time.deltaTime / Time.timeScale;

				// Play sound if defined
				if(m_MarbleHitAudioSource != null)
				{
					m_MarbleHitAudioSource.volume = m_fMarbleSoundVolume * vol * MainMenuScript.m_fGlobalEffectsVolume;
					m_MarbleHitAudioSource.Play(); 
				}
			}
		}
		else if (Mathf.Abs(vVelocity.x) > m_fMinVelocity ||
				 Mathf.Abs(vVelocity.y) > m_fMinVelocity ||
				 Mathf.Abs(vVelocity.z) > m_fMinVelocity)
		{
			if (m_fObjectSoundDelayTimer == m_fObjectSoundDelay)
			{
                m_fObjectSoundDelayTimer -= Time.deltaTime / Time.timeScale;
				if (m_ObjectHitAudioSource != null)
				{
                    // With m_ObjectToHit set, only that object triggers the sound; a sound already
                    // playing is never restarted.
                    if (m_ObjectToHit != null)
                    {
                        if (m_ObjectToHit == col.gameObject && !m_ObjectHitAudioSource.isPlaying)
                        {
                            m_ObjectHitAudioSource.Play();
                        }
                    }
                    else if(!m_ObjectHitAudioSource.isPlaying)
                    {
					    m_ObjectHitAudioSource.Play();
                    }
				}
			}
		}
	}

	/// <summary>
	/// This method plays the marble hit sound, if the marble bounces from an
	/// object and triggers are used.
	/// </summary>
	/// <param name="col">
	/// The collision information.
	/// </param>
	private void OnTriggerEnter(Collider col)
	{
		string sColName = col.gameObject.name;
		Vector3 vVelocity = Vector3.zero;
		Rigidbody rb = col.attachedRigidbody;
		if (rb != null)
		{
			// Velocity comes from the other collider's rigidbody; without one, only the marble
			// sound can play.
			vVelocity = col.attachedRigidbody.velocity;
		}

		if (sColName.IndexOf("Rubber Marble") != -1 || sColName.IndexOf("Paper Marble") != -1 || sColName.IndexOf("Metal Marble") != -1)
		{
			if (m_fMarbleSoundDelayTimer == m_fMarbleSoundDelay)
			{
                m_fMarbleSoundDelayTimer -= Time.deltaTime / Time.timeScale;

				// Play sound if defined
				if(m_MarbleHitAudioSource != null)
				{
					// Unlike the collision path, the volume is not set here, so the last volume
					// set is used.
					m_MarbleHitAudioSource.Play(); 
				}
			}
		}
		else if(rb != null)
		{
			if (Mathf.Abs(vVelocity.x) > m_fMinVelocity ||
				 Mathf.Abs(vVelocity.y) > m_fMinVelocity ||
				 Mathf.Abs(vVelocity.z) > m_fMinVelocity)
			{
				if (m_fObjectSoundDelayTimer == m_fObjectSoundDelay)
				{
					m_fObjectSoundDelayTimer -= Time.deltaTime / Time.timeScale;

                    if (m_ObjectHitAudioSource != null)
                    {
                        if (m_ObjectToHit != null)
                        {
                            if (m_ObjectToHit == col.gameObject && !m_ObjectHitAudioSource.isPlaying)
                            {
                                m_ObjectHitAudioSource.Play();
                            }
                        }
                        else if (!m_ObjectHitAudioSource.isPlaying)
                        {
                            m_ObjectHitAudioSource.Play();
                        }
                    }
				}
			}
		}
	}
}
