// Stands in for the touch-controls plug-in. EasyButton raises On_ButtonUp with its object's name when
// released: the host sends it OnPress(false) (OnPress(true) is the press). EasyJoystick keeps its state.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonUpHandler(string buttonName);

	public static event ButtonUpHandler On_ButtonUp;

	void OnPress(bool isPressed)
	{
		if (!isPressed && On_ButtonUp != null) On_ButtonUp(gameObject.name);
	}
}

public class EasyJoystick : MonoBehaviour
{
	public bool visible = true;

	public Vector2 JoystickAxis { get; private set; }

	public void On_Manual(Vector2 movement)
	{
		JoystickAxis = movement;
	}
}
