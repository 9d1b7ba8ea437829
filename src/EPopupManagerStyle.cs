/// <summary>
/// PopupManager layouts. The value is the index into each skin's panel array, so the order here
/// must match the order of the panels.
/// </summary>
public enum EPopupManagerStyle
{
	STYLE1_TITLE_MESSAGE = 0,
	STYLE2_TITLE_MESSAGE_BUTTON = 1,
	STYLE3_TITLE_MESSAGE_BUTTON_BUTTON = 2,
	STYLE4_TITLE_MESSAGE_IMAGE = 3,
	STYLE5_TITLE_MESSAGE_IMAGE_BUTTON = 4,
	STYLE6_TITLE_MESSAGE_IMAGE_BUTTON_BUTTON = 5
}
