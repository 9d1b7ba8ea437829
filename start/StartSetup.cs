// Registers every scene the scripts load and every resource prefab they look up, for the start and the tests.
using UnityEngine;

public static class StartSetup
{
	public static void RegisterAll()
	{
		EngineHost.RegisterPrefab("MessageBoxManager", MessageBoxPrefab.Build);
		MenuSceneBuilder.RegisterPrefabs();
		MakeSwordSceneBuilder.RegisterPrefabs();
		SwordUseSceneBuilder.RegisterPrefabs();
		SharedPieces.RegisterPrefabs();
		EngineHost.RegisterScene("MenuScene", () => { MenuSceneBuilder.Build(); SharedPieces.AddTo("MenuScene"); });
		EngineHost.RegisterScene("MakeSwordScene", () => { MakeSwordSceneBuilder.Build(); SharedPieces.AddTo("MakeSwordScene"); });
		EngineHost.RegisterScene("SwordUse", () => { SwordUseSceneBuilder.Build(); SharedPieces.AddTo("SwordUse"); });
	}
}
