/*
 * Runs a MoveObjectOnX script on m_Object while its button is pressed and stops it on exit, and
 * can pan the MouseOrbit camera to the object once. During the pan MainGame's move, swap and
 * special flags stay false while a 1.8-second real-time countdown runs on each ButtonPressed call.
 * Expiry, or leaving the button, returns the camera to the marble and re-enables those flags.
 */
using UnityEngine;

public class SingleMoveXController : MonoBehaviour
{
    public GameObject m_Object;
    private MoveObjectOnX m_MoveScript;
    public bool m_bDoCameraPan;
    /// <summary>
    /// Any value below 1.8 means a pan has started; ButtonOnExit uses that to decide whether to
    /// restore control.
    /// </summary>
    private float m_fCameraPanTimer = 1.8f;

    MouseOrbit orbit = null;

    // Use this for initialization
    void Start()
    {
        m_MoveScript = m_Object.GetComponent<MoveObjectOnX>();
        GameObject Camera = GameObject.Find("Main Camera");
        orbit = Camera.GetComponent<MouseOrbit>();
    }

    void ButtonPressed()
    {
        m_MoveScript.bActive = true;

        if (m_bDoCameraPan)
        {
            MainGame.GetInstance().m_bCanMove = false;
            MainGame.GetInstance().m_bCanSwap = false;
            MainGame.GetInstance().m_bCanUseSpecial = false;
            orbit.target = m_Object.transform;
            orbit.m_bFollowMarble = false;
            // Skipped at timeScale 0 to avoid dividing by zero, so the countdown halts while time
            // is stopped.
            if (Time.timeScale != 0.0f)
            {
                m_fCameraPanTimer -= Time.deltaTime / Time.timeScale;
            }
            if (m_fCameraPanTimer < 0)
            {
                m_fCameraPanTimer = 1.8f;
                // Clearing m_bDoCameraPan makes the pan one-shot; later presses only start the
                // mover.
                m_bDoCameraPan = false;
                orbit.m_bFollowMarble = true;
                MainGame.GetInstance().m_bCanMove = true;
                MainGame.GetInstance().m_bCanSwap = true;
                MainGame.GetInstance().m_bCanUseSpecial = true;
            }
        }
    }

    void ButtonOnExit()
    {
        m_MoveScript.bActive = false;
        if (m_fCameraPanTimer < 1.8f)
        {
            m_fCameraPanTimer = 1.8f;
            m_bDoCameraPan = false;
            GameObject Camera = GameObject.Find("Main Camera");
            MouseOrbit orbit = Camera.GetComponent<MouseOrbit>();
            orbit.m_bFollowMarble = true;
            MainGame.GetInstance().m_bCanMove = true;
            MainGame.GetInstance().m_bCanSwap = true;
            MainGame.GetInstance().m_bCanUseSpecial = true;
        }
    }
}
