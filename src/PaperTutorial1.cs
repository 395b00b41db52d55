/*
 * Shows three tutorial hint boxes on entering matching trigger volumes and hides them on exit,
 * hiding the level timer meanwhile. Update clears m_bCanUseSpecial every frame until bStopSetting
 * becomes true. That happens in Start when the level begins from a checkpoint, or on entering
 * ShowAbilityText, and from then on the ability stays allowed.
 */
using UnityEngine;

public class PaperTutorial1 : MonoBehaviour
{
	MainGame		m_MainGameInstance;
	
	GameObject	m_PaperBox;
	GameObject	m_AbilityBox;
	GameObject	m_WaterBox;

	/// <summary>
	/// Guards the per-frame reset in Update, and is never cleared once set.
	/// </summary>
	bool bStopSetting;
	
	// Use this for initialization
	void Start () 
	{
		m_MainGameInstance = MainGame.GetInstance();

		// A fresh start locks the ability, while a checkpoint start skips the tutorial lock
		// entirely.
		if(!MainGame.m_bStartLevelFromCheckpoint)
		{
			m_MainGameInstance.m_bCanUseSpecial = false;
		}
		else
		{
			m_MainGameInstance.m_bCanUseSpecial = true;
			bStopSetting = true;
		}

		m_PaperBox = GameObject.Find("PaperBox");
		m_AbilityBox = GameObject.Find("AbilityBox");
		m_WaterBox = GameObject.Find("WaterBox");

		m_PaperBox.SetActiveRecursively(false);
		m_AbilityBox.SetActiveRecursively(false);
		m_WaterBox.SetActiveRecursively(false);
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
	
	
	
	void OnTriggerEnter(Collider col) 
	{
		//check for starting area
		if(col.gameObject.name.IndexOf("ShowPaperText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_PaperBox.SetActiveRecursively(true);
		}
		
		
		if(col.gameObject.name.IndexOf("ShowAbilityText") != -1)
		{
			// Set before the flag so the next Update no longer overwrites m_bCanUseSpecial.
			bStopSetting = true;
			m_MainGameInstance.m_bCanUseSpecial = true;
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_AbilityBox.SetActiveRecursively(true);
		}
		
		
		// The volume key here is ShowWat3rText, while the box found in Start is named WaterBox.
		if(col.gameObject.name.IndexOf("ShowWat3rText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_WaterBox.SetActiveRecursively(true);
		}
	}
	
	void OnTriggerExit(Collider col) 
	{
		//check for starting area
		if(col.gameObject.name.IndexOf("ShowPaperText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_PaperBox.SetActiveRecursively(false);
		}
		
		
		if(col.gameObject.name.IndexOf("ShowAbilityText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_AbilityBox.SetActiveRecursively(false);
		}
		
		
		if(col.gameObject.name.IndexOf("ShowWat3rText") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_WaterBox.SetActiveRecursively(false);
		}
		
	}
}
