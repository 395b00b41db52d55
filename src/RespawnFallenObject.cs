/*
 * Returns the object to m_vRespawnLocation when it falls below MainGame's level low point, then
 * fades it back in, optionally through a transparent shader. Crates with no ground within 256
 * units below also lose their rigidbody constraints, which the respawn restores.
 */
using UnityEngine;

public class RespawnFallenObject : MonoBehaviour {

	public bool m_bMakeTransparent = true;
	public bool m_bRemoveConstraints = true;
	
	public Vector3 m_vRespawnLocation;
	private RigidbodyConstraints m_OriginalConstraints;
	
	void Start()
	{
		if(rigidbody)
		{
			m_OriginalConstraints = rigidbody.constraints;
		}
	}

	void Update () 
	{
		RaycastHit hit;

		if(tag == "Crate" && m_bRemoveConstraints &&
			!Physics.Raycast(transform.position, -Vector3.up, out hit, 256.0f))
		{
			if(rigidbody)
			{
				rigidbody.constraints = RigidbodyConstraints.None;
			}
		}

		//if falls below level limit, reset position and fade back in.
		if(transform.position.y < MainGame.GetInstance().m_fCurrentLevelLowPoint)
		{
			if(m_bMakeTransparent)
			{
				renderer.material.shader = Shader.Find("Toon/LightedTransparent");
			}

			transform.position = m_vRespawnLocation;
			
			if(rigidbody != null)
			{
				rigidbody.rotation = Quaternion.identity;
				rigidbody.velocity = Vector3.zero;
				rigidbody.constraints = m_OriginalConstraints;
			}

			Color cvar = renderer.material.color;
			// Zero alpha makes the fade block below start on this same frame.
			cvar.a = 0.00f;
			renderer.material.color = cvar;
		}

		if(renderer.material.color.a < 1.0f)
		{
			Color cvar = renderer.material.color;
			
			if(Time.timeScale != 0.0f)
				cvar.a += Time.deltaTime / Time.timeScale;
			
			if(cvar.a > 1.00f)
			{
				if(m_bMakeTransparent)
				{
					renderer.material.shader = Shader.Find("Toon/Lighted");
				}

				cvar.a = 1.0f;
			}

			renderer.material.color = cvar;
		}
	}
}
