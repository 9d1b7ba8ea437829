// Stands in for the UI plug-in's layout helpers: UIGrid (column layout), SpringPanel (eases a panel to a
// target over unscaled time, then disables itself) and NGUITools.RandomRange.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public bool sorted;

	/// <summary>
	/// Lays out a single column only, each child cellHeight below the one before, inactive children
	/// included; the plug-in's grid also places children across by cellWidth and in rows, which
	/// this stub lacks.
	/// </summary>
	public void Reposition()
	{
		List<Transform> listChild = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) listChild.Add(transform.GetChild(i));
		if (sorted) listChild.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < listChild.Count; ++i)
		{
			listChild[i].localPosition = new Vector3(0f, 0f - cellHeight * i, listChild[i].localPosition.z);
		}
	}
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	private float mThreshold;
	private float mLastTime;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.mThreshold = 0f;
		sp.mLastTime = Time.realtimeSinceStartup;
		sp.enabled = true;
		return sp;
	}

	void OnEnable()
	{
		mLastTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float fNow = Time.realtimeSinceStartup;
		float fDelta = fNow - mLastTime;
		mLastTime = fNow;
		if (mThreshold == 0f) mThreshold = Mathf.Max(Distance(transform.localPosition, target) * 0.005f, 0.00001f);
		float fStep = 1f - (float)System.Math.Exp(-strength * fDelta);
		Vector3 vPos = transform.localPosition + (target - transform.localPosition) * fStep;
		if (Distance(vPos, target) <= mThreshold)
		{
			vPos = target;
			enabled = false;
		}
		transform.localPosition = vPos;
	}

	private static float Distance(Vector3 a, Vector3 b)
	{
		Vector3 d = a - b;
		return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}
}

public static class NGUITools
{
	// Inclusive of max, as the plug-in's version is.
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}
}
