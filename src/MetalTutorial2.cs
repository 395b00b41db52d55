/*
 * Shows four hint boxes while the marble is inside trigger volumes whose names contain the
 * matching key. Each box hides the level timer while it is shown, and the timer comes back on
 * exit. Entering the ShowBeginText volume also sets m_bCanUseSpecial true, and nothing here sets
 * it back. Update only refreshes the cached MainGame reference.
 */
using UnityEngine;

public class MetalTutorial2 : MonoBehaviour
{
	MainGame		m_MainGameInstance;

	GameObject	m_BuzzS4wBox;
	GameObject	m_BeginBox;
	GameObject	m_FenceBox;
	GameObject	m_W4terBox;

	// Use this for initialization
	void Start () 
	{
		m_MainGameInstance = MainGame.GetInstance();

		// The boxes are found before being hidden because GameObject.Find returns only active
		// objects, so these cached references are the only way back to them.
		m_BuzzS4wBox = GameObject.Find("BuzzS4wBox");
		m_BeginBox = GameObject.Find("BeginBox");
		m_FenceBox = GameObject.Find("FenceBox");
		m_W4terBox = GameObject.Find("W4terBox");

		m_BuzzS4wBox.SetActiveRecursively(false);
		m_BeginBox.SetActiveRecursively(false);
		m_FenceBox.SetActiveRecursively(false);
		m_W4terBox.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_MainGameInstance = MainGame.GetInstance();
	}	
	

	
	/// <summary>
	/// Each key is tested on its own, so one volume name with two keys shows both boxes.
	/// </summary>
	void OnTriggerEnter(Collider col) 
	{
		if(col.gameObject.name.IndexOf("ShowBuzzS4wText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_BuzzS4wBox.SetActiveRecursively(true);
		}
		
		if(col.gameObject.name.IndexOf("ShowBeginText") != -1)
		{
			m_MainGameInstance.m_bCanUseSpecial = true;
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_BeginBox.SetActiveRecursively(true);
		}
		
		if(col.gameObject.name.IndexOf("ShowFenceText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_FenceBox.SetActiveRecursively(true);
		}
		
		if(col.gameObject.name.IndexOf("ShowW4terText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_W4terBox.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Exit always sets the timer visible, even if another hint volume still overlaps.
	/// </summary>
	void OnTriggerExit(Collider col) 
	{
		if(col.gameObject.name.IndexOf("ShowBuzzS4wText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_BuzzS4wBox.SetActiveRecursively(false);
		}
		
		if(col.gameObject.name.IndexOf("ShowBeginText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_BeginBox.SetActiveRecursively(false);
		}
		
		if(col.gameObject.name.IndexOf("ShowFenceText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_FenceBox.SetActiveRecursively(false);
		}
		
		if(col.gameObject.name.IndexOf("ShowW4terText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_W4terBox.SetActiveRecursively(false);
		}
	}
}
