/*
 * Orbits this camera around a target, by default the selected marble, from mouse, arrow-axis and
 * right-stick input, and also sets a pitch-free pose on MainGame's marble follow camera. Yaw x and
 * pitch y accumulate from input, pitch is clamped, and a static distance stays between 25 and 55.
 * Button controllers can retarget the camera and clear m_bFollowMarble to pan to an object. Until
 * any look input arrives, the view is held at the starting yaw and a pitch of 20.
 */
using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
    public Transform target;
    public float xSpeed = 250.0f;
    public float ySpeed = 210.0f;

    public int yMinLimit = -20;
    public int yMaxLimit = 80;

    /// <summary>
    /// Static, so the zoom distance is shared by every instance and persists across scene loads.
    /// </summary>
    public static float distance = 42.0f;

    private float x;
    private float y;
    public bool m_bFollowMarble = true;
    private Vector3 m_vInitialCamAngles;

    private float timeSinceLevelLoaded = 0.0f;
    /// <summary>
    /// Stays false until any look axis reads non-zero; until then Update forces the default view.
    /// </summary>
    private bool bMouseMoved = false;

    // Use this for initialization
    void Start()
    {
        m_vInitialCamAngles = transform.eulerAngles;
        x = m_vInitialCamAngles.y;
        y = m_vInitialCamAngles.x;
        // Resuming from a checkpoint turns the camera by the checkpoint's stored angles, and the
        // result becomes the default yaw; x and y were read before this turn.
        if (MainGame.m_bStartLevelFromCheckpoint == true)
        {
            GameObject checkPoint = GameObject.FindGameObjectWithTag("Checkpoint");
            Checkpoint script = checkPoint.GetComponent<Checkpoint>();
            Vector3 angles = script.m_fDegreesToRotateCam;
            transform.Rotate(angles);
            m_vInitialCamAngles = transform.eulerAngles;
        }
    }

    /// <summary>
    /// True for a point in the 80 by 80 pixel square at the right edge whose y is under 80,
    /// measured from the bottom of the screen.
    /// </summary>
    bool FingerOnButton(Vector2 pos)
    {
        if (pos.x > Screen.width - 80 && pos.y < 80)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void Update()
    {
        if (MainGame.GetInstance().m_bIsPaused == true)
            return;
        if (m_bFollowMarble == true)
        {
            if (Time.timeScale > 0)
            {
                // Dividing by timeScale gives real seconds, so slow motion does not stretch the
                // half-second wait before look input counts.
                timeSinceLevelLoaded += Time.deltaTime / Time.timeScale;

                // Reassigned every frame while following, so a target set elsewhere holds only
                // once m_bFollowMarble is false.
                target = MainGame.GetInstance().m_SelectedMarble.transform;
            }
        }

        bool bHoldMouse = MainMenuScript.m_bHoldMouseForCameraMove;
        bool bInvertHorizontal = MainMenuScript.m_bInvertCamHorizontal;
        bool bInvertVertical = MainMenuScript.m_bInvertCamVertical;
        float fX = Input.GetAxis("Mouse X");
        float fY = Input.GetAxis("Mouse Y");
        float fRightStickX = Input.GetAxis("HorizontalRightStick");
        float fRightStickY = Input.GetAxis("VerticalRightStick");
        if (bInvertHorizontal == true)
        {
            fX *= -1;
            fRightStickX *= -1;
        }
        if (bInvertVertical == true)
        {
            fY *= -1;
            fRightStickY *= -1;
        }

        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0
            || Input.GetAxis("HorizontalRightStick") != 0
            || Input.GetAxis("VerticalRightStick") != 0)
        {

            bMouseMoved = true;

        }

        if (target)
        {

            if (MainGame.GetInstance().m_bCanMoveCamera == true)
            {
                // Sensitivity settings widen the turn rate: at 0.5, X gets 100 + 150 = 250 and Y
                // gets 60 + 150 = 210.
                float fRangeX = 100 + MainMenuScript.m_fCameraXSensitivity * 300;
                float fRangeY = 60 + MainMenuScript.m_fCameraYSensitivity * 300;
                // With hold-to-move on, mouse motion turns the camera only while the left button
                // is down; arrows and stick below are not gated this way.
                if (bHoldMouse == false || (bHoldMouse && Input.GetMouseButton(0)))
                {
                    if (timeSinceLevelLoaded > 0.5f)
                    {
                        x += fX * fRangeX * 0.02f;
                        y -= fY * fRangeY * 0.02f;
                    }
                }
                if (timeSinceLevelLoaded > 0.5f)
                {
                    // These axes are scaled by real frame time, unlike mouse deltas, which are
                    // per-frame amounts already. Arrows add to y while mouse Y subtracts from it.
                    x += Input.GetAxis("HorizontalCamArrows") * fRangeX * (Time.deltaTime / Time.timeScale * 1.2f);
                    y += Input.GetAxis("VerticalCamArrows") * fRangeY * (Time.deltaTime / Time.timeScale * 1.2f);
                    x += fRightStickX * fRangeX * (Time.deltaTime / Time.timeScale * 1.2f);
                    y += fRightStickY * fRangeY * (Time.deltaTime / Time.timeScale * 1.2f);
                }
                distance -= Input.GetAxis("Mouse ScrollWheel") * 15f;
                // Positive scroll or trigger input shortens the distance; the checks below keep it
                // within 25 to 55.
                distance -= Input.GetAxis("Xbox_Triggers") * 600f * (Time.deltaTime / Time.timeScale);
                if (distance < 25)
                    distance = 25;
                if (distance > 55)
                    distance = 55;
            }

            // Clamping runs even when the camera may not move, keeping y within yMinLimit to
            // yMaxLimit, -20 to 80 by default.
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            if (bMouseMoved == false)
            {
                y = 20;
                x = m_vInitialCamAngles.y;
            }

            // Unrotated offset: back by distance and up by 5, e.g. (0, 5, -42) at the default
            // distance.
            Vector3 dir = Vector3.zero;
            dir.z = -distance;
            dir.y = 5;
            Quaternion rot = Quaternion.Euler(y, x, 0);
            Vector3 v = rot * dir + target.position;

            transform.position = v;
            transform.rotation = rot;

            // Yaw only, so the follow camera's forward stays level; CapMarbleVelocity steers by
            // it.
            rot = Quaternion.Euler(0, x, 0);
            v = rot * dir + target.position;

            MainGame.GetInstance().m_MarbleFollowCam.transform.position = v;
            MainGame.GetInstance().m_MarbleFollowCam.transform.rotation = rot;
        }
    }

    /// <summary>
    /// Folds one full turn off angles beyond ±360, then clamps, so the result always lies within
    /// min to max.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
