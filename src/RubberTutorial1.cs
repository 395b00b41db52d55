/*
 * Drives the first tutorial level. Start locks the timer, camera, swapping and specials in
 * MainGame, and Update reasserts those locks every frame from two local flags. Entering a marker
 * trigger shows its text box, and staying inside keeps the clock hidden; for the camera marker,
 * staying also unlocks the camera. Leaving shows the clock and hides the box.
 */
using System;
using UnityEngine;

public class RubberTutorial1 : MonoBehaviour
{
    public string lol;
    private MainGame m_MainGameInstance;

    //End point
    private Vector3 m_EndPointPosition;

    private Vector3 m_BeginPosition;
    private bool m_bCanMoveCamera;

    private GameObject m_WelcomeBox;
    private GameObject m_CameBox;
    private GameObject m_EndBox;
    private bool m_bShowClock;

    // Use this for initialization
    void Start()
    {
        m_MainGameInstance = MainGame.GetInstance();
        // The end point is stored offset by +20 on x, +5 on y and -15 on z; an Endpoint at (0, 0,
        // 100) gives (20, 5, 85).
        m_EndPointPosition = GameObject.Find("Endpoint").transform.position;
        m_EndPointPosition.z -= 15;
        m_EndPointPosition.y += 5;
        m_EndPointPosition.x += 20;

        m_MainGameInstance.m_bShowLevelTimer = false;
        m_MainGameInstance.m_bCanMoveCamera = false;
        m_MainGameInstance.m_bCanSwap = false;
        m_MainGameInstance.m_bCanUseSpecial = false;

        m_WelcomeBox = GameObject.Find("WelcomeBox");
        m_CameBox = GameObject.Find("CamBox");
        m_EndBox = GameObject.Find("EndBox");

        m_WelcomeBox.SetActiveRecursively(false);
        m_CameBox.SetActiveRecursively(false);
        m_EndBox.SetActiveRecursively(false);
    }

    // Update is called once per frame
    void Update()
    {
        m_MainGameInstance = MainGame.GetInstance();

        // Specials are cleared every frame and nothing in this class sets them, so this script
        // keeps them off throughout the level.
        m_MainGameInstance.m_bCanUseSpecial = false;
        if (m_bCanMoveCamera == false)
        {
            m_MainGameInstance.m_bCanMoveCamera = false;
        }

        // m_bShowClock starts false, so the timer is hidden from the first frame until the player
        // leaves a marker trigger. The flag is copied into MainGame every frame rather than only
        // when it changes.
        if (m_bShowClock == false)
            m_MainGameInstance.m_bShowLevelTimer = false;
        else
            m_MainGameInstance.m_bShowLevelTimer = true;

        if (m_MainGameInstance.m_bIsPaused == true)
            return;
    }

    //If the player hits a trigger collider
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowMoveControls") != -1)
        {
            m_WelcomeBox.SetActiveRecursively(true);
        }

        if (col.gameObject.name.IndexOf("ShowCamControls") != -1)
        {
            m_CameBox.SetActiveRecursively(true);
        }

        if (col.gameObject.name.IndexOf("ShowEndGoal") != -1)
        {
            m_EndBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowMoveControls") != -1)
        {
            m_bShowClock = false;
        }

        if (col.gameObject.name.IndexOf("ShowCamControls") != -1)
        {
            m_bShowClock = false;
            // The local flag is never cleared, so once the player has stood in the camera trigger,
            // the camera stays unlocked and Update stops forcing it off.
            m_bCanMoveCamera = true;
            m_MainGameInstance.m_bCanMoveCamera = true;
        }

        if (col.gameObject.name.IndexOf("ShowEndGoal") != -1)
        {
            m_bShowClock = false;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowMoveControls") != -1)
        {
            m_bShowClock = true;
            m_WelcomeBox.SetActiveRecursively(false);
        }

        if (col.gameObject.name.IndexOf("ShowCamControls") != -1)
        {
            m_bShowClock = true;
            m_CameBox.SetActiveRecursively(false);
        }

        if (col.gameObject.name.IndexOf("ShowEndGoal") != -1)
        {
            m_bShowClock = true;
            m_EndBox.SetActiveRecursively(false);
        }
    }
}
