using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on a fan's trigger box. Marbles inside are blown by m_vBlowVelocity while the fan is active;
/// objects that block the wind list themselves in m_ObjectsInFan with their positions.
/// </summary>
public class BaseFanScript : MonoBehaviour {

	public bool m_bIsActive = true;
	public Vector3 m_vBlowVelocity = Vector3.zero;
	public Dictionary<GameObject, Vector3> m_ObjectsInFan = new Dictionary<GameObject, Vector3>();
}
