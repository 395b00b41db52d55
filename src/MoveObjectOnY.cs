using UnityEngine;

/// <summary>
/// Moves the object back and forth on Y between fLowPoint and fHighPoint, pausing fPauseTime real
/// seconds at each end. fLowPoint must be below fHighPoint.
/// </summary>
public class MoveObjectOnY : MonoBehaviour 
{
	/*
	 * Note: These attributes are public because they will be changed in the editor.
	 */
	public float fHighPoint = 0;
	public float fLowPoint = 0;
	public float fMoveSpeed = 5.0f;
	public float fPauseTime = 0;
	private float fPauseTimer = 0;
	private int fMoveDirection = 1;
	
	public bool initialDirForward = true;
	public bool bActive = true;

	private void Start()
	{
		if (!initialDirForward)
		{
			fMoveDirection = -1;
		}
		else
		{
			fMoveDirection = 1;
		}
	}
	
	private void Update()
	{
		/*
		 * Checks, if currently in play mode.
		 */
		if ( bActive && !  MainGame.GetInstance().m_bIsPaused)
		{
			/*
			 * 1. Get objects position and move it, if it's not on the end.
			 * 2. Check, is the object on the end.
			 */
			Vector3 pos = transform.position;
			// The object only moves while no pause is running.
			if(fPauseTimer == 0)pos.y += Time.deltaTime * fMoveSpeed * fMoveDirection;
			// The direction check keeps an object that has just turned around at an end from being
			// caught by that end again.
			if (pos.y > fHighPoint && fMoveDirection == 1) //is on the high end
			{
				/*
				 * Increase fPauseTimer until it's equal to fPauseTime,
				 * then change move direction.
				 * When the timer is counting, don't move the object at all.
				 */
				fPauseTimer += Time.deltaTime / Time.timeScale;
				// Dividing by timeScale counts real seconds, so the pause ignores slow motion. For
				// example, deltaTime 0.01 at timeScale 0.5 adds 0.02. A zero fPauseTime turns
				// around on the first frame past the end.
				if (fPauseTimer >= fPauseTime)
				{
					fPauseTimer = 0;
					fMoveDirection *= -1;
					pos.y = fHighPoint; //Put the object on the end, so that it won't "stick".
				}
			}
			else if (pos.y < fLowPoint && fMoveDirection == -1)
			{
				fPauseTimer += Time.deltaTime / Time.timeScale;
				if (fPauseTimer >= fPauseTime)
				{
					fPauseTimer = 0;
					fMoveDirection *= -1;
					pos.y = fLowPoint;
				}
			}
			transform.position = pos;
		}
	}
}
