/// <summary>
/// Scenes loaded through SBSceneManager; each name is the scene's name. MenuScene comes first, so
/// it is the starting scene. Any later value must contain "Scene" (SBSceneManager.GetCurSceneName
/// cuts the name there), which is why SwordUse and StartMenu, loaded by name only, are not here.
/// </summary>
public enum SceneType
{
	MenuScene,
	MakeSwordScene
}
