/// <summary>
/// Speech bubble styles of PopupBoxManager: text only, or text with a labelled button.
/// </summary>
public enum PopupStyle
{
	Message,
	LabelButton
}
