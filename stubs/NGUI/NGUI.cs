// Replacement for the NGUI user-interface kit (not the kit itself): widgets, slider, checkbox, input,
// event listener, camera selection and highlight, grid, scroll bar and draggable panel, with only the
// members the menu calls. Nothing is drawn; a click or hover reaches a listener as the kit's
// OnClick and OnHover messages.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISlicedSprite : UIWidget
{
	public string spriteName = "";
}

public class UITiledSprite : UIWidget { }

public class UITexture : UIWidget
{
	public Material material;
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float m_fValue = 1;

	public float sliderValue { get { return m_fValue; } set { m_fValue = Mathf.Clamp01(value); } }
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
}

public class UIInput : MonoBehaviour
{
	public bool selected;
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float m_fValue;

	public float scrollValue { get { return m_fValue; } set { m_fValue = Mathf.Clamp01(value); } }
}

/// <summary>Moves the panel by the scrolled amount.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(0, 1, 0);

	public void Scroll(float delta) { transform.localPosition += scale * delta; }
}

/// <summary>Lays the active children out in name order, one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200, cellHeight = 200;
	public bool horizontal;

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.active) children.Add(t);
		children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < children.Count; i++)
			children[i].localPosition = horizontal ? new Vector3(i * cellWidth, 0, 0) : new Vector3(0, -i * cellHeight, 0);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onHover;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }

	/// <summary>The object's listener, added the first time.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject;
	public static List<GameObject> mHighlighted = new List<GameObject>();

	/// <summary>Tells the object it is hovered or no longer hovered, and keeps the list of highlighted objects.</summary>
	public static void Highlight(GameObject go, bool highlighted)
	{
		if (go == null) return;
		if (highlighted && !mHighlighted.Contains(go)) mHighlighted.Add(go);
		if (!highlighted) mHighlighted.Remove(go);
		go.SendMessage("OnHover", highlighted, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools
{
	/// <summary>A new child widget named after its type without the "UI" prefix.</summary>
	public static T AddWidget<T>(GameObject parent) where T : UIWidget
	{
		GameObject go = new GameObject(typeof(T).Name.Substring(2));
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go.AddComponent<T>();
	}
}
