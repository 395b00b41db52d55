// Stand-in for the Unity engine (not the engine itself): objects, game objects, components and
// behaviours with the members the game's scripts call. Messages are called by name, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so adding a component here never adds the required one, as Unity
		/// does.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		private string m_strName = "";
		internal bool m_bDestroyed;

		public virtual string name { get { return m_strName; } set { m_strName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool bANull = ReferenceEquals(a, null) || a.m_bDestroyed;
			bool bBNull = ReferenceEquals(b, null) || b.m_bDestroyed;
			if (bANull || bBNull) return bANull == bBNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Marked now, removed from the scene at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_bDestroyed) return;
			Host.s_DestroyQueue.Add(obj);
		}

		internal virtual void DestroyNow() { m_bDestroyed = true; }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.s_Objects)
			{
				if (!go.m_bActive) continue;
				foreach (Component c in go.m_Components) if (!c.m_bDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		/// <summary>Clones the whole hierarchy: public fields copied, references into it pointed at the clone, delegates left out.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneObject(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				if (pair.Key is Behaviour) ((Behaviour)pair.Value).enabled = ((Behaviour)pair.Key).enabled;
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Value is Component) Host.Awaken((Component)pair.Value);
			}
			return map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.m_bActive = source.m_bActive;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.m_Parent = parent;
			if (parent != null) parent.m_Children.Add(clone.transform);
			foreach (Component c in source.m_Components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = clone;
				clone.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children) CloneObject(child.gameObject, clone.transform, map);
			return clone;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			bool bEngine = from.GetType().Namespace == "UnityEngine";
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!bEngine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.Name == "m_Parent" || f.Name == "m_Children") continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null) && map.ContainsKey(o)) return map[o];
			if (value is Array && !(value is string))
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_bActive = true;
		private Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Host.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public bool active
		{
			get { return m_bActive; }
			set { if (value && !m_bActive) { m_bActive = true; Host.Activated(this); } m_bActive = value; }
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.m_Children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component
		{
			// No Awake or OnEnable runs here, whereas Unity runs both inside AddComponent when the
			// object is active.
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_Components) if (!c.m_bDestroyed && c is T) return c as T;
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components) if (!c.m_bDestroyed && c is T) list.Add(c as T);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list) where T : class
		{
			if (!m_bActive) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transform.m_Children) child.gameObject.CollectInChildren(list);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls the named method, public or private, on every script of this object; with RequireReceiver, none having it is an error.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool bReceived = false;
			// Messages are sent even when this object is inactive; Unity does not send messages to
			// inactive objects.
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_bDestroyed) bReceived |= Host.Call(c, methodName, value);
			}
			if (!bReceived && options == SendMessageOptions.RequireReceiver) throw new MissingMethodException("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// A name with '/' is compared as a plain name here, whereas Unity reads it as a path
			// down the hierarchy.
			foreach (GameObject go in Host.s_Objects) if (go.m_bActive && !go.m_bDestroyed && go.name == name) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Host.s_Objects) if (go.m_bActive && !go.m_bDestroyed && go.tag == tag) list.Add(go);
			return list.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		internal override void DestroyNow()
		{
			foreach (Transform child in transform.m_Children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in m_Components) c.m_bDestroyed = true;
			if (transform.m_Parent != null) transform.m_Parent.m_Children.Remove(transform);
			Host.s_Objects.Remove(this);
			base.DestroyNow();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Camera camera { get { return m_GameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return m_GameObject.particleEmitter; } }
		public ParticleSystem particleSystem { get { return m_GameObject.particleSystem; } }

		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }

		internal override void DestroyNow()
		{
			if (m_GameObject != null) m_GameObject.m_Components.Remove(this);
			base.DestroyNow();
		}
	}

	public class Behaviour : Component
	{
		private bool m_bEnabled = true;
		public bool enabled
		{
			get { return m_bEnabled; }
			set { bool bWas = m_bEnabled; m_bEnabled = value; if (value && !bWas) Host.Enabled(this); }
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator m_Routine;
		internal MonoBehaviour m_Owner;
		internal float m_fResumeTime;
		internal int m_iResumeFrame;
		internal bool m_bWaitTime;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwake, m_bStarted;

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
		}

		/// <summary>Runs the routine to its first yield now, the rest in later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Routine = routine;
			c.m_Owner = this;
			if (Host.Advance(c)) Host.s_Coroutines.Add(c);
			return c;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.s_Invokes.Add(new Host.PendingInvoke { m_Owner = this, m_strMethod = methodName, m_fTime = Time.time + time, m_fRepeat = repeatRate });
		}
	}
}
