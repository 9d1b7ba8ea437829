using UnityEngine;

public class ExitButton : MonoBehaviour {

	void OnEnable () {
		// Subscribe to the On_ButtonUp event:
		EasyButton.On_ButtonUp += this.On_ButtonUp;
	}
	
	void OnDisable () {
		// Un-Subscribe to the On_ButtonUp event:
		EasyButton.On_ButtonUp -= this.On_ButtonUp;
	}
	
	void OnDestroy()
	{
		// Un-Subscribe to the On_ButtonUp event::
		EasyButton.On_ButtonUp -= this.On_ButtonUp;
	}
	
	/// <summary>
	/// The button name is not checked, so releasing any EasyButton loads StartMenu. Unsubscribing
	/// twice is harmless.
	/// </summary>
	void On_ButtonUp (string buttonName)
	{
		Application.LoadLevel("StartMenu");
	}
}
