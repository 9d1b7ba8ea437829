/// <summary>
/// PopupManager skins; each has its own array of panels.
/// </summary>
public enum EPopupManagerSkinType
{
	NORMAL,
	BEAUTIFUL,
	WARNING
}
