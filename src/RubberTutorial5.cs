/*
 * Hides the checkpoint text box at start, then toggles it together with MainGame's level timer as
 * a trigger containing the checkpoint marker is entered and left. The stay callback does nothing.
 */
using System;
using UnityEngine;

public class RubberTutorial5 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GameObject m_CheckpointBox;

    // Use this for initialization
    void Start()
    {
        m_MainGameInstance = MainGame.GetInstance();

        m_CheckpointBox = GameObject.Find("CheckpointBox");
        m_CheckpointBox.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        m_MainGameInstance = MainGame.GetInstance();
    }

    void OnTriggerEnter(Collider col)
    {
        // Entering hides the timer and shows the box, and the matching exit undoes both, so the
        // two handlers must stay symmetric.
        if (col.gameObject.name.IndexOf("ShowCh3ckpointText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_CheckpointBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerStay(Collider col)
    {
        
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowCh3ckpointText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_CheckpointBox.SetActiveRecursively(false);
        }
    }

}
