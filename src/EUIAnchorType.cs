/// <summary>
/// Screen point a GameUI is placed from by GameUIManager.SetUIObject. Center comes first, so a
/// GameUI left unset sits at the middle of the screen.
/// </summary>
public enum EUIAnchorType
{
	Center,
	Top,
	Bottom,
	Left,
	Right,
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight
}
