using UnityEngine;

/// <summary>
/// Data only; nothing in this class reads or writes these fields.
/// </summary>
public class Checkpoint : MonoBehaviour 
{
	//Setting these vairables by hand
	public Vector3	m_fDegreesToRotateCam;
	
	//Assuming constant variables
	public Vector3	m_PaperPosOnRestart, m_RubberPosOnRestart, m_MetalPosOnRestart;
	
	//Setting local variables
	public bool		m_bPaperAtCheckpoint,
					m_bRubberAtCheckpoint,
					m_bMetalAtCheckpoint;//Meant to trigger the checkpoints in MainGame script
	
	// Use this for initialization
	void Start () 
	{
	}
}
