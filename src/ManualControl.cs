using UnityEngine;


public class ManualControl : MonoBehaviour
{
	
    // Connect the EasyJoystick here:
    public EasyJoystick Joystick;
	
    // Performs Manual Control:
    void Update()
    {
		
        // Turn the Joystick's visibility off:
        if(Application.platform == RuntimePlatform.WindowsPlayer && Joystick != null)
        {
            Joystick.visible = false;
			
            // Manually control the Joystick:
            Joystick.On_Manual(new Vector2(Input.GetAxis("Horizontal"),
				                               Input.GetAxis("Vertical")));
			
        }
    }
}
