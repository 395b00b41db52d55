using UnityEngine;

/// <summary>
/// Sits on a button. A marble on it sets m_bIsActive, and while it is set every script on the
/// button is sent ButtonPressed each frame.
/// </summary>
public class BaseButtonScript : MonoBehaviour {

	public bool m_bIsActive = false;

	void Update () {
		if(m_bIsActive)
		{
			gameObject.SendMessage("ButtonPressed", SendMessageOptions.DontRequireReceiver);
		}
	}
}
