/*
 * Spins the object around its local X axis at speed degrees per real second, and holds still while
 * the game is paused; BuzzSaw disables it when a blade is knocked loose.
 */
using UnityEngine;

public class SawRotator : MonoBehaviour
{
	public int speed = 10;

	
	private void Start()
	{
	}

	private void Update()
	{
		if (!MainGame.GetInstance().m_bIsPaused)
		{
			base.transform.Rotate(Vector3.right * this.speed * (Time.deltaTime / Time.timeScale));
		}
	}
}
