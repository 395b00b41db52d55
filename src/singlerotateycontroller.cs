/*
 * Switches a RotateObjectOnY script from a button. When StartOff is true, pressing starts the
 * rotation and leaving stops it; when false, pressing stops it and leaving restarts it.
 */
using UnityEngine;

public class SingleRotateYController : MonoBehaviour
{
    public GameObject m_Object;
    private RotateObjectOnY m_RotateScript;
    public bool StartOff = true;

    // Use this for initialization
    void Start()
    {
        m_RotateScript = m_Object.GetComponent<RotateObjectOnY>();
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
    }
}
