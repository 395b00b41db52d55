/*
 * Caps the marble's rigidbody velocity every frame: X and Z get a limit scaled by the
 * camera-relative direction the player holds, and Y gets a fixed limit. Input flags, pause, water
 * and boost or blow state all come from the MainGame singleton. The steering frame is the marble
 * follow camera, which MouseOrbit positions with yaw only. Water lowers the X and Z limits for the
 * two marble names tested below, and the limits are restored from stored values once out of water.
 */
using UnityEngine;

public class CapMarbleVelocity : MonoBehaviour
{
    public float m_fMaxVelocityX = 20.0f;
    public float m_fMaxVelocityY = 20.0f;
    public float m_fMaxVelocityZ = 20.0f;
    /// <summary>
    /// Inspector limits captured in Start, so the water slowdown can subtract from them and restore
    /// them each frame without compounding.
    /// </summary>
    private float m_fInitialMaxVelX = 0;
    private float m_fInitialMaxVelY = 0;
    private float m_fInitialMaxVelZ = 0;
    /// <summary>
    /// Smallest magnitude allowed for the X and Z scale factors, so an axis the camera barely faces
    /// still keeps 40 percent of its limit.
    /// </summary>
    private float speed = 0.4f;

    void Start()
    {
        m_fInitialMaxVelX = m_fMaxVelocityX;
        m_fInitialMaxVelY = m_fMaxVelocityY;
        m_fInitialMaxVelZ = m_fMaxVelocityZ;
    }

    void Update()
    {
        MainGame mainGame = MainGame.GetInstance();
        bool bUp = mainGame.m_bPressingUp;
        bool bDown = mainGame.m_bPressingDown;
        bool bLeft = mainGame.m_bPressingLeft;
        bool bRight = mainGame.m_bPressingRight;

        // While paused no clamping happens, so the rigidbody keeps whatever velocity it has.
        if (mainGame.m_bIsPaused == true)
            return;

        Transform tempTransform = MainGame.GetInstance().m_MarbleFollowCam.transform;
        // tempVec becomes a per-axis scale for the X and Z caps; Vector3.one means the full limit
        // on both.
        Vector3 tempVec = Vector3.one;

        // Only a single held direction narrows the caps; any key combination, or none, takes the
        // else branch with full limits. Example: camera forward (0.1, 0, 0.99) while pressing up
        // raises x to 0.4, so the X cap is 20 * 0.4 = 8 at the default limit.
        if (bUp == true && bRight == false && bLeft == false && bDown == false)
        {
            tempVec = tempTransform.forward;
            // Components between -0.4 and 0.4 are pushed out to ±0.4 keeping their sign; exactly 0
            // meets the first test and becomes +0.4.
            if (tempVec.x >= 0 && tempVec.x < speed)
            {
                tempVec.x = speed;
            }
            else if (tempVec.x > -speed && tempVec.x <= 0)
            {
                tempVec.x = -speed;
            }
            if (tempVec.z >= 0 && tempVec.z < speed)
            {
                tempVec.z = speed;
            }
            else if (tempVec.z > -speed && tempVec.z <= 0)
            {
                tempVec.z = -speed;
            }
        }
        else if (bUp == false && bRight == true && bLeft == false && bDown == false)
        {
            tempVec = tempTransform.right;
            if (tempVec.x >= 0 && tempVec.x < speed)
            {
                tempVec.x = speed;
            }
            else if (tempVec.x > -speed && tempVec.x <= 0)
            {
                tempVec.x = -speed;
            }
            if (tempVec.z >= 0 && tempVec.z < speed)
            {
                tempVec.z = speed;
            }
            else if (tempVec.z > -speed && tempVec.z <= 0)
            {
                tempVec.z = -speed;
            }
        }
        else if (bUp == false && bRight == false && bLeft == true && bDown == false)
        {
            tempVec = -tempTransform.right;
            if (tempVec.x >= 0 && tempVec.x < speed)
            {
                tempVec.x = speed;
            }
            else if (tempVec.x > -speed && tempVec.x <= 0)
            {
                tempVec.x = -speed;
            }
            if (tempVec.z >= 0 && tempVec.z < speed)
            {
                tempVec.z = speed;
            }
            else if (tempVec.z > -speed && tempVec.z <= 0)
            {
                tempVec.z = -speed;
            }
        }
        else if (bUp == false && bRight == false && bLeft == false && bDown == true)
        {
            tempVec = -tempTransform.forward;
            if (tempVec.x >= 0 && tempVec.x < speed)
            {
                tempVec.x = speed;
            }
            else if (tempVec.x > -speed && tempVec.x <= 0)
            {
                tempVec.x = -speed;
            }
            if (tempVec.z >= 0 && tempVec.z < speed)
            {
                tempVec.z = speed;
            }
            else if (tempVec.z > -speed && tempVec.z <= 0)
            {
                tempVec.z = -speed;
            }
        }
        else
        {
            tempVec = Vector3.one;
        }

        // Rubber in water loses 14 from its stored X and Z limits, e.g. 20 to 6; otherwise they
        // are reset every frame, so the slowdown lasts only while the flag is set.
        if (mainGame.m_bRubberInWater == true)
        {
            if (name == "Rubber Marble")
            {
                m_fMaxVelocityX = m_fInitialMaxVelX - 14;
                m_fMaxVelocityZ = m_fInitialMaxVelZ - 14;
            }
        }
        else
        {
            if (name == "Rubber Marble")
            {
                m_fMaxVelocityX = m_fInitialMaxVelX;
                m_fMaxVelocityZ = m_fInitialMaxVelZ;
            }
        }
        // Metal in water loses 10 instead, e.g. 20 to 10; neither case touches the Y limit.
        if (mainGame.m_bMetalInWater == true)
        {
            if (name == "Metal Marble")
            {
                m_fMaxVelocityX = m_fInitialMaxVelX - 10;
                m_fMaxVelocityZ = m_fInitialMaxVelZ - 10;
            }
        }
        else
        {
            if (name == "Metal Marble")
            {
                m_fMaxVelocityX = m_fInitialMaxVelX;
                m_fMaxVelocityZ = m_fInitialMaxVelZ;
            }
        }

        // Metal boosting or paper blown horizontally skips the X cap so those pushes can exceed
        // it; the vertical-blow flag skips it for any marble regardless of name.
        if ((name == "Metal Marble" && mainGame.m_bMetalIsBoosting)
            || (name == "Paper Marble" && mainGame.m_bPaperBeingBlownHorizontal)
            || mainGame.m_bPaperBeingBlownVertical)
        {
        }
        else
        {
            // Abs makes the factor set only the cap's size; the velocity's sign picks the bound.
            // Example: cap 20, factor 0.4, velocity.x 12 becomes 8 and -12 becomes -8.
            if (rigidbody.velocity.x
        > m_fMaxVelocityX * Mathf.Abs(tempVec.x))
            {
                Vector3 v = rigidbody.velocity;
                v.x = m_fMaxVelocityX * Mathf.Abs(tempVec.x);
                rigidbody.velocity = v;
            }
            else if (rigidbody.velocity.x
                        < -m_fMaxVelocityX * Mathf.Abs(tempVec.x))
            {
                Vector3 v = rigidbody.velocity;
                v.x = -m_fMaxVelocityX * Mathf.Abs(tempVec.x);
                rigidbody.velocity = v;
            }
        }

        // The Y limit applies to every marble whatever the input, boost or blowing.
        if (rigidbody.velocity.y > m_fMaxVelocityY)
        {
            Vector3 v = rigidbody.velocity;
            v.y = m_fMaxVelocityY;
            rigidbody.velocity = v;
        }
        else if (rigidbody.velocity.y < -m_fMaxVelocityY)
        {
            Vector3 v = rigidbody.velocity;
            v.y = -m_fMaxVelocityY;
            rigidbody.velocity = v;
        }

        if ((name == "Metal Marble" && mainGame.m_bMetalIsBoosting)
            || (name == "Paper Marble" && mainGame.m_bPaperBeingBlownHorizontal)
            || mainGame.m_bPaperBeingBlownVertical)
        {
        }
        else
        {
            if (rigidbody.velocity.z
            > m_fMaxVelocityZ * Mathf.Abs(tempVec.z))
            {
                Vector3 v = rigidbody.velocity;
                v.z = m_fMaxVelocityZ * Mathf.Abs(tempVec.z);
                rigidbody.velocity = v;
            }
            else if (rigidbody.velocity.z
                < -m_fMaxVelocityZ * Mathf.Abs(tempVec.z))
            {
                Vector3 v = rigidbody.velocity;
                v.z = -m_fMaxVelocityZ * Mathf.Abs(tempVec.z);
                rigidbody.velocity = v;
            }
        }



    }
}
