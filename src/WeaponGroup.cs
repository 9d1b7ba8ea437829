using UnityEngine;

public class WeaponGroup : MonoBehaviour {

	/// <summary>
	/// Serialized public field; this class never reads or writes it.
	/// </summary>
	public Transform[] weapons;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
