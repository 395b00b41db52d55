/*
 * Rotates an object a half turn at a time about any of the enabled axes, driven from outside
 * through Flip, FlipToTop and FlipToBottom. Those calls only set a target status and arm a
 * first-step flag. FixedUpdate then advances one value, m_fCurrentRotation, kept within [-1, 1],
 * in the direction picked by p_FlipDirection, and maps it to degrees. Top is the value 0 (0
 * degrees) and bottom is ±1 (±180 degrees). When a flip reaches its target, the value is rounded
 * to an exact 0 or ±1 and the status goes back to NOT_FLIPPING.
 */
using UnityEngine;

//ผลัก cube เวลาจะให้กลับ x y z

public class FlipperBehavior :  MonoBehaviour
{
    //Flip direction
    public enum FlipDirection
    {
        FORWARD,
        BACKWARD,
        /// <summary>
        /// The alternating modes move the value one way when flipping to top and the other way when
        /// flipping to bottom, so each flip turns back the way the last one came. FORWARD always
        /// increases the value and BACKWARD always decreases it.
        /// </summary>
        ALTERNATING_A,
        ALTERNATING_B
    }

    //Flip status
    public enum FlipStatus
    {
        FLIPPING_TO_TOP,
        FLIPPING_TO_BOTTOM,
        NOT_FLIPPING,
    }

    //Public members
    public bool p_bShowDebug; 
    public bool p_bFlipXAxis = true;
    public bool p_bFlipYAxis;
    public bool p_bFlipZAxis;
    /// <summary>
    /// This is the rotation value gained per second. The full range of 2 equals 360 degrees, so 1.0
    /// turns 180 degrees per second and a half flip takes about one second.
    /// </summary>
    public float p_fRotationMod = 1.0f;
    public FlipStatus p_FlipStatus = FlipStatus.NOT_FLIPPING;
    public FlipDirection p_FlipDirection;

    //Private members
    private float m_fCurrentRotation;
    /// <summary>
    /// Per-axis angles in degrees. Only the axes enabled by the flags are overwritten; the rest
    /// keep their last value, which starts at 0.
    /// </summary>
    private float m_fXRotation;
    private float m_fYRotation;
    private float m_fZRotation;
    /// <summary>
    /// Every flip request sets this flag. It stops the first step of a flip from being read as
    /// arrival, and it is cleared once the value is on the side away from the stop test.
    /// </summary>
    private bool m_bFirstUpdate = true;

    /// <summary>
    /// Reverses a flip that is already running. At rest, it picks bottom if the value is exactly 0
    /// and top otherwise, which depends on the rounding done at the end of every flip.
    /// </summary>
    public void Flip()
    {
        m_bFirstUpdate = true;
        switch (p_FlipStatus)
        {
            case FlipStatus.FLIPPING_TO_TOP:
                p_FlipStatus = FlipStatus.FLIPPING_TO_BOTTOM;
                break;
            case FlipStatus.FLIPPING_TO_BOTTOM:
                p_FlipStatus = FlipStatus.FLIPPING_TO_TOP;
                break;
            case FlipStatus.NOT_FLIPPING:
                if (m_fCurrentRotation == 0)
                {
                    p_FlipStatus = FlipStatus.FLIPPING_TO_BOTTOM;
                }
                else
                {
                    p_FlipStatus = FlipStatus.FLIPPING_TO_TOP;
                }
                break;
        }
    }


    public void FlipToBottom()
    {
        m_bFirstUpdate = true;
        p_FlipStatus = FlipStatus.FLIPPING_TO_BOTTOM;
    }

    public void FlipToTop()
    {
        m_bFirstUpdate = true;
        p_FlipStatus = FlipStatus.FLIPPING_TO_TOP;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed timestep, so the turn speed does not depend
    /// on frame rate.
    /// </summary>
    void FixedUpdate()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // At rest nothing is written, so other code can rotate the transform freely until the next
        // flip.
        if (!(p_FlipStatus == FlipStatus.NOT_FLIPPING))
        {
            switch (p_FlipDirection)
            {
                case FlipDirection.FORWARD:
                    FlipForward();
                    break;
                case FlipDirection.BACKWARD:
                    FlipBackward();
                    break;
                case FlipDirection.ALTERNATING_A:
                    FlipAlternateA();
                    break;
                case FlipDirection.ALTERNATING_B:
                    FlipAlternateB();
                    break;
            }

            // Maps -1..1 onto -180..180 degrees: 0 gives 0, 0.5 gives 90 and -1 gives -180.
            float newPosition = Mathf.Lerp(-180, 180, (m_fCurrentRotation + 1) / 2.0f);

            if (p_bFlipXAxis)
            {
                m_fXRotation = newPosition;
            }

            if (p_bFlipYAxis)
            {
                m_fYRotation = newPosition;
            }

            if (p_bFlipZAxis)
            {
                m_fZRotation = newPosition;
            }

            // Quaternion.Euler replaces the whole rotation, so any starting rotation on the
            // transform is overwritten once a flip runs.
            transform.rotation = Quaternion.Euler(m_fXRotation, m_fYRotation, m_fZRotation);
        }
    }

    /// <summary>
    /// Mirror of FlipAlternateA: flipping to top decreases the value and flipping to bottom
    /// increases it, with the same stop rules as FlipBackward and FlipForward for those directions.
    /// </summary>
    private void FlipAlternateB()
    {
        if (p_FlipStatus == FlipStatus.FLIPPING_TO_TOP)
        {
            if (m_fCurrentRotation == 0)
            {
                p_FlipStatus = FlipStatus.NOT_FLIPPING;
            }
            else
            {
                m_fCurrentRotation -= Time.deltaTime * p_fRotationMod;

                if (m_fCurrentRotation < -1.0f)
                {
                    // Adds a full 2 (360 degrees) to bring the value back into range; the loop
                    // also handles steps larger than 2.
                    while (m_fCurrentRotation < -1.0f)
                    {
                        m_fCurrentRotation += 2;
                    }
                }

                if (m_fCurrentRotation < 0)
                {

                    if (!m_bFirstUpdate)
                    {
                        p_FlipStatus = FlipStatus.NOT_FLIPPING;
                        m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                    }
                }
                else
                {
                    if (m_bFirstUpdate)
                    {
                        m_bFirstUpdate = false;
                    }
                }
            }
        }
        else if (m_fCurrentRotation == 1.0f || m_fCurrentRotation == -1.0f)
        {
            // Flipping to bottom ends at once if the value already sits exactly at ±1.
            p_FlipStatus = FlipStatus.NOT_FLIPPING;
        }
        else
        {
            m_fCurrentRotation += Time.deltaTime * p_fRotationMod;

            while (m_fCurrentRotation > 1.0f)
            {
                m_fCurrentRotation -= 2;
            }

            if (m_fCurrentRotation > 0)
            {
                if (m_bFirstUpdate)
                {
                    m_bFirstUpdate = false;
                }
            }
            else
            {
                if (!m_bFirstUpdate)
                {
                    p_FlipStatus = FlipStatus.NOT_FLIPPING;
                    m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                }
            }
        }
    }

    /// <summary>
    /// Increases the value toward top and decreases it toward bottom. The stop rules are those of
    /// FlipForward for top and of FlipBackward for bottom.
    /// </summary>
    private void FlipAlternateA()
    {
        if (p_FlipStatus == FlipStatus.FLIPPING_TO_TOP)
        {
            if (m_fCurrentRotation == 0)
            {
                p_FlipStatus = FlipStatus.NOT_FLIPPING;
            }
            else
            {
                m_fCurrentRotation += Time.deltaTime * p_fRotationMod;

                while (m_fCurrentRotation > 1.0f)
                {
                    m_fCurrentRotation -= 2;
                }

                if (m_fCurrentRotation > 0)
                {
                    if (!m_bFirstUpdate)
                    {
                        p_FlipStatus = FlipStatus.NOT_FLIPPING;
                        m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                    }
                }
                else
                {
                    if (m_bFirstUpdate)
                    {
                        m_bFirstUpdate = false;
                    }
                }
            }
        }
        else if (m_fCurrentRotation == 1.0f || m_fCurrentRotation == -1.0f)
        {
            p_FlipStatus = FlipStatus.NOT_FLIPPING;
        }
        else
        {
            m_fCurrentRotation -= Time.deltaTime * p_fRotationMod;

            if (m_fCurrentRotation < -1.0f)
            {
                while (m_fCurrentRotation < -1.0f)
                {
                    m_fCurrentRotation += 2;
                }
            }

            if (m_fCurrentRotation < 0)
            {
                if (m_bFirstUpdate)
                {
                    m_bFirstUpdate = false;
                }
            }
            else
            {
                if (!m_bFirstUpdate)
                {

                    p_FlipStatus = FlipStatus.NOT_FLIPPING;
                    m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                }
            }
        }
    }

    /// <summary>
    /// Decreases the value for both targets. To top from 1 with a step of 0.02: 0.98 is at or above
    /// 0, so the flag clears. The steps go on until, say, -0.01, which is below 0 with the flag
    /// cleared, so the flip stops and rounds to 0.
    /// </summary>
    private void FlipBackward()
    {
        if (p_FlipStatus == FlipStatus.FLIPPING_TO_TOP)
        {
            if (m_fCurrentRotation == 0)
            {
                p_FlipStatus = FlipStatus.NOT_FLIPPING;
            }
            else
            {
                m_fCurrentRotation -= Time.deltaTime * p_fRotationMod;

                if (m_fCurrentRotation < -1.0f)
                {
                    while (m_fCurrentRotation < -1.0f)
                    {
                        m_fCurrentRotation += 2;
                    }
                }

                if (m_fCurrentRotation < 0)
                {
                    if (!m_bFirstUpdate)
                    {
                        p_FlipStatus = FlipStatus.NOT_FLIPPING;
                        m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                    }
                }
                else
                {
                    if (m_bFirstUpdate)
                    {
                        m_bFirstUpdate = false;
                    }
                }
            }
        }
        else if (m_fCurrentRotation == 1.0f || m_fCurrentRotation == -1.0f)
        {
            p_FlipStatus = FlipStatus.NOT_FLIPPING;
        }
        else
        {
            // To bottom from 0: -0.02 clears the flag. Later, -1.01 wraps to 0.99, which is at or
            // above 0, so the flip stops and rounds to +1.
            m_fCurrentRotation -= Time.deltaTime * p_fRotationMod;

            if (m_fCurrentRotation < -1.0f)
            {
                while (m_fCurrentRotation < -1.0f)
                {
                    m_fCurrentRotation += 2;
                }
            }

            if (m_fCurrentRotation < 0)
            {
                if (m_bFirstUpdate)
                {
                    m_bFirstUpdate = false;
                }
            }
            else
            {
                if (!m_bFirstUpdate)
                {
                    p_FlipStatus = FlipStatus.NOT_FLIPPING;
                    m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                }
            }
        }
    }

    /// <summary>
    /// Increases the value for both targets. To top from 1 with a step of 0.02: 1.02 wraps to
    /// -0.98, which is not above 0, so the flag clears. Later, 0.01 is above 0 with the flag
    /// cleared, so the flip stops and rounds to 0. Starting from 0.5 instead, the flag stays set
    /// while the value is positive, so the value goes on through the wrap instead of stopping at
    /// once.
    /// </summary>
    private void FlipForward()
    {
        if (p_FlipStatus == FlipStatus.FLIPPING_TO_TOP)
        {
            if (m_fCurrentRotation == 0)
            {
                p_FlipStatus = FlipStatus.NOT_FLIPPING;
            }
            else
            {
                m_fCurrentRotation += Time.deltaTime * p_fRotationMod;

                while (m_fCurrentRotation > 1.0f)
                {
                    m_fCurrentRotation -= 2;
                }

                if (m_fCurrentRotation > 0)
                {

                    if (!m_bFirstUpdate)
                    {
                        p_FlipStatus = FlipStatus.NOT_FLIPPING;
                        // Rounding snaps the value to an exact 0, so the == checks in Flip and in
                        // the next flip can match.
                        m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                    }
                }
                else
                {
                    if (m_bFirstUpdate)
                    {
                        m_bFirstUpdate = false;
                    }
                }
            }
        }
        else if (m_fCurrentRotation == 1.0f || m_fCurrentRotation == -1.0f)
        {
            p_FlipStatus = FlipStatus.NOT_FLIPPING;
        }
        else
        {
            // To bottom from 0: 0.02 clears the flag. Later, 1.01 wraps to -0.99, which is at or
            // below 0, so the flip stops and rounds to -1.
            m_fCurrentRotation += Time.deltaTime * p_fRotationMod;

            while (m_fCurrentRotation > 1.0f)
            {
                m_fCurrentRotation -= 2;
            }

            if (m_fCurrentRotation > 0)
            {
                if (m_bFirstUpdate)
                {
                    m_bFirstUpdate = false;
                }
            }
            else
            {
                if (!m_bFirstUpdate)
                {
                    p_FlipStatus = FlipStatus.NOT_FLIPPING;
                    m_fCurrentRotation = Mathf.Round(m_fCurrentRotation);
                }
            }
        }
    }

}
