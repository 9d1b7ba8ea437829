using UnityEngine;


public class DeadDestroyer : MonoBehaviour {

	float fAccumTime;
	// Use this for initialization
	void Start () {	
		fAccumTime=0;
	}
	
	// object killer
	// Update is called once per frame
	void Update () {

		// When status of monster is dead 
		
		if(GetComponent<NPCStatusChanger>().nHP <= 0 && GetComponent<NPCStatus>().CurrentStatus == NPCStatus.eNPCStatus.Dead)
		{
			 // The timer advances only while the monster is dead with HP at or below 0. The
			 // collider turns off after 1.5 s and the object is destroyed after 3.5 s.
			 fAccumTime +=Time.deltaTime;
		}
		
		if(fAccumTime>1.5f && GetComponent<Collider>().enabled == true)
		{
			gameObject.transform.GetComponent<Collider>().enabled=false;		
		}
		
		if(fAccumTime>3.5f)
		{
			Destroy(gameObject);		
		}
	}
}
