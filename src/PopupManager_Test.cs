/*
 * Debug on-screen buttons that queue a two-button NORMAL popup or a message-only one, and start or
 * stop the manager.
 */
using UnityEngine;

public class PopupManager_Test : MonoBehaviour {

	public Texture2D _texTEST;
	/// <summary>
	/// Numbers the queued popups so their display order can be seen.
	/// </summary>
	int Count=0;

	void OnGUI()
	{
		if (GUI.Button(new Rect(10,10,100,30), "Add ButtonStyle"))
		{
			// Both buttons send TEST to this object, which logs a line once the popup has closed.
			PopupManager.Add(EPopupManagerSkinType.NORMAL, new CPopupManagerContent("Title "+Count.ToString() , "Message!!!!!!!"), new CPopupManagerButton("OK", this.gameObject, "TEST"), new CPopupManagerButton("C", this.gameObject, "TEST"));
			Count++;
		}
		if (GUI.Button(new Rect(110,10,100,30), "Add Style1"))
		{
			PopupManager.Add(EPopupManagerSkinType.NORMAL,new CPopupManagerContent("T" , "Title Only " + Count.ToString()));
			Count++;
		}
		if (GUI.Button(new Rect(10,40,200,30), "Play"))
		{
			PopupManager.Play();
		}
		if (GUI.Button(new Rect(10,70,200,30), "Stop"))
		{
			PopupManager.Stop();
		}
	}
	
	void TEST()
	{
		Debug.Log("PopupManager : CALLBACK!!!!!!");
	}
}
