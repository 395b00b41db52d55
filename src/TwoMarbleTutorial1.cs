/*
 * Moves this trigger object onto the currently selected marble every frame, so the marble's
 * position decides which tutorial message appears. While it overlaps a trigger whose name contains
 * one of five marker strings, the matching text box is shown and the level timer is hidden.
 * Leaving that trigger hides the box and shows the timer again. Start must run before any overlap,
 * because it caches the box references that the trigger handlers use.
 */
using UnityEngine;

public class TwoMarbleTutorial1 : MonoBehaviour
{
	MainGame m_MainGameInstance;
	private GameObject m_BeginBox;
	private GameObject m_FanBox;
	private GameObject m_ButtonBox;
	private GameObject m_LightEnoughBox;
	private GameObject m_Ch3ckpointBox;
	// Use this for initialization
	void Start ()
	{
		m_MainGameInstance = MainGame.GetInstance ();
		
		// GameObject.Find only returns active objects, so all five boxes must be active when the
		// scene loads. They are cached here because they can no longer be found once they are
		// hidden below.
		m_BeginBox = GameObject.Find ("BeginBox");
		m_FanBox = GameObject.Find ("F4nBox");
		m_ButtonBox = GameObject.Find ("Butt0nBox");
		m_LightEnoughBox = GameObject.Find ("LightEnoughBox");
		m_Ch3ckpointBox = GameObject.Find ("Ch3ckpointBox");
		m_BeginBox.SetActiveRecursively (false);
		m_FanBox.SetActiveRecursively (false);
		m_ButtonBox.SetActiveRecursively (false);
		m_LightEnoughBox.SetActiveRecursively (false);
		m_Ch3ckpointBox.SetActiveRecursively (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The instance is fetched again each frame rather than relying only on the copy cached in
		// Start.
		m_MainGameInstance = MainGame.GetInstance ();
		
		transform.position = m_MainGameInstance.m_SelectedMarble.transform.position;
	}
	
	void OnTriggerStay (Collider col)
	{
		// IndexOf matches a substring, so a trigger named "ShowBeginText (1)" also matches. These
		// are separate ifs, not else-ifs, so a name containing several markers shows every
		// matching box.
		if (col.gameObject.name.IndexOf ("ShowBeginText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_BeginBox.SetActiveRecursively (true);
		} 
		
		if (col.gameObject.name.IndexOf ("ShowF4nText") != -1) {
			// Nothing in this class sets this flag back to false on exit, so special use stays
			// enabled after the marble passes this trigger.
			m_MainGameInstance.m_bCanUseSpecial = true;
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_FanBox.SetActiveRecursively (true);
		}
		
		if (col.gameObject.name.IndexOf ("ShowButt0nText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_ButtonBox.SetActiveRecursively (true);
		} 
		
		if (col.gameObject.name.IndexOf ("ShowLightEnoughText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_LightEnoughBox.SetActiveRecursively (true);
		} 
		
		if (col.gameObject.name.IndexOf ("ShowCh3ckpointText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_Ch3ckpointBox.SetActiveRecursively (true);
		} 
	}
	
	void OnTriggerExit (Collider col)
	{
		// This mirrors OnTriggerStay marker for marker, so every box hides again when its trigger
		// is left.
		if (col.gameObject.name.IndexOf ("ShowBeginText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_BeginBox.SetActiveRecursively (false);
		} 
		
		if (col.gameObject.name.IndexOf ("ShowF4nText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_FanBox.SetActiveRecursively (false);
		}
		
		if (col.gameObject.name.IndexOf ("ShowButt0nText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_ButtonBox.SetActiveRecursively (false);
		} 
		
		if (col.gameObject.name.IndexOf ("ShowLightEnoughText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_LightEnoughBox.SetActiveRecursively (false);
		} 
		
		if (col.gameObject.name.IndexOf ("ShowCh3ckpointText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_Ch3ckpointBox.SetActiveRecursively (false);
		} 
	}
}
