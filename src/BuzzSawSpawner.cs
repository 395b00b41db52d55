/*
 * Spawns saw blades on a fixed real-time interval. Each blade grows from zero scale and waits one
 * interval with its collider off, then gets launched. Spawning and launching overlap: while one
 * blade waits in hurlBlade, the next timer tick already creates another.
 */
using System;
using System.Collections;
using UnityEngine;

public class BuzzSawSpawner : MonoBehaviour
{
	public float _sawBladeScale = 3f;

	public bool bCanHitMagnet = false;

	/// <summary>
	/// Seconds between spawns, and also how long each new blade waits before launching.
	/// </summary>
	public float _spawnInterval = 1f;

	public float _sawDisappearTime = 5f;

	public BuzzSaw _blade;

	public Vector3 _bladeVelocity;

	private BuzzSaw _newBlade;

	private float fSpawnTimer = 0f;

	public AudioSource m_BladeLaunchSound;

	/// <summary>
	/// Launch sound's inspector volume, saved so the global volume scales it fresh each time
	/// instead of compounding.
	/// </summary>
	private float fInitialVolume = 1f;

	
	private void Start()
	{
		if (m_BladeLaunchSound)
		{
			fInitialVolume = m_BladeLaunchSound.volume;
		}
	}

	private void Update()
	{
		if (!MainGame.GetInstance().m_bIsPaused)
		{
			// Uses real time, so slow motion does not change the spawn rate.
			this.fSpawnTimer += Time.deltaTime / Time.timeScale;
			if (this.fSpawnTimer > this._spawnInterval)
			{
				this.fSpawnTimer = 0f;
				this.spawnBlade();
			}
		}
	}

	private void spawnBlade()
	{
		Vector3 localScale = Vector3.zero;
		// Uniform target scale, e.g. 3 gives (3, 3, 3); the blade tweens to it over 0.3 seconds.
		localScale.x = (localScale.y = (localScale.z = this._sawBladeScale));
		this._newBlade = (BuzzSaw)UnityEngine.Object.Instantiate(this._blade, base.transform.position, base.transform.rotation);
		this._newBlade.transform.localScale = Vector3.zero;
		// The collider stays off until launch, so a growing blade cannot hit anything.
		this._newBlade.GetComponent<MeshCollider>().enabled = false;
		iTween.ScaleTo(this._newBlade.gameObject, localScale, 0.3f);
		this._newBlade.vOriginalPos = this._newBlade.transform.localPosition;
		this._newBlade.vMoveSpeed = this._bladeVelocity;

		if (bCanHitMagnet)
		{
			_newBlade.gameObject.AddComponent<Rigidbody>();
			_newBlade.rigidbody.isKinematic = true;
			_newBlade.rigidbody.mass = 7f;
			_newBlade.rigidbody.drag = 0f;
			_newBlade.rigidbody.angularDrag = 0.05f;
			// A kinematic body with frozen rotation and height lets the blade register physics
			// contacts without being pushed around.
			_newBlade.rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionY;
		}

		// A blade knocked loose by the metal marble flies along the spawner's forward direction at
		// 45 units per second.
		this._newBlade.vImpactVelocity = base.transform.forward * 45f;
		StartCoroutine(hurlBlade(this._spawnInterval));
	}

	private IEnumerator hurlBlade(float waitTime)
	{
		// The next spawn replaces _newBlade before the wait ends, so the blade is kept here.
		BuzzSaw blade = this._newBlade;
		yield return new WaitForSeconds(waitTime);
		blade.bHasLaunched = true;
		blade.GetComponent<MeshCollider>().enabled = true;
		blade.fTimeBeforeDestroy = _sawDisappearTime;
		// Plays the launch sound only if the selected marble is within 100 units and the sound is
		// not already playing.
		float distance = Vector3.Distance(base.transform.position, MainGame.GetInstance().m_SelectedMarble.transform.position);
		if (m_BladeLaunchSound && (distance < 100f) && !m_BladeLaunchSound.isPlaying)
		{
			// E.g. an inspector volume of 0.8 and a global volume of 0.5 give 0.4.
			m_BladeLaunchSound.volume = fInitialVolume * MainMenuScript.m_fGlobalEffectsVolume;
			m_BladeLaunchSound.Play();
		}

	}
}
