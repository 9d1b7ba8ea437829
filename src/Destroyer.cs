using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public float timer;
    public float acce;
	// Use this for initialization
	void Start()
    {
        // The object is removed timer seconds after Start. Zero removes it at the end of the
        // current frame.
        Destroy(gameObject, timer);
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}
}
