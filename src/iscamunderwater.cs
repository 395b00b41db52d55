/*
 * Enables the ImageRefractionEffect on MainGame's main camera when this trigger touches any
 * collider whose name contains "Water", and disables it on leaving. The component is looked up on
 * the first such enter and cached.
 */
using UnityEngine;

public class IsCamUnderwater : MonoBehaviour
{
    private ImageRefractionEffect m_UnderWaterEffect;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.IndexOf("Water") != -1)
        {
            if (m_UnderWaterEffect == null)
            {
                m_UnderWaterEffect = MainGame.GetInstance().m_MainCamera.GetComponent<ImageRefractionEffect>();
            }
            m_UnderWaterEffect.enabled = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name.IndexOf("Water") != -1)
        {
            m_UnderWaterEffect.enabled = false;
        }
    }
}
