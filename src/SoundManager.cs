/*
 * Owns the background music object, cloned from the "Sound/SoundPrefab/MainMusic" prefab with its
 * AudioSource set to loop. Awake creates that object and Start plays it. PlayMusic swaps in a clip
 * loaded by BGMList name, and the remaining methods play, pause or stop the same AudioSource.
 * Update copies the current playback time into fAudiotime each frame.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public GameObject g_SoundBGM;
	public float fAudiotime;


	private static SoundManager instance = null;
	private static readonly object padlock = new object( );

	public static SoundManager GetInstance
	{
		get
		{
			lock ( padlock )
			{
				if ( instance == null )
				{
					// The instance is built with new and not attached to a GameObject, so it does
					// not receive Awake, Start or Update calls.
					instance = new SoundManager();
				}

				return instance;
			}
		}
	}


	public enum BGMList
	{
		BattleBGM,
		MenuBGM,
		DungeonBGM
	}

	public void Init()
	{
		// Each call clones a fresh MainMusic object and overwrites g_SoundBGM.
		g_SoundBGM = Instantiate(Resources.Load("Sound/SoundPrefab/MainMusic")) as GameObject;
		g_SoundBGM.GetComponent<AudioSource>().loop = true;
	}

	public void PlayMusic( BGMList eTitle )
	{
		if ( g_SoundBGM == null ) Init();
		AudioClip aMusic = new AudioClip();

		// The path comes from the enum name: DungeonBGM loads "Sound/BGM/DungeonBGM".
		aMusic = Resources.Load("Sound/BGM/" + eTitle.ToString()) as AudioClip;
		g_SoundBGM.GetComponent<AudioSource>().clip = aMusic;
		g_SoundBGM.GetComponent<AudioSource>().Play();
	}

	
	public void Awake ()
	{
		Debug.Log("awake");
		// Every SoundManager component in a scene creates its own music object here.
		Init ();
	}
	
	public void Start ()
	{
		Debug.Log ("사운드 시작");
		PlayBGM ();
	}
	
	public void Update ()
	{
		if ( g_SoundBGM )
		{
			// Mirrors the AudioSource's playback position in seconds so other code can read it.
			fAudiotime = g_SoundBGM.GetComponent<AudioSource>().time;
		}
	}
	
	public void PlayBGM ()
	{
		if ( g_SoundBGM ) {
			g_SoundBGM.GetComponent<AudioSource>().Play ();
		}
	}
	
	public void PlayAll ()
	{
		if ( g_SoundBGM ) {
			g_SoundBGM.GetComponent<AudioSource>().Play ();
		}
	}
	
	public void PauseAll ()
	{
		if ( g_SoundBGM ) {
			g_SoundBGM.GetComponent<AudioSource>().Pause ();
		}
	}
	
	public void StopAll ()
	{
		if ( g_SoundBGM ) {
			g_SoundBGM.GetComponent<AudioSource>().Stop ();
		}
	}
}
