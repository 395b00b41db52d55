/*
 * Runs a MoveObjectOnY script on m_Object while its button is pressed and stops it on exit, with
 * an optional one-time camera pan to the object. The pan holds MainGame's move, swap and special
 * flags false while a 1.8-second real-time countdown ticks on each ButtonPressed call. When the
 * countdown expires, or the button is left, the camera follows the marble again and the flags
 * return to true.
 */
using UnityEngine;

public class SingleMoveYController : MonoBehaviour
{
    public GameObject m_Object;
    private MoveObjectOnY m_MoveScript;
    public bool m_bDoCameraPan;
    /// <summary>
    /// Stays 1.8 until a pan begins; ButtonOnExit treats any lower value as a pan in progress.
    /// </summary>
    private float m_fCameraPanTimer = 1.8f;

    // Use this for initialization
    void Start()
    {
        m_MoveScript = m_Object.GetComponent<MoveObjectOnY>();
    }

    void ButtonPressed()
    {
        m_MoveScript.bActive = true;

        if (m_bDoCameraPan)
        {
            MainGame.GetInstance().m_bCanMove = false;
            MainGame.GetInstance().m_bCanSwap = false;
            MainGame.GetInstance().m_bCanUseSpecial = false;
            // The camera is looked up by name on every call while panning.
            GameObject Camera = GameObject.Find("Main Camera");
            MouseOrbit orbit = Camera.GetComponent<MouseOrbit>();
            orbit.target = m_Object.transform;
            orbit.m_bFollowMarble = false;
            if (Time.timeScale != 0.0f)
            {
                // Dividing by timeScale keeps the pan length in real seconds; the guard avoids
                // division by zero when time is stopped.
                m_fCameraPanTimer -= Time.deltaTime / Time.timeScale;
            }
            if (m_fCameraPanTimer < 0)
            {
                m_fCameraPanTimer = 1.8f;
                // Once cleared the pan never repeats, though the mover still follows the button.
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
