// Replacement for the iTween tweening library (not the library itself): MoveTo and ScaleTo add a
// tween to the object that moves or scales it over the following frames, easing out, then removes
// itself. A new tween of the same kind replaces the running one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string m_strKind;
	Vector3 m_vFrom, m_vTo;
	bool m_bAxisX, m_bAxisY, m_bAxisZ;
	float m_fTime, m_fDelay, m_fElapsed;
	bool m_bBegun;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Start(target, "move", position, true, true, true, time, 0);
	}

	/// <summary>Takes "z", with "time" and "delay" in seconds.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 to = Vector3.zero;
		if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);
		float time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
		float delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0;
		Start(target, "move", to, false, false, args.Contains("z"), time, delay);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Start(target, "scale", scale, true, true, true, time, 0);
	}

	static void Start(GameObject target, string kind, Vector3 to, bool x, bool y, bool z, float time, float delay)
	{
		foreach (iTween running in target.GetComponents<iTween>()) if (running.m_strKind == kind) Destroy(running);
		iTween tween = target.AddComponent<iTween>();
		tween.m_strKind = kind;
		tween.m_vTo = to;
		tween.m_bAxisX = x;
		tween.m_bAxisY = y;
		tween.m_bAxisZ = z;
		tween.m_fTime = time;
		tween.m_fDelay = delay;
	}

	void Update()
	{
		m_fElapsed += Time.deltaTime;
		if (m_fElapsed < m_fDelay) return;
		if (!m_bBegun)
		{
			m_bBegun = true;
			m_vFrom = m_strKind == "move" ? transform.position : transform.localScale;
		}
		float t = m_fTime <= 0 ? 1 : Mathf.Clamp01((m_fElapsed - m_fDelay) / m_fTime);
		float eased = t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		Vector3 v = m_strKind == "move" ? transform.position : transform.localScale;
		Vector3 lerped = Vector3.Lerp(m_vFrom, m_vTo, eased);
		if (m_bAxisX) v.x = lerped.x;
		if (m_bAxisY) v.y = lerped.y;
		if (m_bAxisZ) v.z = lerped.z;
		if (m_strKind == "move") transform.position = v;
		else transform.localScale = v;
		if (t >= 1) Destroy(this);
	}
}
