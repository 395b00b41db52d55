/*
 * Each physics step, spins the attached rigidbody with torque about the main camera's forward and
 * right axes.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class MarbleControls : MonoBehaviour {
	public float xForce;
	public float yForce;
	public float zForce;

	void Start () {
	
	}
	
	void FixedUpdate () {
		// Axes come from the main camera, so the torque turns with the camera's current
		// orientation.
		Vector3 vForward = Camera.main.transform.TransformDirection(Vector3.forward);
		Vector3 vSide = Camera.main.transform.TransformDirection(Vector3.right);

		rigidbody.AddTorque (vForward*zForce);
		rigidbody.AddTorque (vSide*xForce);
	}
}
