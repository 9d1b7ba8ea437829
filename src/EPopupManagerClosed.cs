/// <summary>
/// How a PopupManager pop-up was closed.
/// </summary>
public enum EPopupManagerClosed
{
	FIRST_BUTTON_PRESSED,
	SECOND_BUTTON_PRESSED,
	NO_BUTTON_PRESSED
}
