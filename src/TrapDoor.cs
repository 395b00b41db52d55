/*
 * Once m_bDoCollapse is set and the left side is still kinematic, shakes the door along X within
 * 0.25 of its start and counts m_fCollapseTimer down in real seconds. At zero it restores the
 * position, plays trapDoorOpen and resets the timer to 0.8. It then makes both sides non-kinematic
 * and limits their hinges' angular X and Z motion so the panels can swing. Once the left side is
 * no longer kinematic, the shaking stops.
 */
using UnityEngine;

public class TrapDoor : MonoBehaviour
{
	public bool m_bDoCollapse = false;
	public float m_fCollapseTimer = 0.8f;

	Transform m_LeftSide;
	Transform m_RightSide;

	ConfigurableJoint[] m_LeftHinges;
	ConfigurableJoint[] m_RightHinges;
	
	Vector3 m_vOriginalPos;

	void Start()
	{
		// Needs children named exactly LeftSide and RightSide.
		m_LeftSide = transform.FindChild("LeftSide");
		m_RightSide = transform.FindChild("RightSide");

		m_LeftHinges = m_LeftSide.GetComponents<ConfigurableJoint>();
		m_RightHinges = m_RightSide.GetComponents<ConfigurableJoint>();

		m_vOriginalPos = transform.position;
	}
	
	void Update()
	{
		if(MainGame.GetInstance().m_bIsPaused)
			return;

		if(m_bDoCollapse)
		{
			if(m_LeftSide.rigidbody.isKinematic)
			{
				m_fCollapseTimer -= Time.deltaTime / Time.timeScale;
				
				Vector3 vTemp = transform.position;
				vTemp.x = Random.Range(m_vOriginalPos.x - 0.25f, m_vOriginalPos.x + 0.25f);
				transform.position = vTemp;
			}
		}


		if(m_bDoCollapse && m_fCollapseTimer <= 0.0f && m_LeftSide.rigidbody.isKinematic)
		{
			transform.position = m_vOriginalPos;

			MainGame.GetInstance().m_2DSoundEffects["trapDoorOpen"].Play();

			m_fCollapseTimer = 0.8f;
			
			m_LeftSide.rigidbody.isKinematic = false;
			foreach(ConfigurableJoint joint in m_LeftHinges)
			{
				joint.angularXMotion = ConfigurableJointMotion.Limited;
				joint.angularZMotion = ConfigurableJointMotion.Limited;
			}
			
			m_RightSide.rigidbody.isKinematic = false;
			foreach(ConfigurableJoint joint in m_RightHinges)
			{
				joint.angularXMotion = ConfigurableJointMotion.Limited;
				joint.angularZMotion = ConfigurableJointMotion.Limited;
			}
		}
	}

}
