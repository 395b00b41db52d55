/*
 * Hides the fire text box at start. While a trigger whose name contains the fire marker overlaps
 * this object, it shows the box and hides the level timer, restoring both on exit.
 */
using System;
using UnityEngine;

public class RubberTutorial4 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GameObject m_FireBox;

    // Use this for initialization
    void Start()
    {
        m_MainGameInstance = MainGame.GetInstance();

        // Find only sees active objects, so the box must start active in the scene; if it is
        // missing, the next line throws.
        m_FireBox = GameObject.Find("FireBox");
        m_FireBox.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        m_MainGameInstance = MainGame.GetInstance();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowFireText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_FireBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowFireText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_FireBox.SetActiveRecursively(false);
        }
    }

}
