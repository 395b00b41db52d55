/*
 * Keeps this trigger object on the selected marble. It shows the begin box and hides the level
 * timer while the marble is inside a "ShowBeginText" trigger.
 */
using UnityEngine;

public class TwoMarbleTutorial2 : MonoBehaviour
{
	MainGame m_MainGameInstance;
	private GameObject m_BeginBox;
	// Use this for initialization
	void Start ()
	{
		m_MainGameInstance = MainGame.GetInstance ();
		
		// The box is cached before it is hidden, because GameObject.Find cannot locate it once it
		// is inactive.
		m_BeginBox = GameObject.Find ("BeginBox");
		m_BeginBox.SetActiveRecursively (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_MainGameInstance = MainGame.GetInstance ();
		
		transform.position = m_MainGameInstance.m_SelectedMarble.transform.position;
	}
	
	void OnTriggerStay (Collider col)
	{
		if (col.gameObject.name.IndexOf ("ShowBeginText") != -1) {
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_BeginBox.SetActiveRecursively (true);
		} 
	}
	
	void OnTriggerExit (Collider col)
	{
		if (col.gameObject.name.IndexOf ("ShowBeginText") != -1) {
			// On exit the timer is shown again and the box is hidden.
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_BeginBox.SetActiveRecursively (false);
		} 
	}
}
