// Stand-in for the Unity engine's rendering, audio, particle and immediate-mode GUI types. Nothing is
// drawn or heard: each keeps the state the scripts set, and GUI records what it was asked to draw.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object
	{
		/// <summary>Seconds, as the host sets them from the clip.</summary>
		public float length;
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!s_Shaders.ContainsKey(name)) s_Shaders[name] = new Shader { name = name };
			return s_Shaders[name];
		}
	}

	public class Material : Object
	{
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public float GetFloat(string property) { return m_Floats.ContainsKey(property) ? m_Floats[property] : 0; }
		public void SetFloat(string property, float value) { m_Floats[property] = value; }
		public Color GetColor(string property) { return m_Colors.ContainsKey(property) ? m_Colors[property] : Color.white; }
		public void SetColor(string property, Color value) { m_Colors[property] = value; }
	}

	public class Renderer : Component
	{
		private Material m_Material;
		private bool m_bOwnInstance;

		/// <summary>The renderer's own copy of its material, made on first read.</summary>
		public Material material
		{
			get
			{
				if (m_Material != null && !m_bOwnInstance)
				{
					m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
					m_bOwnInstance = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_bOwnInstance = false; }
		}

		public Material sharedMaterial { get { return m_Material; } }
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>A perspective ray through a screen point (pixels from the bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float fHalfHeight = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / (float)System.Math.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float fAspect = (float)Screen.width / Screen.height;
			float fX = (position.x / Screen.width * 2 - 1) * fHalfHeight * fAspect;
			float fY = (position.y / Screen.height * 2 - 1) * fHalfHeight;
			return new Ray(transform.position, transform.TransformDirection(new Vector3(fX, fY, 1)));
		}
	}

	public class Projector : Behaviour
	{
		public float orthographicSize = 2;
	}

	/// <summary>A source that does not loop stops once its clip's length has passed since Play.</summary>
	public class AudioSource : Behaviour
	{
		private bool m_bPlaying;
		private float m_fEndTime;

		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get { return m_bPlaying && (loop || Time.time < m_fEndTime); } }
		public void Play() { m_bPlaying = true; m_fEndTime = Time.time + (clip != null ? clip.length : 0); }
		public void Stop() { m_bPlaying = false; }
	}

	/// <summary>A system that does not loop stops once its duration has passed since Play.</summary>
	public class ParticleSystem : Component
	{
		private bool m_bPlaying;
		private float m_fEndTime;

		public bool enableEmission = true;
		public bool loop = true;
		public float duration = 5;
		/// <summary>Live particles, as the host sets them.</summary>
		public int particleCount;
		public bool isPlaying { get { return m_bPlaying && (loop || Time.time < m_fEndTime); } }

		public void Play() { m_bPlaying = true; m_fEndTime = Time.time + duration; }
		public void Play(bool withChildren)
		{
			Play();
			if (withChildren) foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.Play();
		}
		public void Stop() { m_bPlaying = false; }

		public bool IsAlive(bool withChildren)
		{
			if (isPlaying || particleCount > 0) return true;
			if (!withChildren) return false;
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) if (ps != this && ps.IsAlive(false)) return true;
			return false;
		}
	}

	public struct Particle
	{
		public Vector3 position, velocity;
		public float energy, startEnergy;
	}

	/// <summary>The legacy emitter: particles read as a copy and written back whole; they lose energy as time passes and are gone at zero.</summary>
	public class ParticleEmitter : Component
	{
		private List<Particle> m_Particles = new List<Particle>();

		public bool emit = true;
		public float minEnergy = 1, maxEnergy = 1;

		public int particleCount { get { return m_Particles.Count; } }

		public Particle[] particles { get { return m_Particles.ToArray(); } set { m_Particles = new List<Particle>(value); } }

		public void Emit() { Emit(1); }
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				float e = Random.Range(minEnergy, maxEnergy);
				m_Particles.Add(new Particle { position = transform.position, energy = e, startEnergy = e });
			}
		}

		public void ClearParticles() { m_Particles.Clear(); }

		internal void Age(float dt)
		{
			for (int i = 0; i < m_Particles.Count; i++)
			{
				Particle p = m_Particles[i];
				p.energy -= dt;
				m_Particles[i] = p;
			}
			m_Particles.RemoveAll(p => p.energy <= 0);
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		List<GUIStyle> m_CustomStyles = new List<GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (styleName == "label") return label;
			if (styleName == "button") return button;
			foreach (GUIStyle s in m_CustomStyles) if (s.name == styleName) return s;
			GUIStyle style = new GUIStyle { name = styleName };
			m_CustomStyles.Add(style);
			return style;
		}
	}

	/// <summary>Records each label and button drawn; a button reports the click the host queued for its text.</summary>
	public static partial class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { s_Drawn.Add(text); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			s_Drawn.Add(text);
			if (s_strClick != text) return false;
			s_strClick = null;
			return true;
		}
	}
}
