/*
 * Routes a click on a popup button to PopupManager. Input is shut off first, then the object's
 * name picks the first or second button, and any other name closes the popup without a button.
 */
using UnityEngine;
using System;


public class PopupManager_ButtonReceiver : MonoBehaviour {
	
	void OnClick()
	{
		PopupManager.DisableMyEvent();
		if (gameObject.name.Contains(PopupManager.STR_OBJNAME_BUTTON_FIRST))
		{
			PopupManager.ButtonFunction(EPopupManagerClosed.FIRST_BUTTON_PRESSED);
		}
		else if (gameObject.name.Contains(PopupManager.STR_OBJNAME_BUTTON_SECOND))
		{
			PopupManager.ButtonFunction(EPopupManagerClosed.SECOND_BUTTON_PRESSED);
		}
		else
		{
			PopupManager.ButtonFunction();
		}

        Debug.Log("Click!");
	}
}
