/*
 * Shows four tutorial hint boxes while the marble is inside matching named trigger volumes, and
 * hides the level timer while one is up. It also locks the special ability: Update clears
 * m_bCanUseSpecial every frame until bStopSetting is set. That happens in Start when the level
 * resumes from a checkpoint, or on entering the ShowAbilityText volume, and after that the flag is
 * left alone.
 */
using UnityEngine;

public class MetalTutorial1 : MonoBehaviour
{
	MainGame		m_MainGameInstance;

	GameObject	m_BeginBox;
	GameObject	m_AbilityBox;
	GameObject	m_BoostCoolBox;
	GameObject	m_Tr4pDoorBox;

	/// <summary>
	/// Once true it is never set back to false, so the ability stays unlocked for the rest of the
	/// level.
	/// </summary>
	bool bStopSetting;

	// Use this for initialization
	void Start () 
	{
		m_MainGameInstance = MainGame.GetInstance();

		if(!MainGame.m_bStartLevelFromCheckpoint)
		{
			m_MainGameInstance.m_bCanUseSpecial = false;
		}
		else
		{
			m_MainGameInstance.m_bCanUseSpecial = true;
			bStopSetting = true;
		}

		m_BeginBox = GameObject.Find("BeginBox");
		m_AbilityBox = GameObject.Find("AbilityBox");
		m_BoostCoolBox = GameObject.Find("BoostCoolBox");
		m_Tr4pDoorBox = GameObject.Find("Tr4pDoorBox");

		// The boxes are hidden only after all four are found, since GameObject.Find skips inactive
		// objects.
		m_BeginBox.SetActiveRecursively(false);
		m_AbilityBox.SetActiveRecursively(false);
		m_BoostCoolBox.SetActiveRecursively(false);
		m_Tr4pDoorBox.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_MainGameInstance = MainGame.GetInstance();

		if(!bStopSetting)
		{
			m_MainGameInstance.m_bCanUseSpecial = false;
		}
	}	
	

	
	/// <summary>
	/// These are separate ifs, not else-if, so a volume whose name holds several keys shows every
	/// matching box.
	/// </summary>
	void OnTriggerEnter(Collider col) 
	{
		//check for starting area
		if(col.gameObject.name.IndexOf("ShowBeginText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_BeginBox.SetActiveRecursively(true);
		}
		
		if(col.gameObject.name.IndexOf("ShowAbilityText") != -1)
		{
			bStopSetting = true;
			m_MainGameInstance.m_bCanUseSpecial = true;
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_AbilityBox.SetActiveRecursively(true);
		}
		
		if(col.gameObject.name.IndexOf("ShowBoostCoolText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_BoostCoolBox.SetActiveRecursively(true);
		}

		if(col.gameObject.name.IndexOf("ShowTr4pDoorText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_Tr4pDoorBox.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Leaving a volume restores the timer but never relocks the ability.
	/// </summary>
	void OnTriggerExit(Collider col) 
	{
		//check for starting area
		if(col.gameObject.name.IndexOf("ShowBeginText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_BeginBox.SetActiveRecursively(false);
		}


		
		if(col.gameObject.name.IndexOf("ShowAbilityText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_AbilityBox.SetActiveRecursively(false);
		}
		
		
		
		if(col.gameObject.name.IndexOf("ShowBoostCoolText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_BoostCoolBox.SetActiveRecursively(false);
		}		
		
		if(col.gameObject.name.IndexOf("ShowTr4pDoorText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_Tr4pDoorBox.SetActiveRecursively(false);
		}
		
	}
}
