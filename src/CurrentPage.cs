using UnityEngine;

public class CurrentPage : MonoBehaviour {

	UILabel lbCurrentpage;

	// Use this for initialization
	void Start () {
		lbCurrentpage=GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The page index is zero-based but is shown one-based, so page 0 displays "1".
		lbCurrentpage.text=(GameDataManager.GetInstance.nCurrentDungeonListPage+1).ToString();
	}
}
