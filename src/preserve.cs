/*
 * Marks its host object to survive scene loads; Start and Update are empty.
 */
using UnityEngine;

public class preserve : MonoBehaviour {

	private void Awake () {
		DontDestroyOnLoad (this);
	}
	
	void Start () {
	
	}

	void Update(){

	}

}
