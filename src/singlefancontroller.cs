using UnityEngine;


/// <summary>
/// Turns a fan on while its button is held and can pan the camera to the fan the first time it is
/// pressed.
/// </summary>
public class SingleFanController : MonoBehaviour
{
    public GameObject m_Fan;
    private BaseFanScript m_FanScript;
    public bool m_bDoCameraPan;
    /// <summary>
    /// Counts down only while ButtonPressed keeps being called. It starts at 3 seconds, but after
    /// the first pan it is reset to 2.
    /// </summary>
    private float m_fCameraPanTimer = 3;

    // Use this for initialization
    void Start()
    {
        m_FanScript = m_Fan.GetComponent<BaseFanScript>();
    }

    void ButtonPressed()
    {
        m_FanScript.m_bIsActive = true;
        if (m_bDoCameraPan)
        {
            // Player movement, swapping and specials stay locked until the timer runs out or the
            // button is left.
            MainGame.GetInstance().m_bCanMove = false;
            MainGame.GetInstance().m_bCanSwap = false;
            MainGame.GetInstance().m_bCanUseSpecial = false;
            GameObject Camera = GameObject.Find("Main Camera");
            MouseOrbit orbit = Camera.GetComponent<MouseOrbit>();
            // m_bFollowMarble must be cleared as well, or MouseOrbit.Update puts the selected
            // marble back as the target on the next frame.
            orbit.target = m_Fan.transform;
            orbit.m_bFollowMarble = false;
            m_fCameraPanTimer -= Time.deltaTime;
            if (m_fCameraPanTimer < 0)
            {
                m_fCameraPanTimer = 2;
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
        m_FanScript.m_bIsActive = false;
        // Leaving the button during a pan ends it and gives control back, and the pan does not
        // run again.
        if (m_bDoCameraPan && m_fCameraPanTimer < 3)
        {
            m_fCameraPanTimer = 2;
            m_bDoCameraPan = false;
            GameObject.Find("Main Camera").GetComponent<MouseOrbit>().m_bFollowMarble = true;
            MainGame.GetInstance().m_bCanMove = true;
            MainGame.GetInstance().m_bCanSwap = true;
            MainGame.GetInstance().m_bCanUseSpecial = true;
        }
    }
}
