/*
 * Spins the object by rotation degrees per second around each axis, in self or world space.
 */
using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour
{
	public Vector3 rotation;

	public Space space = Space.Self;

	
	private void Update()
	{
		base.transform.Rotate(this.rotation * Time.deltaTime, this.space);
	}
}
