/*
 * Pulses an outline on this object's material while hilite is set, and puts back the cached
 * outline when it is cleared. Awake stores the material's starting outline width and color. Update
 * is skipped while MainGame reports a pause; otherwise it writes either the pulsing values or the
 * stored ones.
 */
using UnityEngine;

public class Glow : MonoBehaviour {

	//--------------------------
	//Variablaes defined outside Start()
	
	public  bool  hilite;
	public  Color color        = Color.green;
	public  float width        = 1.0f;
	public  float duration     = 2.0f;

	private  float m_fInitialWdith   = 1.0f;
	private Color m_InitialColor  = Color.black;
	
	//--------------------------
	void Awake ()
	{
		m_fInitialWdith  = renderer.material.GetFloat ("_Outline");
		m_InitialColor = renderer.material.GetColor("_OutlineColor");

	}

	void Update ()
	{
		if ( MainGame.GetInstance().m_bIsPaused == true )
			return;

		if( hilite )
		{
			// Width is scaled by 0.005, so a width of 1 sets _Outline to 0.005.
			renderer.material.SetFloat("_Outline", width * 0.005f);

			// Brightness swings between 0.5 and 1.0 times color, once every duration seconds; the
			// alpha channel is scaled as well.
			Color c = color * Sinusoid(duration, 0.5f, 1.0f);

			renderer.material.SetColor("_OutlineColor", c);
		}
		else if( !hilite && renderer.material.GetColor("_OutlineColor") != m_InitialColor )
		{
			// The reset happens only when the color differs from the stored one, so the material
			// is not rewritten every frame.
			renderer.material.SetColor("_OutlineColor", m_InitialColor);
			renderer.material.SetFloat("_Outline", m_fInitialWdith );
		}
	}
	
	
	//-----------------------------------------
	float Sinusoid (float period, float min, float max)
	{
		// With min 0.5 and max 1.0, amplitude holds the midpoint 0.75 and alpha holds the
		// half-range 0.25, giving 0.75 + 0.25 times the sine, which spans 0.5 to 1.0.
		float amplitude = (min + max) / 2.0f;
		float alpha 	= (max - min) / 2.0f;

		return alpha * Mathf.Sin((2 * Mathf.PI * Time.time / period)) + amplitude;
	}
	
	
}
