/*
 * Handles two tutorial text boxes, physics and water, each hidden at start and shown while a
 * trigger with the matching marker in its name overlaps this object. While a box is shown the
 * level timer is hidden, and leaving the trigger reverses both.
 */
using System;
using UnityEngine;

public class RubberTutorial6 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GameObject m_PhysicsBox;
    private GameObject m_WaterBox;

    // Use this for initialization
    void Start()
    {
        m_MainGameInstance = MainGame.GetInstance();

        // Both boxes are looked up before either is hidden, since Find cannot return an inactive
        // object.
        m_PhysicsBox = GameObject.Find("PhysicsBox");
        m_WaterBox = GameObject.Find("WaterBox");

        m_PhysicsBox.SetActiveRecursively(false);
        m_WaterBox.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        m_MainGameInstance = MainGame.GetInstance();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowPhysicsText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_PhysicsBox.SetActiveRecursively(true);
        }

        if (col.gameObject.name.IndexOf("ShowWat3rText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_WaterBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowPhysicsText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_PhysicsBox.SetActiveRecursively(false);
        }

        // The marker is spelled with a digit, so the scene trigger must carry that exact spelling
        // to match.
        if (col.gameObject.name.IndexOf("ShowWat3rText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_WaterBox.SetActiveRecursively(false);
        }
    }
}
