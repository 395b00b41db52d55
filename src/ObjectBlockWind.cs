/*
 * Lets this object block horizontal fans. Start collects every object tagged "Fan" whose name
 * lacks "Vertical", with its BoxCollider, original box center and size and its particle emitter's
 * maxEnergy, in parallel lists indexed by fan. Each unpaused frame, for every fan, the object adds
 * or refreshes itself in that fan's BaseFanScript.m_ObjectsInFan while its collider overlaps the
 * fan box, and removes itself otherwise. When it is the registered object nearest the fan, it
 * shortens the fan box to that distance and scales the wind energy to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectBlockWind : MonoBehaviour
{
    //private attributes
    private List<GameObject> m_FansInLevel = new List<GameObject>();
    private List<Vector3> m_vSizeOfFans = new List<Vector3>();
    private List<Vector3> m_vCenterOfFans = new List<Vector3>();
    private List<float> m_fWindEnergyOfFans = new List<float>();
    private List<BoxCollider> m_FanCollisionBoxes = new List<BoxCollider>();
    private List<bool> m_DoOnEnter = new List<bool>();
    private List<BaseFanScript> m_FanScripts = new List<BaseFanScript>();
    private List<ParticleEmitter> m_WindEffects = new List<ParticleEmitter>();

    //public attributes
    public static Dictionary<GameObject, Vector3> m_fObjectDistancesToFan = new Dictionary<GameObject, Vector3>();
    
     /// <summary>
    /// Initialize attributes.
    /// </summary>
    private void Start()
    {
        // The static dictionary is shared by all instances, so each instance's Start empties it.
        m_fObjectDistancesToFan.Clear();
        GameObject[] fans = GameObject.FindGameObjectsWithTag("Fan");
        foreach (GameObject go in fans)
        {
            if (go.name.IndexOf("Vertical") == -1) //Don't add vertical fans to the list
            {
                m_FansInLevel.Add(go);
                // Added in the same loop as the fan, so index i of m_WindEffects matches
                // m_FansInLevel.
                m_WindEffects.Add(go.collider.gameObject.GetComponentInChildren<ParticleEmitter>());
            }
        }

        for (int i = 0; i < m_FansInLevel.Count; ++i)
        {
            m_DoOnEnter.Add(true);
            m_FanScripts.Add(m_FansInLevel[i].GetComponent<BaseFanScript>());
            BoxCollider box = m_FansInLevel[i].GetComponent<BoxCollider>();
            m_FanCollisionBoxes.Add(box);
            m_vCenterOfFans.Add(box.center);
            m_vSizeOfFans.Add(box.size);
            // The baseline energy, restored when the fan empties and used to scale energy with box
            // height.
            m_fWindEnergyOfFans.Add(m_WindEffects[i].maxEnergy);
        }
    }    

    /// <summary>
    /// Update method
    /// </summary>
    private void Update()
    {
        if (MainGame.GetInstance().m_bIsPaused)
        {
            return;
        }
        for (int i = 0; i < m_FansInLevel.Count; ++i)
        {
            BaseFanScript fScript = m_FanScripts[i];
            // World-space box overlap between the fan's box and this object's collider.
            if (m_FanCollisionBoxes[i].bounds.Intersects(collider.bounds))
            {
                if (fScript.m_ObjectsInFan.ContainsKey(this.gameObject) == false)
                {
                    fScript.m_ObjectsInFan.Add(gameObject, transform.position);
                }
                // After the add above this is also true, so the entry always ends up holding the
                // current position.
                if (fScript.m_ObjectsInFan.ContainsKey(this.gameObject) == true)
                {
                    fScript.m_ObjectsInFan[gameObject] = transform.position;
                }                
            }
            else if(fScript.m_ObjectsInFan.ContainsKey(this.gameObject))
            {
                fScript.m_ObjectsInFan.Remove(this.gameObject);
                // Restoring happens only once no object is left; while others remain, the box
                // keeps its last size.
                if (fScript.m_ObjectsInFan.Count == 0)
                {
                    if (fScript.m_ObjectsInFan.Count == 0)
                    {
                        BoxCollider fan = (BoxCollider)m_FansInLevel[i].collider;
                        fan.center = m_vCenterOfFans[i];
                        fan.size = m_vSizeOfFans[i]; //reset the window size
                        m_WindEffects[i].maxEnergy = m_fWindEnergyOfFans[i];
                        m_WindEffects[i].minEnergy = m_fWindEnergyOfFans[i];
                    }
                    m_DoOnEnter[i] = true;
                    continue;
                }          
            }
            if (fScript.m_ObjectsInFan.Count == 0)
            {
                continue;
            }
            //This section finds the closest object to the fan.
            float Distance = 0;
            GameObject objectInFan = null;
            bool bUseX = false;
            // The measuring axis comes from the fan box's world extents: z unless its z extent is
            // 2, else x unless its x extent is 2. When both are 2 no object is chosen and the fan
            // is left as is.
            if (m_FansInLevel[i].collider.bounds.extents.z != 2)
            {
                 int index = 0;
                 foreach (GameObject go in fScript.m_ObjectsInFan.Keys)
                {
                    float prevDist = Distance;
                    Distance = Mathf.Abs(go.transform.position.z - m_FansInLevel[i].collider.transform.position.z);
                    // A previous distance of 0 means none found yet; for distances 5, 3, 4 the
                    // loop keeps 3 and its object.
                    if (Distance < prevDist || prevDist == 0)
                    {
                        objectInFan = go;
                    }
                    else
                    {
                        Distance = prevDist; //keep the closest so far
                    }
                    ++index;
                }
            }
            else if (m_FansInLevel[i].collider.bounds.extents.x != 2)
            {
                bUseX = true;
                int index = 0;
                foreach (GameObject go in fScript.m_ObjectsInFan.Keys)
                {
                    float prevDist = Distance;
                    Distance = Mathf.Abs(go.transform.position.x - m_FansInLevel[i].collider.transform.position.x);
                    if (Distance < prevDist || prevDist == 0)
                    {
                        objectInFan = go;
                    }
                    else
                    {
                        Distance = prevDist; //keep the closest so far
                    }
                    ++index;
                }
            }

            // Only the nearest object resizes the fan, so several blockers in one fan do not
            // overwrite each other's size.
            if (this.gameObject == objectInFan)
            {
                if (bUseX)
                {
                    Distance = Mathf.Abs(objectInFan.transform.position.x - m_FansInLevel[i].collider.transform.position.x);
                }
                else
                {
                    Distance = Mathf.Abs(objectInFan.transform.position.z - m_FansInLevel[i].collider.transform.position.z);
                }
                BoxCollider fan = (BoxCollider)m_FansInLevel[i].collider;
                ParticleEmitter wind = m_WindEffects[i];
                Particle[] prts = wind.particles;
               
                // Starts from the original size, so x and z stay as authored and only y changes.
                Vector3 newColider = m_vSizeOfFans[i];

                newColider.y = Distance; //change size
                fan.size = newColider;

                Vector3 c = fan.center;
                // With the center at half the height, the box spans from local y 0 up to the
                // blocking distance.
                c.y = fan.size.y * 0.5f; //change center
                fan.center = c;

                // Energy scales with the remaining height: original height 10, energy 2 and
                // distance 4 give 2 × 0.4 = 0.8.
                wind.maxEnergy = m_fWindEnergyOfFans[i] * (fan.size.y / m_vSizeOfFans[i].y);
                wind.minEnergy = m_fWindEnergyOfFans[i] * (fan.size.y / m_vSizeOfFans[i].y);

                m_DoOnEnter[i] = false;
                for (int j = 0; j < prts.Length; ++j)
                {
                    float fDist = 0;
                    if (bUseX)
                    {
                        fDist = Mathf.Abs(prts[j].position.x - m_FansInLevel[i].collider.transform.position.x);
                    }
                    else
                    {
                        fDist = Mathf.Abs(prts[j].position.z - m_FansInLevel[i].collider.transform.position.z);
                    }
                    // For particles past the object, those within its x scale beyond it lose 70%
                    // of their energy per frame and farther ones lose 10%. A particle at exactly
                    // Distance plus that scale is left alone.
                    if (fDist > Distance)
                    {
                        if (fDist < Distance + gameObject.transform.localScale.x)
                        {
                            prts[j].energy *= 0.3f;
                        }
                        else if (fDist > Distance + gameObject.transform.localScale.x)
                        {
                            prts[j].energy *= 0.9f;
                        }
                    }
                    else if (fDist > Distance + gameObject.transform.localScale.x)
                    {
                        prts[j].energy *= 0.9f;
                    }
                }
                // The edited particle array only takes effect once it is written back to the
                // emitter.
                wind.particles = prts;
            }
        }
    }
}
