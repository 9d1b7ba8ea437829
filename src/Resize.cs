using UnityEngine;

public class Resize : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	void OnEnable () 
	{
		
		 Debug.Log("Enable object");
		// Half the screen's growth over 480x320 is applied. For example, a 960x640 screen gives a
		// ratio of 2 and a scale of 1.5, and a 240x160 screen gives 0.75.
		float fScale = (Mathf.Min(Screen.width / 480.0f, Screen.height / 320.0f) - 1.0f) / 2f + 1.0f;
		
        transform.localScale = new Vector3(fScale,fScale,fScale);
		
	}
}
