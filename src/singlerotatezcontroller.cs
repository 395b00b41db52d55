/*
 * Switches a RotateObjectOnZ script from a button the same way as the X and Y rotate controllers,
 * and can also pan the MouseOrbit camera to the object once. StartOff decides whether pressing
 * starts or stops the rotation, and leaving does the reverse. While panning, MainGame's move, swap
 * and special flags are held false and a 1.8-second real-time countdown runs on each ButtonPressed
 * call. Expiry or exit returns the camera to the marble and re-enables them.
 */
using UnityEngine;

public class SingleRotateZController : MonoBehaviour
{
    public GameObject m_Object;
    private RotateObjectOnZ m_RotateScript;
    public bool m_bDoCameraPan;
    public bool StartOff = true;
    /// <summary>
    /// Stays 1.8 until a pan starts; ButtonOnExit restores control only when it is lower.
    /// </summary>
    private float m_fCameraPanTimer = 1.8f;

    // Use this for initialization
    void Start()
    {
        m_RotateScript = m_Object.GetComponent<RotateObjectOnZ>();
    }

    void ButtonPressed()
    {
        if (StartOff)
        {
            m_RotateScript.bActive = true;
        }
        else
        {
            m_RotateScript.bActive = false;
        }
        if (m_bDoCameraPan)
        {
            MainGame.GetInstance().m_bCanMove = false;
            MainGame.GetInstance().m_bCanSwap = false;
            MainGame.GetInstance().m_bCanUseSpecial = false;
            GameObject Camera = GameObject.Find("Main Camera");
            MouseOrbit orbit = Camera.GetComponent<MouseOrbit>();
            orbit.target = m_Object.transform;
            orbit.m_bFollowMarble = false;
            if (Time.timeScale != 0.0f)
            {
                // Real-time countdown: at timeScale 0.5 and deltaTime 0.01, 0.02 seconds come off.
                m_fCameraPanTimer -= Time.deltaTime / Time.timeScale;
            }
            if (m_fCameraPanTimer < 0)
            {
                m_fCameraPanTimer = 1.8f;
                // The pan runs at most once; the rotation toggle keeps working on later presses.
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
        if (StartOff)
        {
            m_RotateScript.bActive = false;
        }
        else
        {
            m_RotateScript.bActive = true;
        }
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
