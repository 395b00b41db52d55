/*
 * Hides the jump text box and the marble special at start. Entering the jump marker trigger shows
 * the box, hides the level timer and enables the special; leaving restores the timer and hides the
 * box.
 */
using System;
using UnityEngine;

public class RubberTutorial2 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GameObject m_JumpBox;

    // Use this for initialization
    void Start()
    {
        m_MainGameInstance = MainGame.GetInstance();
        m_MainGameInstance.m_bCanUseSpecial = false;

        m_JumpBox = GameObject.Find("JumpBox");
        m_JumpBox.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        m_MainGameInstance = MainGame.GetInstance();

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowJumpText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_MainGameInstance.m_bCanUseSpecial = true;
            m_JumpBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowJumpText") != -1)
        {
            // The special is not switched back off here, so it stays usable after the player
            // leaves.
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_JumpBox.SetActiveRecursively(false);
        }
    }

}
