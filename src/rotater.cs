/*
 * Spins the object in place about the world axes, each speed in degrees per second, and stops
 * while the game is paused.
 */
using UnityEngine;

public class rotater : MonoBehaviour {
	
	public float xSpeed = 0.4f;
	public float ySpeed = 0.4f;
	public float zSpeed = 0.4f;
	
	void Update () {
		
		if (MainGame.GetInstance().m_bIsPaused)
		{
			return;
		}
		
		// The ySpeed value drives rotation about the right axis, and xSpeed drives rotation about
		// the up axis.
		transform.RotateAround(transform.position, Vector3.right, ySpeed * Time.deltaTime);
		transform.RotateAround(transform.position, Vector3.up, xSpeed * Time.deltaTime);
		transform.RotateAround(transform.position, Vector3.forward, zSpeed * Time.deltaTime);
	}
}
