/*
 * Keeps the object holding this script inside hard-coded playfield limits while it overlaps
 * trigger colliders. Each physics step of contact, it checks the other collider's name and, when
 * the object's local x or z is past the limit tied to that piece, moves it back to the limit and
 * keeps y. Entering a trigger also records the position of MainGame's selected marble through its
 * singleton. Several of the checks can fire in the same call.
 */
using UnityEngine;

public class DontGoThroughThings : MonoBehaviour
{
    /// <summary>
    /// Fetched again from MainGame.GetInstance() on every trigger entry, not cached once.
    /// </summary>
    MainGame m_MainGameInstance; 
	/// <summary>
	/// Holds the selected marble's position as of the most recent trigger entry.
	/// </summary>
	private Vector3 FirstPos = new Vector3 ();
	
    void OnTriggerEnter(Collider other)
    {
        m_MainGameInstance = MainGame.GetInstance();
		FirstPos = m_MainGameInstance.m_SelectedMarble.transform.position;
		
    }

    /// <summary>
    /// Runs every physics step for each overlapping trigger, so the limits are enforced again as
    /// long as contact lasts. Name tests are substring matches through IndexOf, so a collider whose
    /// name contains "Wall2", "Wall3" or "WallStop" also passes the "Wall" test, and both sets of
    /// limits apply in one call.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        // Outer box: local x is held between 336 and 414.3726, and local z between -149.3682 and
        // -9.148252. For example, a local x of 330 is pushed to 336.
        if (other.gameObject.name.IndexOf("Wall") != -1)
        {
            
           if (this.gameObject.transform.localPosition.x < 336)
            {
                this.gameObject.transform.position = new Vector3(336.0f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
            }
            if (this.gameObject.transform.localPosition.x > 414.3726f)
            {
                this.gameObject.transform.position = new Vector3(414.3726f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
            }
            if (this.gameObject.transform.localPosition.z < -149.3682f)
            {
                this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -149.3682f);
            }
            if (this.gameObject.transform.localPosition.z > -9.148252f)
            {
                this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9.148252f);
            }
        }

        // The x limit of 366.7302 applies only while z is also below -62.56785, so it blocks just
        // one part of the area.
        if (other.gameObject.name.IndexOf("Wall2") != -1)
        {
            if (this.gameObject.transform.localPosition.x > 366.7302f)
            {
                if (this.gameObject.transform.localPosition.z < -62.56785f)
                {
                    this.gameObject.transform.position = new Vector3(366.7302f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
                }

            }
        }

        // Local z is held at or above -61.88284.
        if (other.gameObject.name.IndexOf("Wall3") != -1)
        {
            if (this.gameObject.transform.localPosition.z < -61.88284f)
            {
                this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -61.88284f);
            }
        }

        // On the ramp, x is held at or below 392.4899.
        if (other.gameObject.name.IndexOf("WaterTileRamp") != -1)
        {
            if (this.gameObject.transform.localPosition.x > 392.4899)
            {
                this.gameObject.transform.position = new Vector3(392.4899f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
            }
        }


        if (other.gameObject.name.IndexOf("WaterNormalTile1") != -1)
        {
            if (this.gameObject.transform.localPosition.x > 394.5792f)
            {
                this.gameObject.transform.position = new Vector3(394.5792f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
            }
        }
        if (other.gameObject.name.IndexOf("WallStop") != -1)
        {
            if (this.gameObject.transform.localPosition.z > -49.6728f)
            {
                this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -49.6728f);
            }
        }

        // Both conditions must hold: x below 376.0804 while z is above -28.97429 pushes x up to
        // 376.0804.
        if (other.gameObject.name.IndexOf("WaterTile1") != -1)
        {
            if (this.gameObject.transform.localPosition.x < 376.0804f)
            {
                if (this.gameObject.transform.localPosition.z > -28.97429f)
                {
                    this.gameObject.transform.position = new Vector3(376.0804f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
                }
            }
        }

        // x is held at or below 336.1798.
        if (other.gameObject.name.IndexOf("WaterTile2") != -1)
        {
            if (this.gameObject.transform.localPosition.x > 336.1798f)
            {
                this.gameObject.transform.position = new Vector3(336.1798f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
            }
        }
        // z is held at or below -29.25133.
        if (other.gameObject.name.IndexOf("WaterTile3") != -1)
        {
            if (this.gameObject.transform.localPosition.z > -29.25133f)
            {
                this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -29.25133f);
            }
        }
    }

}
