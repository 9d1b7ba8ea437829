// Stands in for the effects plug-in's base behaviour: one root GameObject that spawned effects are
// parented to (made on first use, reused while it lives); texture preloading is not needed here.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	private static GameObject m_goRootInstance;

	public static GameObject GetRootInstanceEffect()
	{
		if (m_goRootInstance == null) m_goRootInstance = new GameObject("_InstanceObject");
		return m_goRootInstance;
	}

	public static void PreloadTexture(GameObject parentObj)
	{
	}
}
