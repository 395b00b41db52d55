/*
 * Moves a Projector-based shadow under a followed marble each frame while the game is not paused.
 * Start tells paper, rubber and metal marbles apart by their exact names. Update copies the
 * marble's x and z, keeps its own height by default, and casts a ray 256 units down from the
 * marble. On a hit it may drop to ground height plus an offset and face the hit surface; on a miss
 * it may jump far up out of view.
 */
using UnityEngine;

public class ProjectShadowOnObj : MonoBehaviour {

	public GameObject m_ObjectToFollow;
	Projector m_Projector;
	
	private bool m_bIsPaper;
	private bool m_bIsRubber;
	private bool m_bIsMetal;
	private bool m_bInitiallySet;
	private MainGame m_MainGameInstance;

	private float m_fPaperStartScale = 1.0f;

	void Start () {

		m_MainGameInstance = MainGame.GetInstance();

		if(m_ObjectToFollow != null)
		{
			if(m_ObjectToFollow.name == "Paper Marble")
			{
				m_bIsPaper = true;
				// Recorded so the paper shadow can grow and shrink relative to the marble's
				// starting size.
				m_fPaperStartScale = m_ObjectToFollow.transform.localScale.x;
			}
			else if(m_ObjectToFollow.name == "Rubber Marble")
			{
				m_bIsRubber = true;
			}
			else if(m_ObjectToFollow.name == "Metal Marble")
			{
				m_bIsMetal = true;
			}
		}

		m_Projector = GetComponent<Projector>();
	
	}
	
	void Update () {
		
		m_MainGameInstance = MainGame.GetInstance();

		if(m_MainGameInstance.m_bIsPaused)
			return;

		// There is no return after deactivating, so the rest of this frame still runs.
		if(!m_ObjectToFollow.active)
		{
			gameObject.active = false;
		}

		Vector3 vPos = m_ObjectToFollow.transform.position;
		vPos.y = transform.position.y;

		if(m_bIsPaper && m_MainGameInstance.m_PaperMarble)
		{
			float x = m_MainGameInstance.m_PaperMarble.transform.lossyScale.x;

			// Example: a start scale of 2 and a current scale of 3 give 4.5 × 1.5 = 6.75.
			m_Projector.orthographicSize = 4.5f * (x / m_fPaperStartScale);
		}

		RaycastHit hit;
		if(Physics.Raycast(m_ObjectToFollow.transform.position, -Vector3.up, out hit, 256.0f))
		{
			if(m_bIsPaper)
			{
				// The height snaps to the ground only when the marble is grounded, moving
				// vertically faster than 1, blown horizontally, or not yet set; small hops keep
				// the last height.
				if(m_MainGameInstance.m_bPaperOnGround ||
					(!m_MainGameInstance.m_bPaperOnGround &&
					Mathf.Abs(m_MainGameInstance.m_PaperMarble.rigidbody.velocity.y) > 1.0f) ||
					m_MainGameInstance.m_bPaperBeingBlownHorizontal ||
					!m_bInitiallySet)
				{
					m_bInitiallySet = true;
					vPos.y = hit.point.y;
					vPos.y += 1.71175f;
				}
			}
			else if(m_bIsRubber)
			{
				if(m_MainGameInstance.m_bRubberOnGround ||
					(!m_MainGameInstance.m_bRubberOnGround &&
					Mathf.Abs(m_MainGameInstance.m_RubberMarble.rigidbody.velocity.y) > 1.0f) ||
					!m_bInitiallySet)
				{
					m_bInitiallySet = true;
					vPos.y = hit.point.y;
					vPos.y += 1.71175f;

				}
			}
			else if(m_bIsMetal)
			{
				if(m_MainGameInstance.m_bMetalOnGround ||
					(!m_MainGameInstance.m_bMetalOnGround &&
					Mathf.Abs(m_MainGameInstance.m_MetalMarble.rigidbody.velocity.y) > 1.0f) ||
					!m_bInitiallySet)
				{
					m_bInitiallySet = true;
					vPos.y = hit.point.y;
					vPos.y += 1.71175f;
				}
			}

			transform.rotation = hit.transform.rotation;
			// Overrides the rotation just copied, pointing the projector into the surface.
			transform.forward = -hit.normal;
		}
		else
		{
			if(m_bIsPaper)
			{
				if(Mathf.Abs(m_MainGameInstance.m_PaperMarble.rigidbody.velocity.y) > 10.0f)
				vPos.y = 10000;
			}
			else if(m_bIsRubber)
			{
				if(Mathf.Abs(m_MainGameInstance.m_RubberMarble.rigidbody.velocity.y) > 10.0f)
				vPos.y = 10000;
			}
			else if(m_bIsMetal)
			{
				if(Mathf.Abs(m_MainGameInstance.m_MetalMarble.rigidbody.velocity.y) > 10.0f)
				vPos.y = 10000;
			}
		}

		transform.position = vPos;
	}
}
