/*
 * Places this object around a target each frame: it starts at the target, rises by yOffset,
 * applies yaw then pitch, and backs off along its own view axis by zoom. The scroll wheel changes
 * zoom one whole step per frame of scrolling, clamped to 2 through 10.
 */
using UnityEngine;

public class CameraControls : MonoBehaviour
{
    public float xRotation;
    public float yRotation;
    public float yOffset;
    public float xRotationSensitivity = 6f;
    public float yRotationSensitivity = 6f;
    public float zoom = 10f;
    public float zoomSensitivity = 6f;
    public Transform target;

    const float MAX_ZOOM = 10f;
    const float MIN_ZOOM = 2f;

    float delta;

    // Use this for initialization
    void Start()
    {

    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {

        float ScrollWheel = Input.GetAxis("Mouse ScrollWheel");

        // One step per scroll tick in either direction, kept within MIN_ZOOM and MAX_ZOOM.
        if (ScrollWheel > 0.0f)
            zoom--;
        else if (ScrollWheel < 0.0f)
            zoom++;
        zoom = Mathf.Clamp(zoom, MIN_ZOOM, MAX_ZOOM);

        if (target != null)
        {
            transform.position = target.position;
            // Resetting rotation first makes the pose depend only on the current fields, not on
            // last frame's rotation.
            transform.rotation = Quaternion.identity;
            transform.Translate(0, yOffset, 0, Space.Self);
            transform.Rotate(Vector3.up, yRotation);
            transform.Rotate(Vector3.right, xRotation);
            // Negative local Z moves back from the raised pivot, e.g. zoom 10 puts the camera 10
            // units behind it.
            transform.Translate(0, 0, -zoom, Space.Self);
        }
    }
}
