/*
 * Moves a left and a right wall back and forth along world X while the button is pressed. Each
 * wall bounces between its starting X and a fixed target X, moving deltaTime * 3 per call. Each
 * wall keeps its own direction sign, flipped at either end, so on the next press motion resumes
 * the way it was going.
 */
using UnityEngine;

public class TeamTutorialButtonScript : MonoBehaviour
{
    public GameObject m_LeftWall;
    public GameObject m_RightWall;
    private float m_fTargetXPosLeft;
    private float m_fTargetXPosRight;
    private float m_fInitalXPosLeft;
    private float m_fInitalXPosRight;

    /// <summary>
    /// Direction signs: the left wall starts toward +X and the right wall toward -X.
    /// </summary>
    private int m_iLeftWallMovePos = 1;
    private int m_iRightWallMovePos = -1;

    // Use this for initialization
    void Start()
    {
        m_fTargetXPosLeft = 404.1033f;
        m_fTargetXPosRight = 356.1035f;

        m_fInitalXPosLeft = m_LeftWall.transform.position.x;
        m_fInitalXPosRight = m_RightWall.transform.position.x;
    }

    void ButtonPressed()
    {
        Vector3 tempVec = m_LeftWall.transform.position;
        tempVec.x += Time.deltaTime * 3 * m_iLeftWallMovePos;
        // Overshoot snaps to the bound and reverses direction, e.g. at 404.0 a step of 0.3 gives
        // 404.3, stored as 404.1033 with the sign set to -1.
        if (tempVec.x > m_fTargetXPosLeft)
        {
            tempVec.x = m_fTargetXPosLeft;
            m_iLeftWallMovePos *= -1;
        }
        else if (tempVec.x < m_fInitalXPosLeft)
        {
            tempVec.x = m_fInitalXPosLeft;
            m_iLeftWallMovePos *= -1;
        }
        m_LeftWall.transform.position = tempVec;

        tempVec = m_RightWall.transform.position;
        tempVec.x += Time.deltaTime * 3 * m_iRightWallMovePos;
        // The right wall's bounds are mirrored: its target lies below its start, so the tests are
        // reversed.
        if (tempVec.x < m_fTargetXPosRight)
        {
            tempVec.x = m_fTargetXPosRight;
            m_iRightWallMovePos *= -1;
        }
        else if (tempVec.x > m_fInitalXPosRight)
        {
            tempVec.x = m_fInitalXPosRight;
            m_iRightWallMovePos *= -1;
        }
        m_RightWall.transform.position = tempVec;
    }
}
