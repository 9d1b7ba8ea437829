using UnityEngine;

/// <summary>
/// One PopupManager button: its label, and the method sent by name to the target when it is
/// pressed. No parameter is set here, so the message goes without one.
/// </summary>
public class CPopupManagerButton
{
	public bool bUse;
	public string strName;
	public GameObject goSendMessageTarget;
	public string strSendMessageFunction;
	public object objSendMessageParam;

	public CPopupManagerButton(string p_strName, GameObject p_goTarget, string p_strFunction)
	{
		bUse = true;
		strName = p_strName;
		goSendMessageTarget = p_goTarget;
		strSendMessageFunction = p_strFunction;
		objSendMessageParam = null;
	}
}
