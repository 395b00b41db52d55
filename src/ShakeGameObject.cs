/*
 * Jitters the object vertically: every 0.05 seconds it starts a 0.3-second tween to a random
 * height within 0.05 of its starting Y. Its current x and z are kept.
 */
using System;
using UnityEngine;

public class ShakeGameObject : MonoBehaviour
{
	private float originalY;

	
	private void Start()
	{
		this.originalY = base.transform.position.y;
		base.InvokeRepeating("randomY", 0.05f, 0.05f);
	}

	private void randomY()
	{
		iTween.MoveTo(base.gameObject, new Vector3(base.transform.position.x, this.originalY + UnityEngine.Random.Range(-0.05f, 0.05f), base.transform.position.z), 0.3f);
	}
}
