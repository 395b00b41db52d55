/*
 * Keeps this object on MainGame's selected marble and shows one of three hint boxes while it
 * overlaps a matching trigger volume. Start finds the boxes by name and hides them, and Update
 * moves this object to the marble every frame so its trigger callbacks follow the player.
 * OnTriggerStay turns on special use, hides the level timer and shows the box whose key is in the
 * volume's name. OnTriggerExit brings the timer back and hides the box, but it leaves
 * m_bCanUseSpecial true.
 */
using UnityEngine;

public class FatalAttraction : MonoBehaviour
{
	MainGame		m_MainGameInstance;

	GameObject	m_Magn3tBoostBox;
	GameObject	m_Magn3tAttractOtherBox;
	GameObject	m_Magn3tDetachBox;

	// Use this for initialization
	void Start () 
	{
		m_MainGameInstance = MainGame.GetInstance();

		// The boxes are cached here because GameObject.Find only returns active objects, so once
		// hidden they could not be found again.
		m_Magn3tBoostBox = GameObject.Find("Magn3tBoostBox");
		m_Magn3tBoostBox.SetActiveRecursively(false);

		m_Magn3tAttractOtherBox = GameObject.Find("Magn3tAttractOtherBox");
		m_Magn3tAttractOtherBox.SetActiveRecursively(false);

		m_Magn3tDetachBox = GameObject.Find("Magn3tDetachBox");
		m_Magn3tDetachBox.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_MainGameInstance = MainGame.GetInstance();

		transform.position = m_MainGameInstance.m_SelectedMarble.transform.position;
	}	
	

	
	void OnTriggerStay(Collider col) 
	{
		// The keys are matched by substring in an else-if chain, so a volume whose name holds
		// several keys shows only the first box.
		if(col.gameObject.name.IndexOf("ShowMagn3tBoostBox") != -1)
		{
			m_MainGameInstance.m_bCanUseSpecial = true;
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_Magn3tBoostBox.SetActiveRecursively(true);
		}
		else if(col.gameObject.name.IndexOf("ShowMagn3tAttractOtherBox") != -1)
		{
			m_MainGameInstance.m_bCanUseSpecial = true;			
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_Magn3tAttractOtherBox.SetActiveRecursively(true);
		}
		else if(col.gameObject.name.IndexOf("ShowMagn3tDetachBox") != -1)
		{
			m_MainGameInstance.m_bCanUseSpecial = true;			
			m_MainGameInstance.m_bShowLevelTimer = false;
			m_Magn3tDetachBox.SetActiveRecursively(true);
		}
		
	}
	
	void OnTriggerExit(Collider col) 
	{
		if(col.gameObject.name.IndexOf("ShowMagn3tBoostBox") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_Magn3tBoostBox.SetActiveRecursively(false);
		}
		else if(col.gameObject.name.IndexOf("ShowMagn3tAttractOtherBox") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_Magn3tAttractOtherBox.SetActiveRecursively(false);
		}
		else if(col.gameObject.name.IndexOf("ShowMagn3tDetachBox") != -1)
		{
			m_MainGameInstance.m_bShowLevelTimer = true;
			m_Magn3tDetachBox.SetActiveRecursively(false);
		}
		
	}
}
