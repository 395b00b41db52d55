/*
 * Turns a fence into flying fragments when a metal marble hits it hard enough vertically or while
 * boosting. OnCollisionEnter decides whether to break, triggerBreak removes the intact mesh and
 * collider and slows the marble's boost through the MainGame singleton, and breakObject spawns the
 * fragment prefab with physics. After that, Update keeps culling fragments that have fallen far
 * below the level. Once none are left, it destroys the fragment root and the fence itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BreakableFence : MonoBehaviour
{
	public float verticalBreakVelocity = 20f;

	public float waitForRemoveCollider = 1.0f;

	public float waitForRemoveRigid = 10f;

	public float waitForDestroy = 2f;

	public float explosiveForce = 350f;

	public float selfBreak = 100f;

	public Transform fragments;

	/// <summary>
	/// Fragments that have not yet been culled; when it empties, Update destroys everything.
	/// </summary>
	private List<Transform> allFragments = new List<Transform>();

	private Transform fragmentRoot;

	/// <summary>
	/// When true, boosting alone does not break the fence; only a fast vertical impact does.
	/// </summary>
	public bool cantBoostThrough = false;

	/// <summary>
	/// Percentage of the metal marble's boost speed removed on break; 100 or more cancels the boost
	/// outright.
	/// </summary>
	public float boostSlowPercent = 10f;

	public bool selfCollide = false;

	public PhysicMaterial physicMat;

	public Material mat;

	private int counter = 0;

	private bool broken = false;

	private float timer = 0.0f;

	
	private void Start()
	{
		// Captures the intact mesh's material so fragments can reuse it; this must run before
		// triggerBreak destroys the "object" child.
		mat = transform.FindChild("object").GetChild(0).renderer.material;
	}

	private void Update()
	{
		if (broken)
		{
			timer += Time.deltaTime;
			// Runs every frame after the break, so fragments are culled as they fall rather than
			// all at once.
			removeColliders();
		    // Destroys the root and the fence only after every fragment has been culled.
		    if (allFragments.Count == 0)
		    {
		        Destroy(fragmentRoot.gameObject);
                Destroy(transform.gameObject);
		    }
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Paper marbles never break the fence, and the rubber branch does nothing, so only names
		// containing "Metal Marble" can trigger a break.
		if (collision.gameObject.name.IndexOf("Paper Marble") == -1)
		{
			if (collision.gameObject.name.IndexOf("Rubber Marble") != -1)
			{
				if ((Mathf.Abs(collision.relativeVelocity.y) > 60f))
				{
				}
			}
			else if (collision.gameObject.name.IndexOf("Metal Marble") != -1)
			{
				if (cantBoostThrough)
				{
					// With the default of 20, a metal marble landing at 25 units per second
					// vertically breaks the fence, whatever its horizontal speed.
					if ((Mathf.Abs(collision.relativeVelocity.y) > verticalBreakVelocity))
					{
						triggerBreak();
                        broken = true;
					}
				}
				else
				{
					// Either an active boost or a fast enough vertical impact is enough here.
					if (MainGame.GetInstance().m_bMetalIsBoosting || Mathf.Abs(collision.relativeVelocity.y) > verticalBreakVelocity)
					{
						triggerBreak();
                        broken = true;
					}
				}
			}
		}
	}

	private void triggerBreak()
	{
		Destroy(transform.collider);
		if (transform.FindChild("object") != null)
		{
			Destroy(transform.FindChild("object").gameObject);
		}
		Destroy(transform.collider);
		// Runs while broken is still false, so breakObject's guard lets the fragments spawn
		// exactly once.
		breakObject();
        broken = true;
        MainGame.GetInstance().m_2DSoundEffects["woodFenceBreak"].Play();
		if (boostSlowPercent > 0f)
		{
			if (boostSlowPercent >= 100f)
			{
				MainGame.GetInstance().m_fBoostStopDelay = 0.1f;
				MainGame.GetInstance().m_fMetalBoostTimer = 0.7f;
				MainGame.GetInstance().m_bMetalIsBoosting = false;
				MainGame.GetInstance().m_bMetalCanBoost = false;
				MainGame.GetInstance().m_fMetalBoostSpeed = 80f;
			}
			else
			{
				// Scales speed down by a percentage: at the default 10% a speed of 50 becomes 50 -
				// 0.1 * 50 = 45.
				MainGame.GetInstance().m_fMetalBoostSpeed -= boostSlowPercent * 0.01f * MainGame.GetInstance().m_fMetalBoostSpeed;
				// Clamps the speed at zero.
				if (MainGame.GetInstance().m_fMetalBoostSpeed < 0f)
				{
					MainGame.GetInstance().m_fMetalBoostSpeed = 0f;
				}
			}
		}
	}

	private void breakObject()
	{
	    if (!broken)
	    {
	        // Spawns the broken version at the fence's pose; layer 2 is Unity's Ignore Raycast
	        // layer.
	        this.fragmentRoot = (Transform) Instantiate(this.fragments, transform.position, transform.rotation);
	        this.fragmentRoot.gameObject.layer = 2;
	        // Copies the fence's scale so the fragments match its size.
	        this.fragmentRoot.localScale = transform.localScale;
	        foreach (Transform fragment in this.fragmentRoot.FindChild("fragments"))
	        {
	            this.allFragments.Add(fragment);
	            this.counter++;
	            fragment.gameObject.layer = 2;
	            fragment.gameObject.AddComponent<BoxCollider>();
	            fragment.gameObject.AddComponent<Rigidbody>();
	            fragment.gameObject.renderer.material = this.mat;
	            if (this.physicMat != null)
	            {
	                fragment.gameObject.collider.material = this.physicMat;
	            }
	            // Gives each axis a random push in [-explosiveForce, explosiveForce], so fragments
	            // scatter in all directions.
	            fragment.rigidbody.AddForce(
	                UnityEngine.Random.Range(-this.explosiveForce, this.explosiveForce),
	                UnityEngine.Random.Range(-this.explosiveForce, this.explosiveForce),
	                UnityEngine.Random.Range(-this.explosiveForce, this.explosiveForce));
	            fragment.rigidbody.AddTorque(
	                UnityEngine.Random.Range(-this.explosiveForce, this.explosiveForce),
	                UnityEngine.Random.Range(-this.explosiveForce, this.explosiveForce),
	                UnityEngine.Random.Range(-this.explosiveForce, this.explosiveForce));
	            // A near-zero mass makes forces of a few hundred fling the fragments far.
	            fragment.rigidbody.mass = 0.0001f;
	        }
	        Destroy(transform.rigidbody);
	        Destroy(transform.collider);
	        if (transform.FindChild("particles"))
	        {
	            transform.FindChild("particles").particleEmitter.emit = false;
	        }
	        this.removeColliders();
	        if (this.timer > this.waitForDestroy)
	        {
	            Destroy(fragmentRoot.gameObject);
	            Destroy(transform.gameObject);
	        }
	    }
	}

	private void removeColliders()
	{
		float lowPoint = MainGame.GetInstance().m_fCurrentLevelLowPoint;
		foreach (Transform t in fragmentRoot.FindChild("fragments"))
		{
			// Fragments more than 25 units below the level's low point are out of view, so they
			// are dropped from the list and destroyed.
			if (t.position.y < lowPoint - 25f)
			{
				allFragments.Remove(t);
				Destroy(t.gameObject);
			}
		}
	}

    private void removeRigids()
    {
        if (timer > waitForRemoveCollider)
        {
            float lowPoint = MainGame.GetInstance().m_fCurrentLevelLowPoint;
            foreach (Transform t in fragmentRoot.FindChild("fragments"))
            {
                if (t.position.y < lowPoint)
                {
                    Destroy(t.GetComponent<Collider>());
                }
            }
        }
    }
}
