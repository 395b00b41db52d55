/*
 * Carries marbles and crates with this platform by parenting to it any collider whose name
 * contains Marble or Crate, through either trigger or collision contact. The Stay callbacks keep
 * setting the parent again each step. On exit the parent is set to null, which moves the object to
 * the scene root whatever its parent was before.
 */
using UnityEngine;

public class StayOnPlatform : MonoBehaviour
{
	void OnTriggerEnter(Collider other) {
		if(other.name.IndexOf("Marble") != -1 || other.name.IndexOf("Crate") != -1)
			other.transform.parent = gameObject.transform;
	}
	
	void OnTriggerStay(Collider other) {
		if(other.name.IndexOf("Marble") != -1 || other.name.IndexOf("Crate") != -1)
			other.transform.parent = gameObject.transform;
	}
	
	void OnTriggerExit(Collider other) {
		if(other.name.IndexOf("Marble") != -1 || other.name.IndexOf("Crate") != -1)
			other.transform.parent = null;
	}
	
	
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.name.IndexOf("Marble") != -1 || other.gameObject.name.IndexOf("Crate") != -1)
			other.transform.parent = gameObject.transform;
	}
	
	void OnCollisionStay(Collision other) {
		if(other.gameObject.name.IndexOf("Marble") != -1 || other.gameObject.name.IndexOf("Crate") != -1)
			other.transform.parent = gameObject.transform;
	}
	
	void OnCollisionExit(Collision other) {
		if(other.gameObject.name.IndexOf("Marble") != -1 || other.gameObject.name.IndexOf("Crate") != -1)
			other.transform.parent = null;
	}
}
