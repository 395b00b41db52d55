/*
 * Runs the team tutorial as a series of one-shot popups drawn with immediate-mode GUI. A two-page
 * intro appears while this object stays in the begin trigger. Each other marker trigger, the first
 * time it is entered, stops the selected marble, locks movement, camera, specials and swapping in
 * MainGame, and raises a show flag that OnGUI reads. Pressing Okay clears that flag, and
 * ResetBoost hands control back. Update keeps the follower on the selected marble, hides the level
 * timer until the intro ends, and closes the intro on a swap key press.
 */
using System;
using System.Linq;
using UnityEngine;

public class TeamTutorial1 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GUISkin m_GuiSkin;
    public GameObject m_MarbleTriggerFollower;

    /// <summary>
    /// Each popup uses a pair of flags: the show flag keeps it drawn, and the matching done flag
    /// lets its trigger fire it only once for this component's lifetime.
    /// </summary>
    private bool m_bShowBegin;
    /// <summary>
    /// Intro page: 1 shows the teamwork text with a Next button, and 2 shows the swap hint.
    /// OnTriggerStay only opens the intro while this is 1 or less.
    /// </summary>
    private int m_iBeginPage = 1;
    private bool m_bShowCrate;
    private bool m_bShowCrateDone;
    private bool m_bShowElectric;
    private bool m_bElectricDone;
    private bool m_bShowWind;
    private bool m_bWindDone;
    private bool m_bShowWind2;
    private bool m_bWind2Done;
    private bool m_bShowCheckpoint;
    private bool m_bCheckpointDone;
    private bool m_bShowButton;
    private bool m_bShowButtonDone;
    private bool m_bShowCratePush;
    private bool m_bShowCratePushDone;
    /// <summary>
    /// Set once the intro is finished or skipped; until then, Update forces the level timer hidden
    /// every frame.
    /// </summary>
    private bool m_bStopSetting;

	// Use this for initialization
	void Start ()
    {
        m_MainGameInstance = MainGame.GetInstance();
        m_GuiSkin = m_MainGameInstance.m_MenuGUISkin;
        m_MainGameInstance.m_bShowLevelTimer = false;
	}

    void OnGUI()
    {
        // The skin is re-read from MainGame on every GUI pass rather than kept from Start.
        m_GuiSkin = m_MainGameInstance.m_MenuGUISkin;

        Color color = Color.white;
        color.a = 0.6f;

        // Panels are anchored to the screen centre. On 1280x720, left = 640 - 182 = 458 and top =
        // 360 - 345 = 15. The 400-wide label spans 458 to 858, and the 120-wide button at left +
        // 140 spans 598 to 718, so both are centred on 658.
        float left = Screen.width / 2f - 182;
        float top = Screen.height / 2f - 345;

        if (m_bShowBegin)
        {
            if( m_iBeginPage == 1 )
            {
                GUI.Label(new Rect(left, top, 400, 180), "Levels in Lost Marbles are all about teamwork. You will need to use each marble's strengths to help guide the others through each level.", m_GuiSkin.GetStyle("textarea"));

                if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Next", m_GuiSkin.GetStyle("button")))
                {
                    // Moving to page 2 lets the player swap marbles, which is the input Update
                    // waits for to close the intro.
                    m_iBeginPage++;
                    m_MainGameInstance.m_bCanSwap = true;
                }
            }
            else if( m_iBeginPage == 2 )
            {
                GUI.Label(new Rect(left, top, 400, 140), "Some levels will have all 3 marbles in them, while some might have 2. The bottom left shows you the selected marble.", m_GuiSkin.GetStyle("textarea"));

                // The skin comes from MainGame and is shared, so the label colour is changed for
                // this one label only and put back straight after; otherwise every later label
                // drawn with the skin would be yellow.
                Color oldColor = m_GuiSkin.label.normal.textColor;
                m_GuiSkin.label.normal.textColor = Color.yellow;

                GUI.Label(new Rect(left+80, top + 108, 400, 30), "Swap Marbles: Q and E", m_GuiSkin.GetStyle("label"));

                m_GuiSkin.label.normal.textColor = oldColor;
            }
        }

        // Each popup reuses the intro's rect, so if two show flags were true together, their
        // panels would draw on top of each other.
        if(m_bShowCrate)
        {
            GUI.Label(new Rect(left, top, 400, 180), "Crates can be moved by any marble, but are easiest to move with metal. You know you want to boost through this. Go on. Do it.", m_GuiSkin.GetStyle("textarea"));

            if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Okay", m_GuiSkin.GetStyle("button")))
            {
                m_bShowCrate = false;
                // ResetBoost restores the controls and timer that OnTriggerEnter took away when
                // this popup opened.
                ResetBoost();
            }
        }

        if (m_bShowElectric)
        {
            GUI.Label(new Rect(left, top, 400, 180), "Electric currents will zap the paper marble. To safely navigate these, rubber must first be placed inside the electricity to absorb it.", m_GuiSkin.GetStyle("textarea"));

            if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Okay", m_GuiSkin.GetStyle("button")))
            {
                m_bShowElectric = false;
                ResetBoost();
            }
        }

        if (m_bShowWind)
        {
            GUI.Label(new Rect(left, top, 400, 180), "If paper is unable to navigate around a wind gust, metal can come to the rescue by blocking it with its sheer mass!", m_GuiSkin.GetStyle("textarea"));

            if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Okay", m_GuiSkin.GetStyle("button")))
            {
                m_bShowWind = false;
                ResetBoost();
            }
        }

        if (m_bShowCheckpoint)
        {
            GUI.Label(new Rect(left, top, 400, 180), "Exclamation points mark level checkpoints. Once a marble hits one it will become checked. Once all are checked you can start from here upon death!", m_GuiSkin.GetStyle("textarea"));

            if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Okay", m_GuiSkin.GetStyle("button")))
            {
                m_bShowCheckpoint = false;
                ResetBoost();
            }
        }

        if (m_bShowWind2)
        {
            GUI.Label(new Rect(left, top, 400, 180), "You can let paper use wind to get to a certain point, then block the fan to drop it down where you need it to go!", m_GuiSkin.GetStyle("textarea"));

            if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Okay", m_GuiSkin.GetStyle("button")))
            {
                m_bShowWind2 = false;
                ResetBoost();
            }
        }

        if (m_bShowButton)
        {
            GUI.Label(new Rect(left, top, 400, 180), "Buttons can be activated by any marble and can do all sorts of things. Most buttons require you to stay on them for them to remain active.", m_GuiSkin.GetStyle("textarea"));

            if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Okay", m_GuiSkin.GetStyle("button")))
            {
                m_bShowButton = false;
                ResetBoost();
            }
        }

        if (m_bShowCratePush)
        {
            GUI.Label(new Rect(left, top, 400, 180), "Crates can be pushed and used to press buttons and to give boosts to rubber where regular jumping just isn't enough!", m_GuiSkin.GetStyle("textarea"));

            if (GUI.Button(new Rect(left + 140, top + 135, 120, 30), "Okay", m_GuiSkin.GetStyle("button")))
            {
                m_bShowCratePush = false;
                ResetBoost();
            }
        }
    }

    /// <summary>
    /// Called whenever a popup is dismissed. Re-arms the metal boost with fixed values (0.8 boost
    /// time, 0.1 stop delay, 2.5 cooldown), replacing the zero boost timer written on trigger
    /// entry. It then unlocks movement, camera, swapping and specials and shows the level timer.
    /// </summary>
    private void ResetBoost()
    {
        m_MainGameInstance.m_bMetalCanBoost = true;
        m_MainGameInstance.m_bMetalIsBoosting = false;
        m_MainGameInstance.m_fMetalBoostTimer = 0.8f;
        m_MainGameInstance.m_fBoostStopDelay = 0.1f;
        m_MainGameInstance.m_fBoostCooldownTimer = 2.5f;

        m_MainGameInstance.m_bCanMove = true;
        m_MainGameInstance.m_bCanMoveCamera = true;
        m_MainGameInstance.m_bCanSwap = true;
        m_MainGameInstance.m_bCanUseSpecial = true;
        m_MainGameInstance.m_bShowLevelTimer = true;
    }

	// Update is called once per frame
	void Update ()
    {
        m_MainGameInstance = MainGame.GetInstance();

        // Starting from a checkpoint skips the intro. The timer shows, page 2 means OnTriggerStay
        // can no longer reopen the intro, and m_bStopSetting stops this block and the next from
        // acting again.
        if (m_bStopSetting == false && MainGame.m_bStartLevelFromCheckpoint)
        {
            m_bStopSetting = true;
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_bShowBegin = false;
            m_iBeginPage = 2;
        }

        if (m_bStopSetting == false)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
        }

        // The follower is moved onto whichever marble is selected each frame, so after a swap it
        // sits on the marble the player now controls.
        m_MarbleTriggerFollower.transform.position = m_MainGameInstance.m_SelectedMarble.transform.position;

        // The intro's second page has no button. It closes on the first SwapMarbleUp or
        // SwapMarbleDown press, which also ends the forced timer hiding and unlocks movement,
        // camera and specials.
        if( m_iBeginPage == 2 && m_bShowBegin == true )
        {
            if(Input.GetButtonDown("SwapMarbleUp") || Input.GetButtonDown("SwapMarbleDown"))
            {
                m_bShowBegin = false;
                m_bStopSetting = true;
                m_MainGameInstance.m_bCanMove = true;
                m_MainGameInstance.m_bCanMoveCamera = true;
                m_MainGameInstance.m_bCanUseSpecial = true;
                m_MainGameInstance.m_bShowLevelTimer = true;
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // Each branch runs once, guarded by its done flag. It zeroes the boost timer, raises drag
        // and angular drag to 2 and zeroes velocity so the marble comes to rest under the popup.
        // It then locks every control until Okay is pressed.
        if (col.gameObject.name.IndexOf("ShowCrat3Text") != -1 && m_bShowCrateDone == false)
        {
            m_MainGameInstance.m_fMetalBoostTimer = 0;
            m_MainGameInstance.m_SelectedMarble.rigidbody.drag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.angularDrag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.velocity = Vector3.zero;
            m_bShowCrateDone = true;
            m_bShowCrate = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
            m_MainGameInstance.m_bShowLevelTimer = false;
        }
        if (col.gameObject.name.IndexOf("ShowEl3ctricText") != -1 && m_bElectricDone == false)
        {
            m_MainGameInstance.m_fMetalBoostTimer = 0;
            // Unlike the other branches, the electric one keeps the marble's velocity, so the
            // marble only slows through the raised drag.
            m_MainGameInstance.m_SelectedMarble.rigidbody.drag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.angularDrag = 2.0f;
            m_bElectricDone = true;
            m_bShowElectric = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
            m_MainGameInstance.m_bShowLevelTimer = false;
        }

        if (col.gameObject.name.IndexOf("ShowW1ndText") != -1 && m_bWindDone == false)
        {
            m_MainGameInstance.m_fMetalBoostTimer = 0;
            m_MainGameInstance.m_SelectedMarble.rigidbody.drag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.angularDrag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.velocity = Vector3.zero;
            m_bWindDone = true;
            m_bShowWind = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
            m_MainGameInstance.m_bShowLevelTimer = false;
        }

        if (col.gameObject.name.IndexOf("ShowCh3ckpointText") != -1 && m_bCheckpointDone == false)
        {
            m_MainGameInstance.m_fMetalBoostTimer = 0;
            m_MainGameInstance.m_SelectedMarble.rigidbody.drag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.angularDrag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.velocity = Vector3.zero;
            m_bCheckpointDone = true;
            m_bShowCheckpoint = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
            m_MainGameInstance.m_bShowLevelTimer = false;
        }

        if (col.gameObject.name.IndexOf("ShowW1nd2Text") != -1 && m_bWind2Done == false)
        {
            m_MainGameInstance.m_fMetalBoostTimer = 0;
            m_MainGameInstance.m_SelectedMarble.rigidbody.drag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.angularDrag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.velocity = Vector3.zero;
            m_bWind2Done = true;
            m_bShowWind2 = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
            m_MainGameInstance.m_bShowLevelTimer = false;
        }

        if (col.gameObject.name.IndexOf("ShowButt0nText") != -1 && m_bShowButtonDone == false)
        {
            m_MainGameInstance.m_fMetalBoostTimer = 0;
            m_MainGameInstance.m_SelectedMarble.rigidbody.drag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.angularDrag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.velocity = Vector3.zero;
            m_bShowButtonDone = true;
            m_bShowButton = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
            m_MainGameInstance.m_bShowLevelTimer = false;
        }

        if (col.gameObject.name.IndexOf("ShowCrat3PushText") != -1 && m_bShowCratePushDone == false)
        {
            m_MainGameInstance.m_fMetalBoostTimer = 0;
            m_MainGameInstance.m_SelectedMarble.rigidbody.drag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.angularDrag = 2.0f;
            m_MainGameInstance.m_SelectedMarble.rigidbody.velocity = Vector3.zero;
            m_bShowCratePushDone = true;
            m_bShowCratePush = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
            m_MainGameInstance.m_bShowLevelTimer = false;
        }
    }

    void OnTriggerStay(Collider col)
    {
        // Stay is used rather than enter, so while on page 1 the intro and its locks are reapplied
        // on every physics step inside the trigger. Once Next moves to page 2, the condition fails
        // and this no longer touches the controls.
        if (col.gameObject.name.IndexOf("ShowBeginText") != -1 && m_iBeginPage <= 1)
        {
            m_bShowBegin = true;
            m_MainGameInstance.m_bCanMove = false;
            m_MainGameInstance.m_bCanMoveCamera = false;
            m_MainGameInstance.m_bCanUseSpecial = false;
            m_MainGameInstance.m_bCanSwap = false;
        }
    }
}
