/*
 * Bridges the game to Android-side Java objects for Facebook, push messages and billing, and to
 * Unity Ads and the banner component on the same GameObject. GetInstance creates a persistent
 * instance on first use. The static Java handles are fetched lazily from curActivity by the Init*
 * methods, each of which returns early once its handle is set. A purchase goes from CallBuyItemNew
 * or CallBuyItem to server receipt validation, then to CheckAndPay, which grants or charges by
 * UserInfoManager.bInappOK, then to SetItemPay for the order. Rewarded video results return to
 * HandleShowResult, which restores a sword through CraftSystem after a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;

public class AndroidManager : MonoBehaviour
{
	/// <summary>
	/// Every Init* method, PushGcm and CallJavaFunc read this handle, so it must be set before any
	/// of them can reach the Java side. The other handles are static fields read from it and are
	/// shared by every AndroidManager component.
	/// </summary>
	private static AndroidJavaObject curActivity = null;//null;
	private static AndroidJavaObject InAppActivity = null;
	private static AndroidJavaObject gcmActivity = null;
	private static AndroidJavaObject fbActivity = null;
	private static AndroidJavaObject AdsActivity = null;

	public string strLog;
	
	//언제든지 이 인스턴스 사용가능
	private string strMyId = string.Empty;
	private static AndroidManager _instance;
	
	/// <summary>
	/// 인스턴스 가져옴.
	/// </summary>
	/// <returns></returns>
	public static AndroidManager GetInstance()
	{
        // The new GameObject is named AndroidManager on purpose: ShowAds and HideAds look it up by
        // that name to reach AndroidGoogleAdsExample.
        if (_instance == null)
        {
            _instance = new GameObject("AndroidManager").AddComponent<AndroidManager>();
            // Keeps the created object alive across scene loads; Awake does the same for
            // components placed in a scene.
            DontDestroyOnLoad(_instance);
        }
        return _instance;
	}	

	//접속에 성공한 모든 친구의 데이터들이 들어간다
	Dictionary<string,string> dicFriends = new Dictionary<string, string>();
    /// <summary>
    /// Filled by DownFriendPic with at most five entries and cleared at the start of each run.
    /// </summary>
    List<FacebookFriendInfo>  ListFriend = new List<FacebookFriendInfo>();

	public string szFriendList = string.Empty;
	public struct FacebookFriendInfo
	{
		public string FriendName;
		public Texture2D FriendPic;
	}

	/// <summary>
	/// The enumerator walks ListFriend as it is now; a List enumerator throws if the list changes
	/// while it is in use, for example while DownFriendPic is running.
	/// </summary>
	public IEnumerator GetListFriend()
	{
		return ListFriend.GetEnumerator();
	}

	/// <summary>
	/// Output slot of DownPic: callers read it right after yielding on DownPic. It holds the last
	/// finished download, or null when that download failed.
	/// </summary>
	Texture2D curDownTex;
	Texture2D texMe;	
	GameObject goFacebookPic = null;
	CraftSystem craftSystem = null;

	void Awake()
	{
		DontDestroyOnLoad(this.gameObject);
		// Billing is set up in Awake so it is ready before Start and before any purchase call.
		GameBillingManagerExample.init ();
	}

	// Use this for initialization
    public IEnumerator Start()
    {
		// Unity runs Start as a coroutine because it returns IEnumerator; ads are initialized only
		// outside the Windows editor and only where Advertisement.isSupported is true.
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			
		}
		else
		{
	        if (Advertisement.isSupported)
	        {
                Advertisement.Initialize(gameId);
	        }
		}
		
        yield return true;
    }

	//자바용 액티비티를 받아놓는 함수
	public void InitGcmActivity()
	{
		if(gcmActivity != null)
				return;
		Debug.Log("gcminit");		
		// GetStatic reads a static field named gcmInstance from the Java object held in
		// curActivity.
		gcmActivity = curActivity.GetStatic<AndroidJavaObject>("gcmInstance");
		Debug.Log("gcminit done");				
	}
	//자바용 액티비티를 받아놓는 함수
	public void InitInAppActivity()
	{
		if(InAppActivity != null)
			return;
		Debug.Log("inappinit");		
		InAppActivity = curActivity.GetStatic<AndroidJavaObject>("inAppInstance");
		Debug.Log("inappinit done");				
	}


	//자바용 액티비티를 받아놓는 함수
	//페이스북 가동
	public bool InitFacebook()
	{
		// The Windows editor has no Java side, so this returns false and every Facebook method
		// that checks it returns without acting.
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			return false;
		}

		if(fbActivity != null)
			return true;
				
		Debug.Log("init fb");		
		fbActivity = curActivity.GetStatic<AndroidJavaObject>("fbInstance");
		Debug.Log("fb done");
		
		// On a null result the field stays null, so the next call tries the lookup again.
		if(fbActivity != null)
			return true;
		else
			return false;	
	}
	
	
	//자바용 액티비티를 받아놓는 함수
	public bool InitAds()
	{

		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			return false;
		}
		
		if(AdsActivity != null)
			return true;
		
		
		Debug.Log("init Ads");		
		AdsActivity = curActivity.GetStatic<AndroidJavaObject>("AdsInstance");
		
		Debug.Log("init Ads");
		
		if(AdsActivity != null)
			return true;
		else
			return false;	
	}
	
	//광고부르기
	//1-아래 왼쪽
	//2-아래 오른쪽
	//3-위 왼쪽
	//4-위 중앙
	public void ShowAds(int nLocation)
	{
		// Values outside 1 to 4 match no case and show nothing. Each case calls
		// AndroidGoogleAdsExample on the GameObject named AndroidManager.
		switch(nLocation)
		{
			case 1:
				GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerBottomLeft();
			break;
			case 2:
				GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerBottomRight();
			break;
			case 3:
				GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerUpperLeft();
			break;
			case 4:				
				GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().CreateBannerUpperCneter();
			break;
		}
	}
	//광고가리기
	public void HideAds()
	{
			// The banner is hidden first and then refreshed.
			GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().B1Hide();
			GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>().B1Refresh();
	}

	//인앱 구매 요청
	public void RequestBuyItem(string str)
	{
		Debug.Log("inapp call");
		GameBillingManagerExample.purchase(str);
		Debug.Log("inapp call done");
	}


	//유니티Ads 동영상 재생할때
	private static string gameId = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Placement shown by StartWatchVideo; its outcome arrives in HandleShowResult.
	/// </summary>
	private static string zoneId = "rewardedVideo";

    public void StartWatchVideo()
    {
        Debug.Log("UnityAds_StartWatchVideo");
        ShowOptions options = new ShowOptions();
        // Advertisement.Show reports Finished, Skipped or Failed through this callback.
        options.resultCallback = HandleShowResult;

        Advertisement.Show(zoneId, options);
    }

    /// <summary>
    /// Hides the ads restore button, waits for CraftSystem.RestoreSword to finish, then disables
    /// both the Camera and the UICamera on PopupShopCamera so the shop popup stops rendering.
    /// </summary>
    private IEnumerator WatchAdsRestoreSword()
    {
		// The CraftSystem lookup runs once and the result is cached in the field.
		if(null == craftSystem)
			craftSystem = GameObject.Find("CraftSystem").GetComponent<CraftSystem>();        

        craftSystem.goAdsRestoreBtn.SetActive(false);
		
		yield return StartCoroutine(craftSystem.RestoreSword());
		GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled = false;
    }

	public void AdsRestoreSwordwrap()
	{
        	StartCoroutine(WatchAdsRestoreSword());
	}

	//유니티 ADS 결과 처리 부분
    private void HandleShowResult(ShowResult result)
    {
		if(null == craftSystem)
			craftSystem = GameObject.Find("CraftSystem").GetComponent<CraftSystem>();        


        // Skipped and Failed show the button again so the player can retry; Finished starts the
        // restore coroutine.
        switch (result)
        {
            case ShowResult.Finished:
				this.AdsRestoreSwordwrap();
                break;
            case ShowResult.Skipped:
                craftSystem.goAdsRestoreBtn.SetActive(true);
                break;
            case ShowResult.Failed:
                craftSystem.goAdsRestoreBtn.SetActive(true);
                break;
        }
    }


	//구글 인앱을 부르기 전에 먼저 패이로드을 확인하고 처리하는 부분 입니다~
	public IEnumerator CheckAndPay(string str)
	{		
		// Stores the SKU, then waits for ComparePayload on the saved payload before any branch
		// runs; every branch below then reads bInappOK.
		GameDataManager.GetInstance.szRecentBuyItem = str;
		yield return StartCoroutine(UserInfoNetwork.ComparePayload(UserInfoManager.GetInstance.szPayload));
		
		// For the five gem coupons, a true bInappOK awards 40, 120, 336, 600 or 2000 tap points in
		// that order; otherwise SpendTapPoints is called with the player's current nGem.
		if(str == "coupon_forge_90_gems_1dollar")
		{
			if(UserInfoManager.GetInstance.bInappOK != true)
			{
				TapjoyPlugin.SpendTapPoints( UserInfoManager.GetInstance.nGem );
			}
			else
			{
				TapjoyPlugin.AwardTapPoints(40);
			}
		}
		else if(str == "coupon_forge_300_gems_3dollar")
		{
			if(UserInfoManager.GetInstance.bInappOK != true)
			{
				TapjoyPlugin.SpendTapPoints(  UserInfoManager.GetInstance.nGem );
			}
			else
			{
				TapjoyPlugin.AwardTapPoints(120);
			}
		}
		else if(str == "coupon_forge_840_gems_7dollar")
		{
			if(UserInfoManager.GetInstance.bInappOK != true)
			{
				TapjoyPlugin.SpendTapPoints( UserInfoManager.GetInstance.nGem);
			}
			else
			{
				TapjoyPlugin.AwardTapPoints(336);
			}
		}
		else if(str == "coupon_forge_1500_gems_10dollar")
		{
			if(UserInfoManager.GetInstance.bInappOK != true)
			{
				TapjoyPlugin.SpendTapPoints(  UserInfoManager.GetInstance.nGem);
			}
			else
			{
				TapjoyPlugin.AwardTapPoints(600);
			}
		}
		else if(str == "coupon_forge_gems_30dollar")
		{
			if(UserInfoManager.GetInstance.bInappOK != true)
			{
				TapjoyPlugin.SpendTapPoints(  UserInfoManager.GetInstance.nGem);
			}
			else
			{
				TapjoyPlugin.AwardTapPoints(2000);
			}
		}
		else if(str == "protect_24hours")
		{
			// For the protect items, a true bInappOK waits for SetProtectItem on the server;
			// otherwise the same SpendTapPoints call as the coupons is made.
			if(UserInfoManager.GetInstance.bInappOK)
			{
				yield return StartCoroutine(UserInfoNetwork.SetProtectItem());								
			}
			else
			{
				TapjoyPlugin.SpendTapPoints(UserInfoManager.GetInstance.nGem);
			}			
		}
		else if(str == "protect_1hour")
		{
			if(UserInfoManager.GetInstance.bInappOK)
			{
				yield return StartCoroutine(UserInfoNetwork.SetProtectItem());				
			}
			else
			{
				TapjoyPlugin.SpendTapPoints(UserInfoManager.GetInstance.nGem);
			}			
		}
		else if(str == "protect_12hours_recreated_20140526")
		{
			if(UserInfoManager.GetInstance.bInappOK)
			{
				yield return StartCoroutine(UserInfoNetwork.SetProtectItem());				
			}
			else
			{
				TapjoyPlugin.SpendTapPoints(UserInfoManager.GetInstance.nGem);
			}			
		}
		else if(str == "protect_4hours")
		{
			if(UserInfoManager.GetInstance.bInappOK)
			{
				yield return StartCoroutine(UserInfoNetwork.SetProtectItem());				
			}
			else
			{
				TapjoyPlugin.SpendTapPoints(UserInfoManager.GetInstance.nGem);
			}
		}
		else if(str == "protect_8hours")
		{
			if(UserInfoManager.GetInstance.bInappOK)
			{
				yield return StartCoroutine(UserInfoNetwork.SetProtectItem());								
			}
			else
			{
				TapjoyPlugin.SpendTapPoints(UserInfoManager.GetInstance.nGem);
			}			
		}
		else if(str == "restore_40gems_popup")
		{
			// Acts only when bInappOK is true: it awards 40 points, hides the restore button,
			// waits for RestoreSword, then turns off the popup cameras. There is no else branch.
			if(UserInfoManager.GetInstance.bInappOK == true)
			{
				TapjoyPlugin.AwardTapPoints(40);
				
				CraftSystem cs = GameObject.Find("CraftSystem").GetComponent<CraftSystem>();
				cs.goRestoreBtn.SetActive(false);
				yield return StartCoroutine(cs.RestoreSword());
				GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled = false;
				GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled = false;
				
				Debug.Log("Here need code for popup store");
			}
		}
		else if(str == "no_more_freegold_100gold_40gem")
		{
			if(UserInfoManager.GetInstance.bInappOK == true)
			{
				
				TapjoyPlugin.AwardTapPoints(100);
				// Example: 500 gold becomes 700. The value is saved with UpdateUserInfo before the
				// UserGold and UserGem labels are refreshed from UserInfoManager.
				UserInfoManager.GetInstance.userInfo.nGold += 200;
				yield return StartCoroutine(UserInfoNetwork.UpdateUserInfo() );
				GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled = false;
				GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled = false;
				GameObject.Find("UserGold").transform.FindChild("Label").GetComponent<UILabel>().text = UserInfoManager.GetInstance.userInfo.nGold.ToString();
				GameObject.Find("UserGem").transform.FindChild("Label").GetComponent<UILabel>().text = UserInfoManager.GetInstance.nGem.ToString();
				Debug.Log("no_more_freegold_100gold_40gem 결제 처리되었음");
			}
		}
						
        yield return true;
	}
	
	
	//물품 구매상황 호춸 부분 New ver(구글 호환 이후로 변경)
	public void CallBuyItemNew( GooglePurchaseTemplate purchase )
	{
		// A void callback cannot yield, so it starts the processing coroutine on this component.
		StartCoroutine(CallBuyItemProcessing( purchase ));
	}
	
	
	//인앱 구매가 성공으로 끝난후에 처리하는 부분 New ver(구글 호환 이후로 변경)	
	public IEnumerator CallBuyItemProcessing(GooglePurchaseTemplate purchase)
	{

		Debug.Log(purchase.DeveloperPayload + ":developerPayload");
		Debug.Log(purchase.OrderId + ":orderID");
		Debug.Log("***:Token");
		Debug.Log(purchase.PackageName + ":PackageName");
		Debug.Log(purchase.SKU + ":ProuctID");
		Debug.Log(purchase.Time + ":PurchaseTime");
		if(Debug.isDebugBuild)
		{
			MessageBoxManager.GetInstance.Show( MBStyle.OK, purchase.SKU + " is bought");
		}

		// The wait box stays up until Hide runs after SetItemPay.
		MessageBoxManager.GetInstance.Show( MBStyle.Wait , "Processing...please wait");

		//먼저 구글 영수증체크부터
		yield return StartCoroutine(UserInfoNetwork.GoogleReceiptValidate( 
			purchase.DeveloperPayload, 
			purchase.OrderId, 
			purchase.Token, 
			purchase.PackageName, 
			purchase.SKU, 
			purchase.Time.ToString() ));
		
			// Starts once validation returns; CheckAndPay decides from bInappOK whether the item
			// is granted.
			yield return StartCoroutine(GetInstance().CheckAndPay(purchase.SKU));
			
			//결제 프로세스가 끝나면 반드시 호출함
			yield return StartCoroutine(UserInfoNetwork.SetItemPay( purchase.OrderId ));
			// SetItemPay has already been awaited at this point, so the order is recorded before
			// the wait box closes.
			MessageBoxManager.GetInstance.Hide();
			

			// The Korean text is chosen when either the device language or the saved language
			// setting is Korean.
			if ( UnityEngine.Application.systemLanguage == SystemLanguage.Korean ||
				 UserInfoManager.GetInstance.szLanguage == "한국어" )
			{			
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "구매가 완료되었습니다. \n 감사합니다.");
			}
			else
			{
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "Thank you for your purchasing \n Thank you");
			}
	}
	
	
	//물품 구매상황 호춸 부분
	public IEnumerator CallBuyItem(string str)
	{
		// str holds slash-separated fields: 0 SKU, 1 payload, 2 order id, 3 token, 4 package, 5
		// product id, 6 purchase time. With fewer than seven fields, the index throws
		// IndexOutOfRangeException. Example: a/b/c/d/e/f/g validates with b through g and pays for
		// a.
		Debug.Log(str.Split('/')[1] + ":developerPayload");
		Debug.Log(str.Split('/')[2] + ":orderID");
		Debug.Log("***:Token");
		Debug.Log(str.Split('/')[4] + ":PackageName");
		Debug.Log(str.Split('/')[5] + ":ProuctID");
		Debug.Log(str.Split('/')[6] + ":PurchaseTime");
		if(Debug.isDebugBuild)
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK, str);
		}
		
		//먼저 구글 영수증체크부터
		yield return StartCoroutine(UserInfoNetwork.GoogleReceiptValidate( 
			str.Split('/')[1], 
			str.Split('/')[2], 
			str.Split('/')[3], 
			str.Split('/')[4], 
			str.Split('/')[5], 
			str.Split('/')[6] ));
		
		yield return StartCoroutine(CheckAndPay(str.Split('/')[0]));		
		// Field 2, the order id, records the payment on the server.
		yield return StartCoroutine(UserInfoNetwork.SetItemPay( str.Split('/')[2] ));

	}
	
	//페이스북으로 로긴한다
	public void FacebookLogin()
	{				
		if (InitFacebook () != true)
		{
			return;
		}
		
		// Login is called only when the Java side reports no active session.
		bool bIsLogin = fbActivity.Call<bool>("IsFacebookLogin");
		
		if(bIsLogin != true)
		{
			fbActivity.Call("Login");
		}
	}
	

	//파슬 클래스에서 페이스북의 로그아웃을 부르게 하는 함
	public void FacebookLogOut()
	{
				
		if (InitFacebook () != true)
		{
			return;
		}

		// A failed InitFacebook returns before this call is made.
		fbActivity.Call("Logout_U");
	}

	public void CallSetMyid(string strId)
	{
		strMyId = strId;
		
		// The picture download and RequestMyinfo run side by side; neither waits for the other.
		if(strMyId != null)
			StartCoroutine(MyPicDown(strMyId));

		StartCoroutine(RequestMyinfo());
	}
	
	//facebook 자신의 사용자 정보함수 요청
	public IEnumerator RequestMyinfo()
	{
		// Other platforms skip the request and the coroutine ends at once.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if (InitFacebook () != true)
			{
				yield break;			
			}
		
			fbActivity.Call("requestMe_U");
			yield return true;
		}
		
	}

	//파슬 클래스로 보내서 페이스북 메시지를 처리하는 부분
	public void callFacebookMyinfo(string strId)
	{						
		// For any non-null info string, it logs the string and then asks for the friend list.
		if(strId != null)
		{
			string[] arrMyInfo = strId.Split(',');				
			Debug.Log ("페이스북 사용자 정보 = "+ strId );
			StartCoroutine(RequestFriends());
		}
	}
	
	//facebook id를 통해 사용자의 정보를 이미지로 가져와 표시하는 부분을 처리하는 부분
	IEnumerator MyPicDown(string strId)
	{
		// The picture object is activated before the download so it shows while the image loads.
		if( !goFacebookPic.activeSelf)
		{
			goFacebookPic.SetActive(true);
		}
		
		yield return StartCoroutine(DownPic(strId)); 
		
		// texMe takes whatever DownPic left, which is null when the download failed.
		texMe = curDownTex;
		
		
		if(null == goFacebookPic)
		{
			yield break;
		}
		GameObject goThumbnail = goFacebookPic.transform.FindChild("Thumbnail").gameObject;
		
		if(null == goThumbnail)
		{
			yield break;
		}
		
	}
	
	//facebook 제공 이미지라와 따로 캐쉬를 만들어서 이미지를 받아낸다.
	IEnumerator DownPic(string strFacebookId)
	{								
		// Builds the Graph API picture address for the id; yielding on WWW suspends until the
		// download ends.
		string strPicUrl = string.Format("http://graph.facebook.com/{0}/picture"
						,strFacebookId);
		WWW www = new WWW(strPicUrl);
		yield return www;
		// A null error means the texture is usable; any error leaves curDownTex null so callers
		// never read an older picture.
		if (www.error == null)
		{
			curDownTex = www.texture;
		}
		else
		{
			curDownTex = null;
			Debug.Log("pic err");
		}
	}
	
	
	//android facebook 스코어 프로세스 처리
	public void PostScore(string strScore)
	{		
		if (InitFacebook () != true)
		{			
			return;
		}

		fbActivity.Call("PostScore",strScore);
	}
	
	//android facebook 자신 또는 다른 친구의 벽에 포스팅하는 함수1
	public void PostToWall(string strMessage)
	{
		if (InitFacebook () != true)
		{			
			return;
		}
		
		fbActivity.Call("PostToMeWall_U",strMessage);
	}

	//android facebook 자신 또는 다른 친구의 벽에 포스팅하는 함수2
	public void RequestDialog(string strMessage)
	{
		if (InitFacebook () != true)
		{			
			return;
		}
		
		// After the dialog, the same text is sent as a push message through PushGcm.
		fbActivity.Call("RequestDialog_U",strMessage);

		//초대를 할때 GCM이 필요 하다.
		PushGcm(strMessage);				
	}
	
	//GCM 푸쉬 메세지 호출
	public void PushGcm(string strMessage)
	{
		// Both the activity and the GCM handle are checked; either missing shows a message box and
		// returns.
		if(curActivity == null)
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK, "null activity");			
			return;			
		}
		
		InitGcmActivity();
		
		if(gcmActivity == null)
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK, "null activity");			
			return;			
		}
		
		gcmActivity.Call("PushMsg_U",strMessage);
	}
	
	//페이스북의 친구목록을 요청한다.
	public IEnumerator RequestFriends()
	{
		if (InitFacebook () != true)
		{			
			yield break;
		}

		fbActivity.Call("requestFriends_U");	

		yield return true;
	}
	
	//페이스북에서 로그아웃햇다
	public void CallLogOut( string szLog )
	{
		Debug.Log(szLog);			
		// Restores the login button's scale and hides the profile picture.
		GameObject.Find("FacebookLoginBtn").transform.localScale = Vector3.one;	
		goFacebookPic.SetActive(false);
	}
	
	IEnumerator GameServerConnect()
	{
		yield return true;
	}

	//받아온 fb 정보중에 최대 5명의 사진을 보여주고 처리하는 부분
	IEnumerator DownFriendPic()
	{
		// Downloads pictures one at a time in dictionary order. Each entry pairs the name with
		// whatever DownPic left in curDownTex. Example: with eight friends, five entries are
		// added.
		if(dicFriends.Count == 0)
		{
			yield return false;
		}
		ListFriend.Clear ();
		foreach(KeyValuePair<string, string> pair in dicFriends)
		{
			
			// The count is checked before each download, so at most five downloads run.
			if(ListFriend.Count >= 5)
				break;
						
			yield return StartCoroutine(DownPic( pair.Key ));

			FacebookFriendInfo data;
			data.FriendName = pair.Value; data.FriendPic = curDownTex;
			ListFriend.Add(data);						
		}
	}

	//자바 함수 호출하기
	public void CallJavaFunc(string strFuncName)
	{
		if(curActivity == null)
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK, "null activity");			
			return;
		}
		
		// Calls InitFacebook_U on the Java activity with the app id string.
		curActivity.Call("InitFacebook_U", "YOUR_FACEBOOK_APP_ID");

	}
	
	public void SetJavaLog (string strJavaLog)
	{
		strLog = strJavaLog;
		Debug.Log(strLog);
		
		// Any non-null text, including an empty string, opens a popup.
		if(strJavaLog != null)
		{
			//팝업창을 하나 띄우고 로그를 출력
			MessageBoxManager.GetInstance.Show(MBStyle.OK, strJavaLog);
		}
	}
	
	void Update()
	{
	}

    /// <summary>
    /// 페이스북으로 랭킹을 보는 기능 처리해줌
    /// </summary>
    /// <param name="szFBIDlist">친구들 facebook ID list</param>
    /// <returns>protocol</returns>
    public IEnumerator ShowFBRanking(string szFBIDlist)
    {

        yield return true;
    }
}
