/*
 * A singleton that shows an averaged frame rate on labelFrame, found in the scene or built from
 * the SystemUI resource prefab. Every 0.5 s, Update divides the summed timeScale/deltaTime values
 * by the frame count. For example, frames of 0.02 s at timeScale 1 give 50.00.
 */
using UnityEngine;

public class SystemUI : MonoBehaviour {

	private static volatile SystemUI instance;

	public UILabel labelFrame;

	float fAccumTime = 0f;
	int nFrame = 0;
	float fTimeLeft;
	float fUpdateInterval = 0.5f;

	private SystemUI()
	{
	}
	
	public static SystemUI GetInstance
	{
		get
		{
			if (instance == null) 
			{
				instance = FindObjectOfType(typeof(SystemUI)) as SystemUI;
			}
			if (instance == null)
			{
				GameObject newObj = Instantiate(Resources.Load("SystemUI")) as GameObject;
				newObj.name = "SystemUI";
				instance = newObj.GetComponent<SystemUI>();
			}
			
			return instance;					
		}
	}
	// Use this for initialization
	void Awake () {
	}

	void Start()
	{
		fAccumTime = 0;
		nFrame = 0;
		fTimeLeft = fUpdateInterval;
	}
	// Update is called once per frame
	void Update () {
		if (null != labelFrame)
		{
			fTimeLeft -= Time.deltaTime;
			// Each frame adds its rate scaled by timeScale, so a timeScale of 0 counts as 0 fps.
			fAccumTime += Time.timeScale/Time.deltaTime;
			++nFrame;
			
			if(fTimeLeft <= 0.0f)
			{
				float fps = fAccumTime/nFrame;
				labelFrame.text = " -- FPS : "+fps.ToString("F2");
				fAccumTime = 0.0f;
				fTimeLeft = fUpdateInterval;
				nFrame = 0;
			}
		}
	}

	/// <summary>
	/// Resets only the sums, not fTimeLeft, so the next readout averages whatever frames fall in
	/// the rest of the current interval.
	/// </summary>
	public void Show()
	{
		fAccumTime = 0;
		nFrame = 0;

		
	}

}
