/*
 * Shows one of three tutorial text boxes while a trigger named with a matching marker overlaps
 * this object, and hides MainGame's level timer for as long as that box is visible. It also locks
 * a crate in place once the crate reaches a lift. Start caches the boxes and hides them, the
 * trigger callbacks show and hide them, and Update checks the crate every frame.
 */
using System;
using UnityEngine;

public class PaperTutorial2 : MonoBehaviour
{
    private MainGame m_MainGameInstance;
    private GameObject m_HorBox;
    private GameObject m_CrateBox;
    private GameObject m_VertBox;

    //Crate vars
    public GameObject m_MovingCrate;
    public GameObject m_MovingCrateFirst;
    public BoxCollider m_EndLiftCollider;
    public Vector3 m_vCrateRespawnPoint;
    public Vector3 m_vCrateRespawnPointFirst;

	// Use this for initialization
	void Start ()
    {
        m_MainGameInstance = MainGame.GetInstance();

        // GameObject.Find only returns active objects, so the three boxes must be active when the
        // scene loads. They are cached here because, once hidden, they could no longer be found by
        // name.
        m_HorBox = GameObject.Find("HorBox");
        m_CrateBox = GameObject.Find("CrateBox");
        m_VertBox = GameObject.Find("VertBox");

        m_HorBox.SetActiveRecursively(false);
        m_CrateBox.SetActiveRecursively(false);
        m_VertBox.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_MainGameInstance = MainGame.GetInstance();

        // Bounds are world-space axis-aligned boxes, so this overlap test can pass slightly before
        // the shapes actually touch. Once it passes, every position and rotation axis is frozen,
        // and nothing in this class releases them.
        if (m_MovingCrate.rigidbody.collider.bounds.Intersects(m_EndLiftCollider.bounds))
        {
            m_MovingCrate.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
        }
	}

    void OnTriggerEnter(Collider col)
    {
        // IndexOf matches the marker anywhere in the name, so a duplicated trigger such as
        // "ShowHorWindText (1)" also counts.
        if (col.gameObject.name.IndexOf("ShowHorWindText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_HorBox.SetActiveRecursively(true);
        }

        if (col.gameObject.name.IndexOf("ShowCrat3Text") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_CrateBox.SetActiveRecursively(true);
        }

        if (col.gameObject.name.IndexOf("ShowVertWindText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = false;
            m_VertBox.SetActiveRecursively(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.IndexOf("ShowHorWindText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_HorBox.SetActiveRecursively(false);
        }

        if (col.gameObject.name.IndexOf("ShowCrat3Text") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_CrateBox.SetActiveRecursively(false);
        }

        if (col.gameObject.name.IndexOf("ShowVertWindText") != -1)
        {
            m_MainGameInstance.m_bShowLevelTimer = true;
            m_VertBox.SetActiveRecursively(false);
        }
    }
}
