using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's manager. It rolls the selected marble, swaps marbles, pauses, runs the level timer
/// and the three specials, restarts the level when a marble dies and saves the result when every
/// marble in the level has reached the end. The 2D sounds and particle effects it hands out are the
/// ones placed under its own object, by clip name and by object name.
/// </summary>
public class MainGame : MonoBehaviour {

	public enum MarbleType { PAPER, RUBBER, METAL };

	static MainGame s_Instance;

	// Level setup, set in the editor
	public GameObject m_PaperMarble;
	public GameObject m_RubberMarble;
	public GameObject m_MetalMarble;
	public bool m_bPaperInLevel = false;
	public bool m_bRubberInLevel = false;
	public bool m_bMetalInLevel = false;
	public GameObject m_MainCamera;
	public GameObject m_MarbleFollowCam;
	public GUISkin m_MenuGUISkin;
	public float m_fCurrentLevelLowPoint = -50.0f;

	public GameObject m_SelectedMarble;

	public Dictionary<string, AudioSource> m_2DSoundEffects = new Dictionary<string, AudioSource>();
	public Dictionary<string, float> m_OriginalSoundVolumes = new Dictionary<string, float>();
	public Dictionary<string, ParticleSystem> m_ParticleSystems = new Dictionary<string, ParticleSystem>();
	public Dictionary<string, ParticleEmitter> m_ParticleEffects = new Dictionary<string, ParticleEmitter>();
	List<AudioSource> m_PausedSounds = new List<AudioSource>();

	// What the player may do; tutorials lock and unlock these
	public bool m_bIsPaused = false;
	public bool m_bCanMove = true;
	public bool m_bCanSwap = true;
	public bool m_bCanUseSpecial = true;
	public bool m_bCanMoveCamera = true;
	public bool m_bShowLevelTimer = true;

	public bool m_bPressingUp = false;
	public bool m_bPressingDown = false;
	public bool m_bPressingLeft = false;
	public bool m_bPressingRight = false;

	// The timer starts on the first move
	public bool m_bStartTimerOnMove = true;
	float m_fLevelTime = 0.0f;
	bool m_bLevelComplete = false;

	// Static, so a restart after every marble reached the checkpoint starts there
	public static bool m_bStartLevelFromCheckpoint = false;
	public static Vector3 m_vPaperCheckpointPos;
	public static Vector3 m_vRubberCheckpointPos;
	public static Vector3 m_vMetalCheckpointPos;
	public bool m_bPaperAtCheckpoint = false;
	public bool m_bRubberAtCheckpoint = false;
	public bool m_bMetalAtCheckpoint = false;

	public bool m_bPaperAtEnd = false;
	public bool m_bRubberAtEnd = false;
	public bool m_bMetalAtEnd = false;

	// Ground flags come from the last contact normal of each marble
	public bool m_bPaperOnGround = false;
	public bool m_bRubberOnGround = false;
	public bool m_bMetalOnGround = false;
	public Vector3 m_vPaperLastColNorm = Vector3.zero;
	public Vector3 m_vRubberLastColNorm = Vector3.zero;
	public Vector3 m_vMetalLastColNorm = Vector3.zero;

	public bool m_bRubberInWater = false;
	public bool m_bMetalInWater = false;
	public bool m_bRubberEnteredWaterOnce = false;
	public bool m_bRubberEnteredWaterTwice = false;
	public float m_fRubberVelInWater = 0.0f;
	public GameObject water;
	public bool m_bRubberInElectricity = false;
	public bool m_bPaperBeingBlownHorizontal = false;
	public bool m_bPaperBeingBlownVertical = false;

	// Metal boost: a stop by a wall counts only once m_fBoostStopDelay is below zero
	public bool m_bMetalCanBoost = true;
	public bool m_bMetalIsBoosting = false;
	public float m_fMetalBoostTimer = 0.8f;
	public float m_fMetalBoostSpeed = 80.0f;
	public float m_fBoostStopDelay = 0.1f;
	public float m_fBoostCooldownTimer = 2.5f;
	Vector3 m_vBoostDirection;

	// Paper grows while the special is held, up to twice its size
	public bool m_bPaperIsGrowing = false;
	public bool m_bPaperIsShrinking = false;
	public float m_fPaperStartScale = 1.0f;
	public float m_fPaperCurrentScale = 1.0f;

	public bool m_bRubberCanJump = true;
	public bool m_bRubberIsDead = false;
	public float m_fRubberOffGroundTimer = 0.0f;

	const float MOVE_FORCE = 40.0f;
	const float PAPER_GROW_SPEED = 2.0f;
	const float RUBBER_JUMP_SPEED = 30.0f;

	/// <summary>
	/// The scene's MainGame. A scene without one, such as the menu, gets one on a new object.
	/// </summary>
	public static MainGame GetInstance() {
		if(s_Instance == null) {
			s_Instance = (MainGame)FindObjectOfType(typeof(MainGame));
		}
		if(s_Instance == null) {
			s_Instance = new GameObject("MainGame").AddComponent<MainGame>();
		}
		return s_Instance;
	}

	void Awake () {
		s_Instance = this;

		foreach(AudioSource source in GetComponentsInChildren<AudioSource>()) {
			if(source.clip != null) {
				m_2DSoundEffects[source.clip.name] = source;
				m_OriginalSoundVolumes[source.clip.name] = source.volume;
				source.volume = source.volume * MainMenuScript.m_fGlobalEffectsVolume;
			}
		}
		foreach(ParticleSystem system in GetComponentsInChildren<ParticleSystem>()) {
			m_ParticleSystems[system.name] = system;
		}
		foreach(ParticleEmitter emitter in GetComponentsInChildren<ParticleEmitter>()) {
			m_ParticleEffects[emitter.name] = emitter;
		}

		if(m_bPaperInLevel) {
			m_fPaperStartScale = m_PaperMarble.transform.localScale.x;
			m_fPaperCurrentScale = m_fPaperStartScale;
		}

		if(m_SelectedMarble == null) {
			m_SelectedMarble = m_bPaperInLevel ? m_PaperMarble : (m_bRubberInLevel ? m_RubberMarble : m_MetalMarble);
		}

		if(m_bStartLevelFromCheckpoint) {
			if(m_bPaperInLevel) m_PaperMarble.transform.position = m_vPaperCheckpointPos;
			if(m_bRubberInLevel) m_RubberMarble.transform.position = m_vRubberCheckpointPos;
			if(m_bMetalInLevel) m_MetalMarble.transform.position = m_vMetalCheckpointPos;
		}
	}

	void Update () {
		float fHorizontal = Input.GetAxis("Horizontal");
		float fVertical = Input.GetAxis("Vertical");
		m_bPressingUp = fVertical > 0.0f;
		m_bPressingDown = fVertical < 0.0f;
		m_bPressingRight = fHorizontal > 0.0f;
		m_bPressingLeft = fHorizontal < 0.0f;

		// The menu's instance has no marbles and nothing to run
		if(m_SelectedMarble == null || m_bLevelComplete) {
			return;
		}

		if(Input.GetButtonDown("Pause")) {
			TogglePause();
		}
		if(m_bIsPaused) {
			return;
		}

		if(!m_bStartTimerOnMove && Time.timeScale > 0.0f) {
			m_fLevelTime += Time.deltaTime / Time.timeScale;
		}

		if(m_bCanSwap) {
			if(Input.GetButtonDown("SwapMarbleUp")) {
				SwapMarble(1);
			}
			else if(Input.GetButtonDown("SwapMarbleDown")) {
				SwapMarble(-1);
			}
		}

		if(m_bCanMove && !(m_bMetalIsBoosting && m_SelectedMarble == m_MetalMarble) && (fHorizontal != 0.0f || fVertical != 0.0f)) {
			m_bStartTimerOnMove = false;
			Vector3 vPush = m_MarbleFollowCam.transform.forward * fVertical + m_MarbleFollowCam.transform.right * fHorizontal;
			m_SelectedMarble.rigidbody.AddForce(vPush * MOVE_FORCE);
		}

		m_bPaperOnGround = m_vPaperLastColNorm.y >= 0.7f;
		m_bRubberOnGround = m_vRubberLastColNorm.y >= 0.7f;
		m_bMetalOnGround = m_vMetalLastColNorm.y >= 0.7f;
		if(m_bRubberOnGround) {
			m_bRubberCanJump = true;
		}
		if(m_fRubberOffGroundTimer > 0.0f) {
			m_fRubberOffGroundTimer -= Time.deltaTime;
		}

		UpdateSpecials();

		if((!m_bPaperInLevel || m_bPaperAtEnd) && (!m_bRubberInLevel || m_bRubberAtEnd) && (!m_bMetalInLevel || m_bMetalAtEnd)) {
			LevelComplete();
		}
	}

	void UpdateSpecials () {
		bool bSpecialDown = m_bCanUseSpecial && Input.GetButtonDown("Special");

		// Metal boost along the follow camera, then a cooldown before the next one
		if(bSpecialDown && m_SelectedMarble == m_MetalMarble && m_bMetalCanBoost && !m_bMetalIsBoosting) {
			m_bMetalIsBoosting = true;
			m_bMetalCanBoost = false;
			m_fMetalBoostSpeed = 80.0f;
			m_fMetalBoostTimer = 0.8f;
			m_fBoostStopDelay = 0.1f;
			m_vBoostDirection = m_MarbleFollowCam.transform.forward;
		}
		if(m_bMetalIsBoosting) {
			// A caller may end the boost early by zeroing the timer
			m_fMetalBoostTimer -= Time.deltaTime;
			m_fBoostStopDelay -= Time.deltaTime;
			if(m_fMetalBoostTimer <= 0.0f) {
				m_bMetalIsBoosting = false;
				m_fMetalBoostTimer = 0.8f;
				m_fBoostStopDelay = 0.1f;
			}
			else {
				Vector3 vVelocity = m_vBoostDirection * m_fMetalBoostSpeed;
				vVelocity.y = m_MetalMarble.rigidbody.velocity.y;
				m_MetalMarble.rigidbody.velocity = vVelocity;
			}
		}
		else if(!m_bMetalCanBoost) {
			m_fBoostCooldownTimer -= Time.deltaTime;
			if(m_fBoostCooldownTimer <= 0.0f) {
				m_bMetalCanBoost = true;
				m_fBoostCooldownTimer = 2.5f;
			}
		}

		// Paper grows while the special is held; a ceiling contact or letting go shrinks it back
		if(bSpecialDown && m_SelectedMarble == m_PaperMarble && !m_bPaperIsShrinking) {
			m_bPaperIsGrowing = true;
		}
		if(m_bPaperIsGrowing && !Input.GetButton("Special")) {
			m_bPaperIsGrowing = false;
			m_bPaperIsShrinking = true;
		}
		if(m_bPaperIsGrowing) {
			m_fPaperCurrentScale = Mathf.Min(m_fPaperCurrentScale + PAPER_GROW_SPEED * Time.deltaTime, m_fPaperStartScale * 2.0f);
		}
		else if(m_bPaperIsShrinking) {
			m_fPaperCurrentScale = Mathf.Max(m_fPaperCurrentScale - PAPER_GROW_SPEED * Time.deltaTime, m_fPaperStartScale);
			m_bPaperIsShrinking = m_fPaperCurrentScale > m_fPaperStartScale;
		}
		if(m_bPaperInLevel) {
			m_PaperMarble.transform.localScale = Vector3.one * m_fPaperCurrentScale;
		}

		// Rubber jumps once, and again after landing or entering water
		if(bSpecialDown && m_SelectedMarble == m_RubberMarble && m_bRubberCanJump) {
			Vector3 vVelocity = m_RubberMarble.rigidbody.velocity;
			vVelocity.y = RUBBER_JUMP_SPEED;
			m_RubberMarble.rigidbody.velocity = vVelocity;
			m_bRubberCanJump = false;
			m_bRubberOnGround = false;
			m_vRubberLastColNorm = Vector3.zero;
		}
	}

	/// <summary>
	/// Steps through the marbles in the level in the order paper, rubber, metal, wrapping around.
	/// </summary>
	void SwapMarble (int iStep) {
		GameObject[] marbles = { m_PaperMarble, m_RubberMarble, m_MetalMarble };
		bool[] present = { m_bPaperInLevel, m_bRubberInLevel, m_bMetalInLevel };
		int iIndex = System.Array.IndexOf(marbles, m_SelectedMarble);
		for(int i = 0; i < 3; i++) {
			iIndex = (iIndex + iStep + 3) % 3;
			if(present[iIndex]) {
				m_SelectedMarble = marbles[iIndex];
				return;
			}
		}
	}

	void TogglePause () {
		m_bIsPaused = !m_bIsPaused;
		if(m_bIsPaused) {
			m_PausedSounds.Clear();
			foreach(AudioSource source in m_2DSoundEffects.Values) {
				if(source.isPlaying) {
					source.Stop();
					m_PausedSounds.Add(source);
				}
			}
		}
		else {
			foreach(AudioSource source in m_PausedSounds) {
				source.Play();
			}
		}
	}

	/// <summary>
	/// The marble dies and the level restarts, from the checkpoint once every marble reached it.
	/// </summary>
	public void KillAMarble (MarbleType type) {
		if(type == MarbleType.RUBBER) {
			m_bRubberIsDead = true;
		}
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Keeps the best time, unlocks the next level for the current mode and goes back to the menu,
	/// which reopens on level select.
	/// </summary>
	void LevelComplete () {
		m_bLevelComplete = true;
		int iLevel = Application.loadedLevel;
		float fBest = PlayerPrefs.GetFloat("Level" + iLevel + "Time", 0.0f);
		if(fBest <= 0.0f || m_fLevelTime < fBest) {
			PlayerPrefs.SetFloat("Level" + iLevel + "Time", m_fLevelTime);
		}
		// Hardcore progress keys exist only in the full version
		if(!MainMenuScript.m_bHardcoreModeActive || !MainMenuScript.g_bIsDemoVersion) {
			PlayerPrefs.SetInt("Level" + (iLevel + 1) + (MainMenuScript.m_bHardcoreModeActive ? "UnlockedHC" : "Unlocked"), 1);
		}
		if(!MainMenuScript.g_bIsDemoVersion) {
			MainMenuScript.CheckSkinUnlockStatus();
		}
		PlayerPrefs.Save();
		m_bStartLevelFromCheckpoint = false;
		Application.LoadLevel(0);
	}

	void OnGUI () {
		if(m_bShowLevelTimer && m_SelectedMarble != null) {
			GUIStyle style = m_MenuGUISkin != null ? m_MenuGUISkin.GetStyle("label") : null;
			GUI.Label(new Rect(Screen.width - 160, 10, 150, 30), MainMenuScript.FormatLevelTime(m_fLevelTime), style);
		}
	}
}
