/*
 * Moves the object at a constant speed along a random direction picked at start. The random vector
 * is masked per axis by axis, so the default forward keeps only its z part, and then offset by
 * baseDir. The optional gravity adds a fixed drift per frame rather than acceleration.
 */
using System;
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public float speed = 30f;

	public Vector3 baseDir = Vector3.zero;

	public Vector3 axis = Vector3.forward;

	public bool gravity;

	private Vector3 dir;

	
	private void Start()
	{
		this.dir = new Vector3(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f)).normalized;
		this.dir.Scale(this.axis);
		this.dir += this.baseDir;
	}

	private void Update()
	{
		base.transform.Translate(this.dir * this.speed * Time.deltaTime);
		if (this.gravity)
		{
			base.transform.Translate(Physics.gravity * Time.deltaTime);
		}
	}
}
