using UnityEngine;

public class MenuSound : MonoBehaviour
{
	public AudioClip g_acVoice;
	public float g_fStartTime;
	public bool g_bStartBGM;

	void Awake()
	{
		g_fStartTime = 0f;
		g_bStartBGM = false;
	}

	// Use this for initialization
	void Start () 
	{
		GetComponent<AudioSource>().PlayOneShot( g_acVoice );
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( !g_bStartBGM )
		{
			g_fStartTime += Time.deltaTime;

			// BGM starts once, after 1.6 seconds of summed frame time. The voice clip from Start
			// plays first on the same source.
			if ( g_fStartTime > 1.6 )
			{
				g_bStartBGM = true;
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
