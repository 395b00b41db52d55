/*
 * Manages three tutorial text boxes for camera zoom, spikes and death. Start finds each box by
 * name while it is still active and then hides it. The trigger callbacks show a box and hide
 * MainGame's level timer on entering the matching marker trigger, then reverse both on leaving.
 */
using System;
using UnityEngine;

public class RubberTutorial3 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GameObject m_CamZoomBox;
    private GameObject m_HazardBox;
    private GameObject m_DeathBox;


    // Use this for initialization
    void Start()
    {
        m_MainGameInstance = MainGame.GetInstance();

        m_CamZoomBox = GameObject.Find("CamZoomBox");
        m_HazardBox = GameObject.Find("HazardBox");
        m_DeathBox = GameObject.Find("DeathBox");

        m_CamZoomBox.SetActiveRecursively(false);
        m_HazardBox.SetActiveRecursively(false);
        m_DeathBox.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The MainGame reference is fetched again each frame, so the trigger callbacks use the
        // instance current as of the last Update.
        m_MainGameInstance = MainGame.GetInstance();

    }

    void OnTriggerEnter(Collider col)
    {
        // Each marker is checked separately, so a trigger whose name contains more than one marker
        // opens every matching box.
        if (col.gameObject.name.IndexOf("ShowCamZoomText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_CamZoomBox.SetActiveRecursively(true);
        }

        if (col.gameObject.name.IndexOf("ShowSpikeText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_HazardBox.SetActiveRecursively(true);
        }

        if (col.gameObject.name.IndexOf("ShowDeathText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_DeathBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        // The timer flag is a single shared boolean, so exiting any one marker trigger turns the
        // timer back on regardless of other overlaps.
        if (col.gameObject.name.IndexOf("ShowCamZoomText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_CamZoomBox.SetActiveRecursively(false);
        }

        if (col.gameObject.name.IndexOf("ShowSpikeText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_HazardBox.SetActiveRecursively(false);
        }

        if (col.gameObject.name.IndexOf("ShowDeathText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_DeathBox.SetActiveRecursively(false);
        }
    }

}
