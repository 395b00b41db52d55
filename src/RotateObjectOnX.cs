/*
 * Rotates the object about X at fMoveSpeed degrees per second while it is active and the game is
 * unpaused. When the X euler angle lies strictly between fLowPoint and fHighPoint, rotation stops
 * and fPauseTimer counts real seconds. After fPauseTime the angle is snapped to one bound, Y and Z
 * are zeroed, and the direction flips.
 */
using UnityEngine;

public class RotateObjectOnX : MonoBehaviour
{
	public float fHighPoint;
	public float fLowPoint;
	public float fPauseTime;
	public bool initialDirClockwise = true;
	private float fPauseTimer;
	public bool bActive = true;
	public float fMoveSpeed = 5.0f;
	
	private int fRotateDirection = 1;

	// Use this for initialization
	void Start () {

		if(initialDirClockwise == false)
		{
			fRotateDirection = -1;
		}
		else
		{
			fRotateDirection = 1;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if(bActive && ! MainGame.GetInstance().m_bIsPaused)
		{
			if(fRotateDirection == 1)//if moving right
			{
				if(transform.eulerAngles.x < fHighPoint)
				{
					if(transform.eulerAngles.x > fLowPoint)
					{
						fPauseTimer += Time.deltaTime / Time.timeScale;
						
						if(fPauseTimer >= fPauseTime)
						{
							// Resetting the timer to zero lets rotation resume this same frame in
							// the new direction.
							fPauseTimer = 0.0f;
							
							//correct position
							transform.eulerAngles = new Vector3(fLowPoint, 0.0f, 0.0f);
							
							//change direction
							fRotateDirection *= -1;
						}
					}
				}
			}
			else//move left
			{
				if(transform.eulerAngles.x < fHighPoint)
				{
					if(transform.eulerAngles.x > fLowPoint)
					{
						fPauseTimer += Time.deltaTime / Time.timeScale;
						
						if(fPauseTimer >= fPauseTime)
						{
							fPauseTimer = 0.0f;
							
							//correct position
							transform.eulerAngles = new Vector3(fHighPoint, 0.0f, 0.0f);
							
							//change direction
							fRotateDirection *= -1;
						}
					}
				}
				
			}
			
			// Any nonzero timer means a pause is under way; with fPauseTime at 0, the snap happens
			// on the frame the angle enters the band.
			if(fPauseTimer == 0.0f)			
			{
				transform.Rotate(Time.deltaTime * fMoveSpeed * fRotateDirection, 0.0f, 0.0f);
			}

		}
	}
}
