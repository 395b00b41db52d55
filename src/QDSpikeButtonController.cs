/*
 * Turns two groups of spike tiles on Z in opposite directions: tiles named "Spike Tile" under
 * WaterOn_Spikes and under WaterOff_Spikes. While the button is not held, Update turns the first
 * group toward 180 degrees and the second toward 0; each ButtonPressed call turns them the other
 * way. ButtonPressed also sets a flag that stops Update, and ButtonOnExit clears it to hand the
 * tiles back.
 */
using UnityEngine;

public class QDSpikeButtonController : MonoBehaviour
{
    private Transform[] m_SpikeTrans;
    private Transform[] m_SpikeTrans2;
    /// <summary>
    /// While true Update leaves the tiles alone, so Update and ButtonPressed never turn them
    /// against each other in one frame.
    /// </summary>
    private bool m_bMoveFloor;

    // Use this for initialization
    void Start()
    {
        // GetComponentsInChildren also returns each parent's own Transform, which the name test
        // below filters out.
        m_SpikeTrans = GameObject.Find("WaterOn_Spikes").GetComponentsInChildren<Transform>();
        m_SpikeTrans2 = GameObject.Find("WaterOff_Spikes").GetComponentsInChildren<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bMoveFloor == false)
        {

            foreach (Transform childTransform in m_SpikeTrans)
            {
                if (childTransform.name == "Spike Tile")
                {
                    childTransform.transform.Rotate(0, 0, Time.deltaTime * -60);
                    // eulerAngles.z reads back in 0 to 360, so a value strictly between 0 and 180
                    // means the turn passed the end angle; it snaps to 180. Example: from 180 a
                    // step of -1 gives 179, which snaps back to 180.
                    if (childTransform.transform.eulerAngles.z < 180)
                    {
                        if (childTransform.transform.eulerAngles.z > 0)
                        {
                            childTransform.transform.eulerAngles = new Vector3(0, 0, 180);

                        }
                    }
                }

            }
            foreach (Transform childTransform in m_SpikeTrans2)
            {
                if (childTransform.name == "Spike Tile")
                {
                    childTransform.transform.Rotate(0, 0, Time.deltaTime * 60);
                    // This group turns positively from 180; passing 360 wraps into 0..180 and
                    // snaps to 0, so it rests at 0.
                    if (childTransform.transform.eulerAngles.z < 180)
                    {
                        if (childTransform.transform.eulerAngles.z > 0)
                        {
                            childTransform.transform.eulerAngles = new Vector3(0, 0, 0);

                        }
                    }
                }

            }
        }
    }

    void ButtonPressed()
    {
        m_bMoveFloor = true;
        foreach (Transform childTransform in m_SpikeTrans)
        {
            if (childTransform.name == "Spike Tile")
            {
                // Mirror of Update with directions swapped: WaterOn tiles head to 0 and WaterOff
                // tiles to 180.
                childTransform.transform.Rotate(0, 0, Time.deltaTime * 60);
                if (childTransform.transform.eulerAngles.z < 180)
                {
                    if (childTransform.transform.eulerAngles.z > 0)
                    {
                        childTransform.transform.eulerAngles = new Vector3(0, 0, 0);

                    }
                }
            }
        }
        foreach (Transform childTransform in m_SpikeTrans2)
        {
            if (childTransform.name == "Spike Tile")
            {
                childTransform.transform.Rotate(0, 0, Time.deltaTime * -60);
                if (childTransform.transform.eulerAngles.z < 180)
                {
                    if (childTransform.transform.eulerAngles.z > 0)
                    {
                        childTransform.transform.eulerAngles = new Vector3(0, 0, 180);

                    }
                }
            }
        }
    }

    void ButtonOnExit()
    {
        m_bMoveFloor = false;
    }
}
