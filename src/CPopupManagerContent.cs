using UnityEngine;

/// <summary>
/// Title, message and optional picture of one PopupManager pop-up. With no picture
/// (texImage null) the pop-up takes a style without an image.
/// </summary>
public class CPopupManagerContent
{
	public string strTitle;
	public string strMessage;
	public Texture2D texImage;

	public CPopupManagerContent(string p_strTitle, string p_strMessage)
	{
		strTitle = p_strTitle;
		strMessage = p_strMessage;
		texImage = null;
	}
}
