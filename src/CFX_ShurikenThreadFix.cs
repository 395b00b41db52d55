/*
 * Turns off emission on all child particle systems when the object wakes, then waits one frame
 * before turning it back on and playing them with their children.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	private ParticleSystem[] systems;

	
	private void Awake()
	{
		this.systems = base.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particleSystem in this.systems)
		{
			particleSystem.enableEmission = false;
		}
		base.StartCoroutine("WaitFrame");
	}

	private IEnumerator WaitFrame()
	{
		yield return null;
		foreach (ParticleSystem ps in this.systems)
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
