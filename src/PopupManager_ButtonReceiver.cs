using UnityEngine;
using System;


public class PopupManager_ButtonReceiver : MonoBehaviour {
	
	void OnClick()
	{
		// Input is cut off at once, so a double click cannot reach ButtonFunction twice.
		PopupManager.DisableMyEvent();
		// The names must match PopupManager's STR_OBJNAME_BUTTON constants.
		if (gameObject.name.Contains("Button_First"))
		{
			PopupManager.ButtonFunction(EPopupManagerClosed.FIRST_BUTTON_PRESSED);
		}
		else if (gameObject.name.Contains("Button_Second"))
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
