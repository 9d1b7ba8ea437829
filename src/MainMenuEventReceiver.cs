/*
 * Handles the main menu's buttons and the Escape key. Each click runs OnClick, which picks one
 * action from the name of the GameObject this component sits on. The actions toggle music, open or
 * close panels, start store purchases, page through dungeon and PvP lists, and launch dungeon, PvP
 * or revenge runs. A launch writes the run's settings into GameDataManager's shared fields and
 * then loads the "SwordUse" scene. Confirm boxes go through MessageBoxManager, which gets this
 * GameObject and a method name (ExitGame, GetCoupon, ShowFullAds, goCraft) that later receives OK
 * or Cancel as a bool.
 */
using UnityEngine;
using System.Collections;
using System;
using SA.Pattern;

public class MainMenuEventReceiver : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only on the frame the key goes down, so the quit prompt is shown once
		// per press.
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			// This language test recurs throughout. Korean text is shown when the device language
			// is Korean or the stored language setting holds the Korean name; any other case gets
			// English.
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			// The box calls ExitGame on this GameObject with the user's choice, so nothing quits
			// until OK is pressed.
			MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "정말 게임을 종료하시겠습니까?", gameObject, "ExitGame");
			}
			else{
				MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "Are you sure to quit?", gameObject, "ExitGame");
			}
		}
	}

	/// <summary>
	/// Callback for the Escape prompt. On Cancel nothing happens. On OK the box is hidden before
	/// Application.Quit, which has no effect inside the editor.
	/// </summary>
	void ExitGame(bool bOK)
	{
		if (bOK)
		{
			Debug.Log("여기 들어왔니?");
			MessageBoxManager.GetInstance.Hide();
			Application.Quit ();
		}
	}

	/// <summary>
	/// Shows a wait box, waits until UserInfoNetwork.ReceivePayload has finished, then hides the
	/// box. Purchase branches start this with StartCoroutine and call RequestBuyItem at once, so
	/// the buy request goes out while the fetch is still running.
	/// </summary>
	public IEnumerator SetIABSecurityKey()
	{
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "상품을 불러오고 있습니다.");
		} else {
						
			
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Fetching item information");
			
		}
		yield return StartCoroutine(UserInfoNetwork.ReceivePayload());
		
		MessageBoxManager.GetInstance.Hide();
		
		// Any yielded value Unity does not recognise, such as this bool, is a one-frame wait
		// before the coroutine ends.
		yield return true;
	}
	/// <summary>
	/// Coupons are shown only after ReceiveMyCouponList completes. MainMenuSystem on the "System"
	/// object then builds the list, and the wait box is hidden last.
	/// </summary>
	public IEnumerator UpdateMycoupon()
	{ if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "쿠폰 가져오는 중...");}
		else{
			
			
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Fetching Coupons");
			
		}
		yield return StartCoroutine(UserInfoNetwork.ReceiveMyCouponList());
		GameObject.Find ("System").GetComponent<MainMenuSystem>().ShowMyCoupon();
		MessageBoxManager.GetInstance.Hide();
		
		
		yield return true;
	}

	/// <summary>
	/// Runs as a coroutine so some branches can wait: the dungeon start waits for UpdateUserInfo
	/// and revenge waits 1.5 seconds. The names are tested in order and only the first match runs.
	/// </summary>
	IEnumerator OnClick(){
	if( gameObject.name == "StartButton" ) 
			{
			NativeInterface.MoveAds(2);
			AndroidGoogleAnalytics.Instance.SendView("MakeSwordScene");
			
			// ChangeScene runs as its own coroutine, so OnClick does not wait for the scene
			// change.
			StartCoroutine(SBSceneManager.GetInstance.ChangeScene(SceneType.MakeSwordScene));
			
			
		
			
			}else if( gameObject.name == "SoundButton" )
			{

			// "MainMusic(Clone)" is the name Unity gives an instantiated copy of a prefab, so the
			// music object must have been created that way.
			GameObject goSound = GameObject.Find("MainMusic(Clone)");
			GameObject goSoundButton = GameObject.Find("SoundButton");
			AudioSource asSound = goSound.GetComponent<AudioSource>();
			
			if( asSound.mute == false)
			{
				asSound.mute = true;
				UserInfoManager.GetInstance.bMute = true;
			}
			else
			{
				asSound.mute = false;
				UserInfoManager.GetInstance.bMute = false;
			}

			// The icon is set from bMute after the toggle, so it always shows the new state: muted
			// gives "mute_click", unmuted gives "mute2".
			if(UserInfoManager.GetInstance.bMute == true)
			{
				goSoundButton.GetComponentInChildren<UISlicedSprite>().spriteName = "mute_click";
			}
			else
			{
				goSoundButton.GetComponentInChildren<UISlicedSprite>().spriteName = "mute2";
			}


			
			}else if (gameObject.name == "FreeGem")
		{
			AndroidGoogleAnalytics.Instance.SendView("OpenShop");
			// A panel is shown by enabling both its Camera, which draws it, and its UICamera,
			// which routes touches to it. Closing a panel disables both.
			GameObject.Find("ShopCamera").GetComponent<Camera>().enabled =true;
			GameObject.Find("ShopCamera").GetComponent<UICamera>().enabled =true;
		

		}else if (gameObject.name == "PopupCloseBtn")
		{
		
			GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled =false;
			GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled =false;

		

		}else if (gameObject.name == "ShopCloseBtn")
		{
			AndroidGoogleAnalytics.Instance.SendView("ShopCloseBtn");
			GameObject.Find("ShopCamera").GetComponent<Camera>().enabled =false;
			GameObject.Find("ShopCamera").GetComponent<UICamera>().enabled =false;
		}else if (gameObject.name == "FreeGems")
		{
			AndroidGoogleAnalytics.Instance.SendView("TapjoyOfferWall");
			GameObject.Find("TapjoyManager").GetComponent<TapjoyManager>().ShowTapjoyOffer();
			
		}
		else if (gameObject.name == "popShopCloseBtn")
		{
			GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled =false;
			GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled =false;
			// Closing the popup shop also requests an interstitial ad.
			NativeInterface.ShowInterstitialAd();
			
			
		}else if (gameObject.name == "FBButton")
		{
			// In the Windows editor this button opens the popup shop. On other platforms it opens
			// an external page in the browser.
			if( Application.platform == RuntimePlatform.WindowsEditor)
			{
				AndroidGoogleAnalytics.Instance.SendView("FreeChargeShop");
				GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled =true;
				GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled =true;
				
			}
			else
			{
				AndroidGoogleAnalytics.Instance.SendView(gameObject.name);
				
				Application.OpenURL("http://www.facebook.com/examplestudiopage");
			}
			 
			
			

		}else if (gameObject.name == "touchtouch")
		{
			AndroidGoogleAnalytics.Instance.SendView("SpeedTouchCross");
			
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.speedtouch");
			
			
			
		}else if (gameObject.name =="DungeonListBtn")
		{
			AndroidGoogleAnalytics.Instance.SendView(gameObject.name);
			
			GameObject.Find("System").GetComponent<MainMenuSystem>().showDungeonListWindow();
		}else if(gameObject.name == "pvpStartBtn" )
		{
			// CheckSword has already shown its craft prompt when it returns false.
			// StopAllCoroutines stops the coroutines on this component, and the else keeps the run
			// from starting.
			if( CheckSword()==false)
			{
				StopAllCoroutines();
			}
			else{
			// The price is parsed from the CostLabel child's text and compared with the tap point
			// balance. Text that is not an integer makes Convert throw.
			if(TapjoyPlugin.QueryTapPoints() < Convert.ToInt32(transform.FindChild ("CostLabel").GetComponent<UILabel>().text ))
				{
				NoGemPopup();
				StopAllCoroutines();
				}
				else
				{
					// An active ShieldIcon beside the button means the opponent cannot be
					// attacked. The player gets a message and no run starts.
					if( transform.parent.FindChild ("ShieldIcon").gameObject.activeSelf == true)
					{
						if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
							MessageBoxManager.GetInstance.Show (MBStyle.OK, "방어 아이템으로 보호되고 있습니다. \n 공격할 수 없습니다.");
						} else {
							
							
							MessageBoxManager.GetInstance.Show (MBStyle.OK, "The enemy is protected with Shield. \n We can't attack him.");
							
						}
					
						StopAllCoroutines();
					}
					else
					{
				AndroidGoogleAnalytics.Instance.SendView(gameObject.name);
					
			NativeInterface.HideAds();
					if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
						MessageBoxManager.GetInstance.Show (MBStyle.Wait, "던전에 들어가는 중...");
					} else {
						
						
						MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Entering the Dungeon");
						
					}
			// bPVP true with bRevenge false marks a normal PvP run for the next scene. The
			// opponent's id is the parent object's name.
			GameDataManager.GetInstance.bPVP = true;
					GameDataManager.GetInstance.bRevenge = false;
					GameDataManager.GetInstance.szCurrentPvpOpponent = transform.parent.gameObject.name;
					Debug.Log (GameDataManager.GetInstance.szCurrentPvpOpponent + "현재 적의 아이디");
					// A new attack always gets id 1. The revenge branch instead takes the id from
					// the row's ID label.
					GameDataManager.GetInstance.pvpHistory.nID = 1;
					// The reward labels may hold decimal text. It is parsed as double, then
					// rounded to int; Convert rounds halves to even, so "12.5" becomes 12. The int
					// Random.Range excludes its upper bound, so it is one past the Max: a Min of 10
					// and a Max of 20 gives 10 to 20.
					GameDataManager.GetInstance.pvpHistory.nGameMoney =UnityEngine.Random.Range(Convert.ToInt32(Convert.ToDouble(transform.parent.FindChild("MinReward").GetComponent<UILabel>().text)),Convert.ToInt32(Convert.ToDouble(transform.parent.FindChild("MaxReward").GetComponent<UILabel>().text)) + 1);
					Debug.Log( GameDataManager.GetInstance.pvpHistory.nGameMoney);
					// bApplied false and dtAppliedTime at DateTime.MinValue mark the record as not
					// yet applied.
					GameDataManager.GetInstance.pvpHistory.dtBattleTime = DateTime.Now;
					GameDataManager.GetInstance.pvpHistory.bApplied = false;
					GameDataManager.GetInstance.pvpHistory.szAttackerID = UserInfoManager.GetInstance.szUDID;
					
					GameDataManager.GetInstance.pvpHistory.szDefenderID = GameDataManager.GetInstance.szCurrentPvpOpponent;
					GameDataManager.GetInstance.pvpHistory.dtAppliedTime = DateTime.MinValue;
					GameDataManager.GetInstance.pvpHistory.bRevenged = false;
					GameDataManager.GetInstance.pvpHistory.nLevel = UserInfoManager.GetInstance.userInfo.nLevel;
					// Tap points are spent only on an Android device. On any other platform, the
					// editor included, the run starts without charging.
					if(Application.platform == RuntimePlatform.Android)
					{
						// The balance is checked again just before the cost is spent.
						if(TapjoyPlugin.QueryTapPoints() < Convert.ToInt32(transform.FindChild ("CostLabel").GetComponent<UILabel>().text ))
						{
						NoGemPopup();
						}
						else
						{
							TapjoyPlugin.SpendTapPoints(Convert.ToInt32(transform.FindChild ("CostLabel").GetComponent<UILabel>().text ));	
						}
					}
				
					// The scene load is requested first. The camera lines after it still run in
					// this same call.
					Application.LoadLevel ("SwordUse");
					GameObject.Find ("pvpListCamera").GetComponent<Camera>().enabled = false;
					GameObject.Find ("pvpListCamera").GetComponent<UICamera>().enabled = false;
				}
		}
}
			}
			else if( gameObject.name == "pvpHistoryStartBtn")
			{
			// Revenge against an opponent from the history list. It needs a sword but costs
			// nothing.
			if(CheckSword()==false)
			{
				StopAllCoroutines();
			}
			else{
				AndroidGoogleAnalytics.Instance.SendView("Revenge");
				
				NativeInterface.HideAds();
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
					MessageBoxManager.GetInstance.Show (MBStyle.Wait, "복수해주마!!");
				} else {
					
					
					MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Revenge!!");
					
				}
				Debug.Log(transform.parent.gameObject.name);
				// bRevenge true with bPVP false marks a revenge run. The defender is the history
				// row's object name.
				GameDataManager.GetInstance.bRevenge = true;
				GameDataManager.GetInstance.bPVP = false;
				GameDataManager.GetInstance.szCurrentPvpOpponent =transform.parent.gameObject.name;
				
				// The row's ID label text must parse as a 64-bit integer.
				GameDataManager.GetInstance.pvpHistory.nID =Convert.ToInt64( transform.parent.FindChild("ID").GetComponent<UILabel>().text);
				Debug.Log(GameDataManager.GetInstance.pvpHistory.nID + " 전달되는 id");
				// The reward is the full MaxReward, with no random roll. The label text is parsed
				// directly as int, so it must be an integer string.
				GameDataManager.GetInstance.pvpHistory.nGameMoney = Convert.ToInt32(transform.parent.FindChild("MaxReward").GetComponent<UILabel>().text);
				
				GameDataManager.GetInstance.pvpHistory.dtBattleTime = DateTime.Now;
				GameDataManager.GetInstance.pvpHistory.bApplied = false;
				GameDataManager.GetInstance.pvpHistory.szAttackerID = UserInfoManager.GetInstance.szUDID;
				
				GameDataManager.GetInstance.pvpHistory.szDefenderID = GameDataManager.GetInstance.szCurrentPvpOpponent;
				GameDataManager.GetInstance.pvpHistory.dtAppliedTime = DateTime.MinValue;
				GameDataManager.GetInstance.pvpHistory.bRevenged = false;
				GameDataManager.GetInstance.pvpHistory.nLevel = UserInfoManager.GetInstance.userInfo.nLevel;
				// The wait box stays up for 1.5 seconds before the scene load.
				yield return new WaitForSeconds(1.5f);
				Application.LoadLevel ("SwordUse");
				GameObject.Find ("PVPHistoryListCamera").GetComponent<Camera>().enabled = false;
				GameObject.Find ("PVPHistoryListCamera").GetComponent<UICamera>().enabled = false;
			}
			}else if( gameObject.name == "StartBtn" )
		{
			// Dungeon run, paid in gold from the CostLabel.
			if(CheckSword()==false)
			{
				StopAllCoroutines();
			}
			else{
				
			GameDataManager.GetInstance.bPVP = false;
			GameDataManager.GetInstance.bRevenge = false;
			// Only a cost greater than the player's gold is refused, so gold equal to the cost is
			// enough.
			if(Convert.ToInt32(transform.FindChild ("CostLabel").GetComponent<UILabel>().text ) > UserInfoManager.GetInstance.userInfo.nGold)
			{		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
							MessageBoxManager.GetInstance.Show (MBStyle.OK, "탐험 비용이 부족합니다.");
			StopAllCoroutines();
					} else {
						
						
						MessageBoxManager.GetInstance.Show (MBStyle.OK, "You can't afford this Dungeon");
						StopAllCoroutines();
						
					}
			}
			else
			{
				// 던전 들어가기 제한
					GameDataManager.GetInstance.nRequestDungeonID = Convert.ToInt32(transform.parent.name);
					Debug.Log("던전 들어가기 제한");
					// Dungeons with id 1 or lower are closed to players holding more than 20 gems.
					// With 20 gems the player may enter; with 21 they may not. The id comes from
					// the parent object's name, which must parse as an integer.
					if( GameDataManager.GetInstance.nRequestDungeonID<= 1 && UserInfoManager.GetInstance.nGem > 20 )
					{	if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
							MessageBoxManager.GetInstance.Show (MBStyle.OK, "20젬 이상을 보유하고 있으면,  \n 이 던전엔 들어갈 수 없습니다.");
						} else {
							
							
							MessageBoxManager.GetInstance.Show (MBStyle.OK, "If you have more than 20 Gems \n You can't enter here");
							
						}
					StopAllCoroutines();
					}
					else
					{
				NativeInterface.HideAds();
				
				AndroidGoogleAnalytics.Instance.SendView("DungeonStart");
				
					// The gold is deducted locally first. UpdateUserInfo then runs, and the scene
					// loads only after that coroutine finishes.
					UserInfoManager.GetInstance.userInfo.nGold -= Convert.ToInt32(transform.FindChild ("CostLabel").GetComponent<UILabel>().text );
						if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
							MessageBoxManager.GetInstance.Show (MBStyle.Wait, "던전에 들어가는 중...");
						} else {
							
							
							MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Entering the Dungeon");
							
						}
				// This uses the same parse and bounds as the PvP reward.
				GameDataManager.GetInstance.nCurrentDungeonGemReward = UnityEngine.Random.Range(Convert.ToInt32(Convert.ToDouble(transform.parent.FindChild("MinReward").GetComponent<UILabel>().text)),Convert.ToInt32(Convert.ToDouble(transform.parent.FindChild("MaxReward").GetComponent<UILabel>().text)) + 1);
				yield return StartCoroutine (UserInfoNetwork.UpdateUserInfo ());
				
						
				
				Application.LoadLevel ("SwordUse");
				
				GameObject.Find ("DungeonListCamera").GetComponent<Camera>().enabled = false;
				GameObject.Find ("DungeonListCamera").GetComponent<UICamera>().enabled = false;
					}
			
			}
			}
		}else if(gameObject.name == "pvpBtn" )
		{
			AndroidGoogleAnalytics.Instance.SendView(gameObject.name);
			// Opens the PvP list through MainMenuSystem on the "System" object.
			GameObject.Find ("System").GetComponent<MainMenuSystem>().showPVPListWindow();
			
		}else if(gameObject.name == "Bonus30Gems" )
		{
			AndroidGoogleAnalytics.Instance.SendView(gameObject.name);
			
			// Every store button uses this pattern. It starts the payload fetch with its wait box,
			// then requests the product id through AndroidManager.
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("restore_40gems_popup");
			
		}
		else if(gameObject.name == "BuyBtn" )
		{
			AndroidGoogleAnalytics.Instance.SendView("FreeChargePopUPBuy");
			Debug.Log ("팝업 구매요청이 들어왔다");
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("no_more_freegold_100gold_40gem");
		}
		else if (gameObject.name == "DungeonCloseBtn")
		{
			NativeInterface.MoveAds(1);
			GameObject.Find ("DungeonListCamera").GetComponent<Camera>().enabled = false;
			GameObject.Find ("DungeonListCamera").GetComponent<UICamera>().enabled = false;
			GameObject goParent = GameObject.Find ("DungeonUIGrid");
		}
		else if (gameObject.name == "pvpCloseBtn")
		{
			NativeInterface.MoveAds(1);
			GameObject.Find ("pvpListCamera").GetComponent<Camera>().enabled = false;
			GameObject.Find ("pvpListCamera").GetComponent<UICamera>().enabled = false;
			
			GameObject goParent = GameObject.Find ("pvpUIGrid");
		}
		else if (gameObject.name == "pvpHistoryCloseBtn")
		{
			NativeInterface.HideAds();
			GameObject.Find ("PVPHistoryListCamera").GetComponent<Camera>().enabled = false;
			GameObject.Find ("PVPHistoryListCamera").GetComponent<UICamera>().enabled = false;

			GameObject goParent = GameObject.Find ("pvpHistoryUIGrid");
		}
		else if (gameObject.name == "NextPage")
		{	
			// An enabled SpringPanel means the scroll view is still moving. The click is ignored
			// until it stops, so pages are not rebuilt mid-animation.
			if( GameObject.Find ("DungeonUIPanelScrollView").GetComponent<SpringPanel>().enabled==true)
			{
				Debug.Log ("panel is moving");
			}
			else
			{
					
			// Pages hold 10 entries. With 25 dungeons: page 0 gives 25-10=15>0 and moves to page
			// 1, page 1 gives 25-20=5 and moves to page 2, page 2 gives 25-30<0 and stays.
			if (GameDataManager.GetInstance.ListAllDungeon.Count - ((GameDataManager.GetInstance.nCurrentDungeonListPage + 1)*10)> 0)
			{	
				GameDataManager.GetInstance.nCurrentDungeonListPage += 1;
				
				// The list for the new page is rebuilt from GameDataManager.ListAllDungeon.
				MainMenuSystem.GetInstance.CreateDungeonList(GameDataManager.GetInstance.nCurrentDungeonListPage);
			}	
			else
			{
				Debug.Log ("no more pages");
			}
			}
		}
		else if (gameObject.name == "PrePage")
		{	
			if( GameObject.Find ("DungeonUIPanelScrollView").GetComponent<SpringPanel>().enabled==true)
			{
				Debug.Log ("panel is moving");
			}
			else
			{	
			// Page 0 is the lowest page, so the index never goes negative.
			if (GameDataManager.GetInstance.nCurrentDungeonListPage > 0)
			{	
				GameDataManager.GetInstance.nCurrentDungeonListPage -= 1;
				
				MainMenuSystem.GetInstance.CreateDungeonList(GameDataManager.GetInstance.nCurrentDungeonListPage);
			}	
			else
			{
				Debug.Log ("you are on the first page");
			}
		 }
		}
		else if (gameObject.name == "PVPNextPage")
		{	
			if( GameObject.Find ("pvpPanelScrollView").GetComponent<SpringPanel>().enabled==true)
			{
				Debug.Log ("panel is moving");
			}
			else
			{
				
			// Same 10-per-page test as the dungeon list, applied to ListAllPVP and
			// nCurrentpvpListPage.
			if (GameDataManager.GetInstance.ListAllPVP.Count - ((GameDataManager.GetInstance.nCurrentpvpListPage + 1)*10)> 0)
			{      
				GameDataManager.GetInstance.nCurrentpvpListPage += 1;
					
				GameObject.Find ("System").GetComponent<MainMenuSystem>().CreatePvpList(GameDataManager.GetInstance.nCurrentpvpListPage);
			}	
			else
			{
				Debug.Log ("no more pages");
			}
			}
		}
		else if (gameObject.name == "PVPPrePage")
		{	
			if( GameObject.Find ("pvpPanelScrollView").GetComponent<SpringPanel>().enabled==true)
			{
				Debug.Log ("panel is moving");
			}
			else
			{
				
			if (GameDataManager.GetInstance.nCurrentpvpListPage > 0)
			{	
				GameDataManager.GetInstance.nCurrentpvpListPage -= 1;
				// The PvP list is rebuilt through the MainMenuSystem on the "System" object.
				GameObject.Find ("System").GetComponent<MainMenuSystem>().CreatePvpList(GameDataManager.GetInstance.nCurrentpvpListPage);
			}	
			else
			{
				Debug.Log ("you are on the first page");
			}
			}
		}
		else if (gameObject.name == "MyCoupon")
		{
			NativeInterface.MoveAds(2);
			AndroidGoogleAnalytics.Instance.SendView(gameObject.name);
			// The coupon fetch is only started. The list camera is enabled at once, while the
			// fetch and its wait box are still running.
			StartCoroutine(UpdateMycoupon());
			GameObject.Find ("CouponListCamera").GetComponent<Camera>().enabled = true;
			GameObject.Find ("CouponListCamera").GetComponent<UICamera>().enabled = true;
		}
		else if (gameObject.name == "CloseBtn")
		{
			
			// Ads are hidden and then moved back to position 1 after the coupon list closes.
			NativeInterface.HideAds();
			GameObject.Find ("CouponListCamera").GetComponent<Camera>().enabled = false;
			GameObject.Find ("CouponListCamera").GetComponent<UICamera>().enabled = false;
			GameObject goParent = GameObject.Find ("MyCouponUIGrid");
			NativeInterface.MoveAds(1);
		}
		else if (gameObject.name == "another")
		{
					// Ends the click with no action.
					yield break;
		}
		else if (gameObject.name == "10Gems")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("coupon_forge_90_gems_1dollar");
		}
		else if (gameObject.name == "2000Gems")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("coupon_forge_gems_30dollar");
		}
		else if (gameObject.name == "30Gems")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("coupon_forge_300_gems_3dollar");
		}
		else if (gameObject.name == "84Gems")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("coupon_forge_840_gems_7dollar");
		}
		else if (gameObject.name == "150Gems")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("coupon_forge_1500_gems_10dollar");
		}
		else if (gameObject.name == "FreeGems")
		{
			AndroidGoogleAnalytics.Instance.SendView(gameObject.name);
			GameObject.Find("TapjoyManager").GetComponent<TapjoyManager>().ShowTapjoyOffer();
		}
		else if (gameObject.name == "Protect1")
		{		
			StartCoroutine(SetIABSecurityKey());	
			AndroidManager.GetInstance().RequestBuyItem ("protect_1hour");
		}
		else if (gameObject.name == "Protect4")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("protect_4hours");
		}
		else if (gameObject.name == "Protect8")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("protect_8hours");
		}
		else if (gameObject.name == "Protect12")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("protect_12hours_recreated_20140526");
		}
		else if (gameObject.name == "Protect24")
		{
			StartCoroutine(SetIABSecurityKey());		
			AndroidManager.GetInstance().RequestBuyItem ("protect_24hours");
		}else
		{
	
			// Any button not named above is treated as a coupon item. It must have UILabelGold and
			// UILabelDollar children, or FindChild returns null and the lookup throws. Gold equal
			// to the price is enough.
			if ( Convert.ToInt32(transform.FindChild("UILabelGold").GetComponent<UILabel>().text)  <=  UserInfoManager.GetInstance.userInfo.nGold)
			{
				// The gold and dollar texts are read once the price check passes. The dollar text
				// is shown in the prompt, and GetCoupon reads the labels again itself.
				string szGold = transform.FindChild("UILabelGold").GetComponent<UILabel>().text;
				string szDollar = transform.FindChild("UILabelDollar").GetComponent<UILabel>().text;

			
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
					// OK calls GetCoupon on this button's GameObject.
					MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, szDollar + " 짜리 쿠폰을 신청하시겠습니까?", gameObject, "GetCoupon");
				}
				else{
					
					MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel,"Want to get a " + szDollar + " value coupon?", gameObject, "GetCoupon");
					
				}

			}
			else
			{
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "골드가 부족합니다.");
				} else {
					
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "Not enough gold");
					
				}
			}
		}
	}

	
	

	/// <summary>
	/// Callback for the coupon prompt. The "$0.15" coupon is refused above level 20, so level 20
	/// itself may claim it. Otherwise the on-screen gold label is set to gold minus the price, and
	/// SetCoupon is started with this button's name.
	/// </summary>
	public void GetCoupon(bool bOK)
	{

		if (bOK)
		{
			if(UserInfoManager.GetInstance.userInfo.nLevel > 20 && transform.FindChild("UILabelDollar").GetComponent<UILabel>().text == "$0.15" )
			{
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				MessageBoxManager.GetInstance.Show (MBStyle.OK, "레벨 20이하만 $0.15을 신청할 수 있습니다.");
				} else {
					
					MessageBoxManager.GetInstance.Show (MBStyle.OK, "$0.15 coupon is only for player whose level is below 20");
					
				}
			}
			else
			{

			// Only the UserGold label text is changed here. userInfo.nGold is not reduced by this
			// method.
			GameObject.Find("UserGold").GetComponentInChildren<UILabel>().text = (UserInfoManager.GetInstance.userInfo.nGold - Convert.ToInt32( transform.FindChild("UILabelGold").GetComponent<UILabel>().text) ).ToString();
			
			StartCoroutine(UserInfoNetwork.SetCoupon(gameObject.name));
			}
		}
		else
		{
			return;
		}

	}	

	void OnPress(bool bPress)
	{
	}

	void OnDrag(Vector2 vDelta)
	{
	}

	/// <summary>
	/// Callback for NoGemPopup. OK hides the box and opens the offer wall so the player can earn
	/// gems.
	/// </summary>
	void ShowFullAds(bool bOK)
	{
		if (bOK)
		{
			MessageBoxManager.GetInstance.Hide();
			TapjoyPlugin.ShowOffers();
		}
	}

	/// <summary>
	/// Asks whether to get free gems. The answer goes to ShowFullAds on this GameObject.
	/// </summary>
	void NoGemPopup()
	{
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "젬이 부족합니다. 젬을 무료로 획득할 수 있습니다", gameObject, "ShowFullAds");
		} else {
			
			MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "Not enough Gems, Do you want get free gems?", gameObject, "ShowFullAds");
			
		}
	}

	/// <summary>
	/// Callback for the CheckSword prompt. On OK it hides ads and turns off whichever list is open.
	/// The dungeon list is tested first, then the PvP list, and otherwise the history list is
	/// closed. Then the sword-making scene loads.
	/// </summary>
	void goCraft(bool bOK)
	{
		if (bOK)
		{
		NativeInterface.HideAds();
			if (GameObject.Find ("DungeonListCamera").GetComponent<Camera>().enabled == true)
			{
				GameObject.Find ("DungeonListCamera").GetComponent<Camera>().enabled = false;
				GameObject.Find ("DungeonListCamera").GetComponent<UICamera>().enabled = false;
			}
			else if( GameObject.Find ("pvpListCamera").GetComponent<Camera>().enabled == true)
			{
				GameObject.Find ("pvpListCamera").GetComponent<Camera>().enabled = false;
				GameObject.Find ("pvpListCamera").GetComponent<UICamera>().enabled = false;
			}
			else
			{
				GameObject.Find ("PVPHistoryListCamera").GetComponent<Camera>().enabled = false;
				GameObject.Find ("PVPHistoryListCamera").GetComponent<UICamera>().enabled = false;
			}
	Application.LoadLevel("MakeSwordScene");

		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Returns false when the inventory is empty, after showing a prompt that offers to go craft.
	/// The prompt answers later through goCraft, so callers stop at once on false.
	/// </summary>
	bool CheckSword()
	{
		if(UserInfoManager.GetInstance.inventory.Count == 0 )
		{
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "장착한 검이 없습니다. \n 칼을 만들러 가시겠습니까?", gameObject,"goCraft");
			} else {
				
				MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "You didn't arm with a sword. \n Want to get a new sword?", gameObject,"goCraft");
				
			}
			
			return false;
		}
		else
		{
			return true;
		}
	}

}
