/*
 * Runs the MoveObjectOnZ script on m_Object only while its button is pressed: ButtonPressed turns
 * it on and ButtonOnExit turns it off.
 */
using UnityEngine;

public class SingleMoveZController : MonoBehaviour
{
    public GameObject m_Object;
    private MoveObjectOnZ m_MoveScript;

    // Use this for initialization
    void Start()
    {
        m_MoveScript = m_Object.GetComponent<MoveObjectOnZ>();
    }

    void ButtonPressed()
    {
        m_MoveScript.bActive = true;
    }

    void ButtonOnExit()
    {
        m_MoveScript.bActive = false;
    }
}
