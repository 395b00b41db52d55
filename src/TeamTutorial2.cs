using UnityEngine;

/// <summary>
/// Only keeps the trigger follower on the selected marble so that zone triggers fire for whichever
/// marble is active.
/// </summary>
public class TeamTutorial2 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    public GameObject m_MarbleTriggerFollower;
    // Use this for initialization
    void Start ()
    {
        m_MainGameInstance = MainGame.GetInstance();
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_MainGameInstance = MainGame.GetInstance();

        m_MarbleTriggerFollower.transform.position = m_MainGameInstance.m_SelectedMarble.transform.position;
	}
}
