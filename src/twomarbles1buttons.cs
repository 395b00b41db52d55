/*
 * Drives one of three scene objects, chosen by this button's own name: the first spike floor, the
 * second spike floor or a metal lift. The lift's MoveObjectOnY runs from ButtonOnEnter until
 * ButtonOnExit. Each spike floor has a flag set on enter and cleared on exit. While the flag is
 * set, ButtonPressed turns that floor toward its pressed angle; while it is clear, Update turns it
 * back.
 */
using UnityEngine;

public class TwoMarbles1Buttons : MonoBehaviour
{
    private GameObject m_SpikeFloor1;
    private GameObject m_SpikeFloor2;
    private GameObject m_MetalLift;
    /// <summary>
    /// One flag per floor, set only by the matching button; each decides whether Update or
    /// ButtonPressed turns that floor.
    /// </summary>
    private bool m_bMoveFloor1 = false;
    private bool m_bMoveFloor2 = false;

    // Use this for initialization
    void Start()
    {
        m_SpikeFloor1 = GameObject.Find("Sp1keFloor1");
        m_SpikeFloor2 = GameObject.Find("Sp1keFloor2");
        m_MetalLift = GameObject.Find("Lift Metal");
    }

    // Update is called once per frame
    void Update()
    {
        if (name == "Button First Sp1kes")
        {
            if (m_bMoveFloor1 == false)
            {
                m_SpikeFloor1.transform.Rotate(0, 0, Time.deltaTime * 60);
                // Turning positively from 270, the angle passes 360 and wraps into 0..270, where
                // it snaps to 0; resting at 0, each step lands just above 0 and snaps again,
                // holding the floor there.
                if (m_SpikeFloor1.transform.eulerAngles.z < 270)
                {
                    if (m_SpikeFloor1.transform.eulerAngles.z > 0)
                    {
                        m_SpikeFloor1.transform.eulerAngles = new Vector3(0, 0, 0);

                    }
                }
            }
        }
        else if (name == "Button Second Sp1kes")
        {
            if (m_bMoveFloor2 == false)
            {

                // Turns back only while away from 0. Going negative from 90, a step past 0 wraps
                // to just under 360, above 270, and snaps to 0, after which this test stops
                // further turning.
                if (m_SpikeFloor2.transform.eulerAngles.z != 0)
                {
                    m_SpikeFloor2.transform.Rotate(0, 0, Time.deltaTime * -60);
                    if (m_SpikeFloor2.transform.eulerAngles.z > 270 || m_SpikeFloor2.transform.eulerAngles.z < 0)
                    {

                        m_SpikeFloor2.transform.eulerAngles = new Vector3(0, 0, 0);

                    }
                }
            }
        }
    }

    void ButtonOnEnter()
    {
        if (name == "Button First Sp1kes")
        {
            m_bMoveFloor1 = true;
        }
        else if (name == "Button Second Sp1kes")
        {
            m_bMoveFloor2 = true;
        }
        else if (name == "Button L1ft")
        {
            m_MetalLift.GetComponent<MoveObjectOnY>().bActive = true;
        }
    }

    void ButtonPressed()
    {
        if (name == "Button First Sp1kes")
        {
            if (m_bMoveFloor1 == true)
            {
                // Turning negatively from 0 wraps to just under 360 and counts down to 270; going
                // below lands in 0..270 and snaps back to 270.
                m_SpikeFloor1.transform.Rotate(0, 0, Time.deltaTime * -60);
                if (m_SpikeFloor1.transform.eulerAngles.z < 270)
                {
                    if (m_SpikeFloor1.transform.eulerAngles.z > 0)
                    {
                        m_SpikeFloor1.transform.eulerAngles = new Vector3(0, 0, 270);

                    }
                }
            }
        }
        else if (name == "Button Second Sp1kes")
        {
            if (m_bMoveFloor2 == true)
            {
                m_SpikeFloor2.transform.Rotate(0, 0, Time.deltaTime * 60);
                // Turns positively from 0 up to 90, where any overshoot snaps back.
                if (m_SpikeFloor2.transform.eulerAngles.z > 90)
                {
                    m_SpikeFloor2.transform.eulerAngles = new Vector3(0, 0, 90);

                }
            }
        }
    }

    void ButtonOnExit()
    {
        if (name == "Button First Sp1kes")
        {
            m_bMoveFloor1 = false;
        }
        else if (name == "Button Second Sp1kes")
        {
            m_bMoveFloor2 = false;
        }
        else if (name == "Button L1ft")
        {
            // Only the lift button stops the lift; the spike buttons just clear their flag.
            m_MetalLift.GetComponent<MoveObjectOnY>().bActive = false;
        }
    }
}
