/*
 * Drives the top HUD: Awake caches the gold, gem, level and experience widgets and turns off the
 * shop camera. Start hides both top anchors, waits for account data, scales and refills them, then
 * shows them again. UpdateUserAsset refreshes gold and gem text later.
 */
using System.Collections;
using UnityEngine;

public class HudManager : MonoBehaviour
{
	private UILabel ULUsergold;

	private UILabel ULUsergem;

	private GameObject goUserLevel;

	private GameObject goExpBar;

	private void Awake()
	{
		this.ULUsergold = GameObject.Find("UserGold").transform.FindChild("Label").GetComponent<UILabel>();
		this.ULUsergem = GameObject.Find("UserGem").transform.FindChild("Label").GetComponent<UILabel>();
		this.goUserLevel = GameObject.Find("UserLevel");
		this.goExpBar = GameObject.Find("ExpBar");
		GameObject.Find("ShopCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("ShopCamera").GetComponent<UICamera>().enabled = false;
	}

	/// <summary>
	/// Returns the first index whose experience threshold exceeds the user's experience and stores
	/// it as nLevel. With thresholds 0, 100, 250 and 120 experience, the result is 2. A stored
	/// level of 150 returns at once, and running past the table also gives 150.
	/// </summary>
	private int GetLevel()
	{
		if (UserInfoManager.GetInstance.userInfo.nLevel == 150)
		{
			return 150;
		}
		for (int i = 0; i < GameDataManager.GetInstance.ListExp.Count; i++)
		{
			if (GameDataManager.GetInstance.ListExp[i].nExp > UserInfoManager.GetInstance.userInfo.nExp)
			{
				UserInfoManager.GetInstance.userInfo.nLevel = i;
				return i;
			}
		}
		UserInfoManager.GetInstance.userInfo.nLevel = 150;
		return 150;
	}

	private IEnumerator Start()
	{
		GameObject goAnchorTopLeft = GameObject.Find("AnchorTopLeft");
		GameObject goAnchortopright = GameObject.Find("AnchorTopright");
		goAnchorTopLeft.SetActive(false);
		goAnchortopright.SetActive(false);
		yield return base.StartCoroutine(UserInfoNetwork.ReceiveAccountInfo());
		// Takes the smaller axis ratio against 480 by 320, then moves halfway from 1 toward it:
		// 960 by 640 gives ratio 2 and scale 1.5.
		float fRatio = (Screen.width / 480f < Screen.height / 320f ? Screen.width / 480f : Screen.height / 320f);
		float fScale = (fRatio - 1f) / 2f + 1f;
		goAnchorTopLeft.transform.localScale = new Vector3(fScale, fScale, fScale);
		goAnchortopright.transform.localScale = new Vector3(fScale, fScale, fScale);
		this.ULUsergold.text = UserInfoManager.GetInstance.userInfo.nGold.ToString();
		this.ULUsergem.text = UserInfoManager.GetInstance.nGem.ToString();
		goAnchorTopLeft.SetActive(true);
		goAnchortopright.SetActive(true);
		// Uses the stored nLevel, read before GetLevel below recomputes it.
		this.goUserLevel.GetComponentInChildren<UILabel>().text = string.Concat("Level: ", UserInfoManager.GetInstance.userInfo.nLevel.ToString());
		if (this.GetLevel() == 150)
		{
			this.goExpBar.GetComponentInChildren<UISlider>().sliderValue = 1f;
		}
		else
		{
			// Fills the bar by progress between the previous and current thresholds: 120
			// experience between 100 and 250 gives 20 over 150, about 0.13.
			this.goExpBar.GetComponentInChildren<UISlider>().sliderValue = ((float)UserInfoManager.GetInstance.userInfo.nExp - (float)GameDataManager.GetInstance.ListExp[this.GetLevel() - 1].nExp) / ((float)GameDataManager.GetInstance.ListExp[this.GetLevel()].nExp - (float)GameDataManager.GetInstance.ListExp[this.GetLevel() - 1].nExp);
		}
		yield return true;
	}

	private void Update()
	{
	}

	public void UpdateUserAsset()
	{
		this.ULUsergold.text = UserInfoManager.GetInstance.userInfo.nGold.ToString();
		this.ULUsergem.text = UserInfoManager.GetInstance.nGem.ToString();
	}
}
