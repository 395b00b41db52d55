/*
 * Keeps this object on the currently selected marble. While it overlaps a trigger whose name
 * contains the electric marker, it enables the marble special, hides the level timer and shows the
 * cached text box.
 */
using System;
using UnityEngine;

public class PerfectStrangers : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GameObject m_El3tricBox;

    // Use this for initialization
    void Start()
    {
        m_MainGameInstance = MainGame.GetInstance();
        m_El3tricBox = GameObject.Find("El3ctricBox");
        m_El3tricBox.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        m_MainGameInstance = MainGame.GetInstance();

        transform.position = m_MainGameInstance.m_SelectedMarble.transform.position;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowEl3ctricText") != -1)
        {
            // These flags are written on every physics step spent inside the trigger. Exit
            // restores the timer and hides the box but leaves the special enabled.
            m_MainGameInstance.m_bCanUseSpecial = true;
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_El3tricBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        
        if (col.gameObject.name.IndexOf("ShowEl3ctricText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_El3tricBox.SetActiveRecursively(false);
        }
    }
}
