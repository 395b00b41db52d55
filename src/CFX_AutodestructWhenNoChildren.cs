/*
 * Destroys the object on the first frame it has no child transforms.
 */
using System;
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	
	private void Update()
	{
		if (base.transform.GetChildCount() == 0)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
