using UnityEngine;

public class CooltimeGem : MonoBehaviour {

	public UISprite uiSprite;
	public GameObject goGemPrice;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// The price shows only while the fill is non-zero, which matches the buttons' free-use
		// test on a fill of 0.
		if(uiSprite.fillAmount==0)
		{
			goGemPrice.SetActive(false);		
		}
		else
		{
			goGemPrice.SetActive(true);
		}
	}
}
