/*
 * Orbits the object around rotationCenter about the world up axis at speed degrees per second. The
 * static flag pauses every instance at once.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
	public Transform rotationCenter;

	public float speed = 30f;

	public static bool rotating = true;

	
	private void Update()
	{
		if (CFX_Demo_RotateCamera.rotating)
		{
			base.transform.RotateAround(this.rotationCenter.position, Vector3.up, this.speed * Time.deltaTime);
		}
	}
}
