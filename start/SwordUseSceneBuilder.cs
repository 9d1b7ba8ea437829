// Builds the SwordUse scene's objects the scripts look up (filled by its scene issue).
using UnityEngine;

public static class SwordUseSceneBuilder
{
	public static void RegisterPrefabs()
	{
	}

	public static void Build()
	{
	}
}
