/*
 * Inverts a fan from a pressure button: ButtonPressed switches its BaseFanScript off and
 * ButtonOnExit switches it back on.
 */
using UnityEngine;

public class SingleFanControllerOFF : MonoBehaviour
{
    public GameObject m_Fan;
    private BaseFanScript m_FanScript;

    // Use this for initialization
    void Start()
    {
        m_FanScript = m_Fan.GetComponent<BaseFanScript>();
    }

    void ButtonPressed()
    {
        m_FanScript.m_bIsActive = false;
    }

    void ButtonOnExit()
    {
        m_FanScript.m_bIsActive = true;
    }
}
