/*
 * Builds and drives the main menu scene: Awake finds the scene's UI objects, creating the dungeon,
 * PVP and PVP-history list roots from prefabs when they are absent, and spawns helper manager
 * objects. Start then runs as a coroutine. It hides every list and shop camera, scales the anchors
 * to the screen, and downloads user and game data in a fixed sequence while updating a loading
 * label. After that it fills the coupon, dungeon, PVP and history lists from GameDataManager and
 * UserInfoManager. Update counts down the protection timer only after Start sets bCompleteLoad,
 * because the label it writes to is looked up during Start. The show*Window methods open a list
 * later by enabling its camera.
 */
using UnityEngine;
using System.Collections;
using System;
using SA.Pattern;

public class MainMenuSystem : MonoBehaviour {

	/// <summary>
	/// Holds the shared instance handed out by GetInstance; it stays null until the getter first
	/// runs.
	/// </summary>
	private static MainMenuSystem instance = null; 
    private static readonly object padlock = new object();
    
    /// <summary>
    /// Returns the shared instance and creates it on first access. The lock on padlock keeps two
    /// threads from both seeing null and each creating one.
    /// </summary>
    public static MainMenuSystem GetInstance {
        get {
            lock (padlock) {
                if( instance == null) {
                    instance = new MainMenuSystem();
                }
            }
            return instance;
        }
    }

	public UILabel ULSwordLabel;
	public UIPanel UIScroll;
	public UILabel ULUsergold;
	public UILabel ULUsergem;

	public GameObject goAnchorBottom;
	public GameObject goAnchorCenter;
	public GameObject goAnchorTopLeft;
	public GameObject goAnchorTopRight;
	public GameObject goAnchorCouponList;
	public GameObject goAnchorDungeonList;
	public GameObject goAnchorpvpList;
	public GameObject goAnchorpvpHistoryList;
	public GameObject goCouponListGrid;
	public GameObject goCube;
	public GameObject goShopCam;
	public GameObject goPopupShopCam;
	public GameObject goLoadingLabel;

    public GameObject goProtectedIcon;
    /// <summary>
    /// Found under goProtectedIcon by ShowProtectionIcon. Update writes to it only after loading
    /// has completed.
    /// </summary>
    private UILabel labelProtectedTime;


    /// <summary>
    /// Start resets this to zero; nothing else in this class reads it.
    /// </summary>
    float fAccumtime = 0;

    /// <summary>
    /// Gates Update's countdown. It is set to true only as the last step of Start, after
    /// ShowProtectionIcon has run.
    /// </summary>
    bool bCompleteLoad = false;
    
    void Awake()
    {
        // Creates the TimeManager object only if one is not already in the scene, so reloading the
        // menu does not add a second one. Update relies on TimeManager.fAccumeTime.
        if ( null == GameObject.Find("TimeManager")) {
            GameObject timer = Instantiate(Resources.Load("Prefab/TimeManager")) as GameObject;
            timer.name = "TimeManager";
        }


        Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
        Singleton<AndroidGoogleAnalytics>.Instance.SetTrackerID("UA-XXXXXXXX-X");
        Singleton<AndroidGoogleAnalytics>.Instance.SendView("MainMenu");

        // An application that Unity does not report as genuine is told to quit before any UI setup
        // happens.
        if (Application.genuine == false)
        {
            Application.Quit();  
        }
        Application.runInBackground = true;
        bCompleteLoad = false;
        if (Application.platform == RuntimePlatform.Android)
            StartCoroutine( NorviVel.SBTargetAndroidManager.GetInstance().Initialize("CybeLor","CouponForge", string.Empty));



		// These lookups by scene name throw if an object is missing. Start and the list builders
		// use the references without checking for null.
		ULSwordLabel = GameObject.Find("SwordNameLabel").GetComponent<UILabel>();
		UIScroll = GameObject.Find("UIPanelScrollView").GetComponent<UIPanel>();
		ULUsergold = GameObject.Find("UserGold").transform.FindChild("Label").GetComponent<UILabel>();
		ULUsergem = GameObject.Find("UserGem").transform.FindChild("Label").GetComponent<UILabel>();

		goCouponListGrid = GameObject.Find("CouponListGrid");
		// Scales the coupon grid against a 480x320 base at 90 percent. For example, a 960x640
		// screen gives (1.8, 1.8, 1).
		goCouponListGrid.transform.localScale = new Vector3(0.9f * Screen.width/480f, 0.9f * Screen.height/320f, 1f);
		
		goAnchorBottom = GameObject.Find("AnchorBottom");
		goAnchorCenter = GameObject.Find("AnchorCenter");
		goAnchorTopLeft = GameObject.Find("AnchorTopLeft");
		goAnchorTopRight = GameObject.Find("AnchorTopRight");

		goAnchorCouponList = GameObject.Find("AnchorCouponList");
		goAnchorDungeonList = GameObject.Find("DungeonListRoot");
		// When the root is not already in the scene, it is created from its prefab. The reference
		// then moves to the first child of the first child, so that inner object is what Start
		// scales.
		if( null == goAnchorDungeonList ) {
			goAnchorDungeonList = Instantiate( Resources.Load("Prefab/DungeonListRoot") as GameObject) as GameObject;
			goAnchorDungeonList.name = "DungeonListRoot";

			// Steps down two levels to the first child's first child. From here on,
			// goAnchorDungeonList refers to that object and not to the instantiated root.
			goAnchorDungeonList = goAnchorDungeonList.gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		}

		goAnchorpvpList = GameObject.Find("PVPListRoot");
		if( null == goAnchorpvpList ) {
			goAnchorpvpList = Instantiate( Resources.Load("Prefab/PVPListRoot") as GameObject) as GameObject;
			goAnchorpvpList.name = "PVPListRoot";
			
			goAnchorpvpList = goAnchorpvpList.gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;
		}
		
		goAnchorpvpHistoryList = GameObject.Find("PVPHistoryListRoot");
		if( null == goAnchorpvpHistoryList ) {
			goAnchorpvpHistoryList = Instantiate( Resources.Load("Prefab/PVPHistoryListRoot") as GameObject) as GameObject;
			goAnchorpvpHistoryList.name = "PVPHistoryListRoot";
			
			goAnchorpvpHistoryList = goAnchorpvpHistoryList.gameObject.transform.GetChild(0).gameObject.transform.GetChild(0).gameObject;


		}

		// Unlike TimeManager and TapjoyManager, an AndroidManager is instantiated every time Awake
		// runs, with no check for an existing one.
		GameObject andMgr = Instantiate( Resources.Load("Prefab/AndroidManager") as GameObject) as GameObject;
		andMgr.name = "AndroidManager";
		DontDestroyOnLoad(goCube);;

        goCube = GameObject.Find("Cube");

		goShopCam = GameObject.Find("ShopCamera");
		goPopupShopCam = GameObject.Find("PopupShopCamera");

        // The Tapjoy manager is created only when none exists yet.
        if( GameObject.Find("TapjoyManager") == null ) {
            GameObject Tapjoy = Instantiate( Resources.Load("Prefab/TapjoyManager") ) as GameObject;
            Tapjoy.name = "TapjoyManager";
        }
		
	}
    /// <summary>
    /// Loading coroutine for the menu. It runs a first-launch path or a shorter refresh path, then
    /// builds every list, handles the low-gold recharge, shows the tutorial pointer and finally
    /// sets bCompleteLoad.
    /// </summary>
    IEnumerator Start()
    {
        bCompleteLoad = false;
        fAccumtime = 0;

        // Dungeon clear data is read before any other step, and the coroutine waits for it to
        // finish.
        yield return StartCoroutine( UserInfoManager.GetInstance.ReadDungeonClear() );


		// All list cameras and both shop cameras start disabled, so their windows stay hidden
		// until a show*Window method or the recharge check below turns one on.
		GameObject.Find("CouponListCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("CouponListCamera").GetComponent<UICamera>().enabled = false;

		GameObject.Find("DungeonListCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("DungeonListCamera").GetComponent<UICamera>().enabled = false;

		GameObject.Find("pvpListCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("pvpListCamera").GetComponent<UICamera>().enabled = false;

		GameObject.Find("PVPHistoryListCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("PVPHistoryListCamera").GetComponent<UICamera>().enabled = false;

		goShopCam.GetComponent<Camera>().enabled = false;
		goShopCam.GetComponent<UICamera>().enabled = false;

		goPopupShopCam.GetComponent<Camera>().enabled = false;
		goPopupShopCam.GetComponent<UICamera>().enabled = false;

		// Applies only half of the growth over a 480x320 base. For example, 960x640 gives
		// min(2,2)=2, so the ratio is (2-1)/2+1 = 1.5. A 320x240 screen gives min(0.667,0.75), so
		// about 0.833.
		float fRatio = (Mathf.Min(Screen.width/480f, Screen.height/320f)-1f)/2f + 1f;

		
		goAnchorBottom.transform.localScale = new Vector3(fRatio, fRatio, fRatio);
		goAnchorCenter.transform.localScale = new Vector3(fRatio, fRatio, fRatio);
		goAnchorTopLeft.transform.localScale = new Vector3(fRatio, fRatio, fRatio);
		goAnchorTopRight.transform.localScale = new Vector3(fRatio, fRatio, fRatio);
		goAnchorCouponList.transform.localScale = new Vector3(fRatio, fRatio, fRatio);
		goAnchorDungeonList.transform.localScale = new Vector3(fRatio, fRatio, fRatio);
		goAnchorpvpList.transform.localScale = new Vector3(fRatio, fRatio, fRatio);
		goAnchorpvpHistoryList.transform.localScale = new Vector3(fRatio, fRatio, fRatio);


		Application.targetFrameRate = 1000;
		
		// GameUIManager sets up its UI objects before any data is loaded.
		yield return StartCoroutine(GameUIManager.GetInstance.SetUIObject());

        // The full data download runs only while UserInfoManager.bFirst is true. The flag is set
        // to false near the end of Start, so later visits to the menu take the shorter else
        // branch.
        if (UserInfoManager.GetInstance.bFirst) {
            Debug.Log(1);
			// Shows the percentage after each step. For step 1, 1*0.05882353*100 is about 5.88235,
			// and Substring(0,4) gives "5.88". For step 10, the value is 58.82 and the label shows
			// "58.8".
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(1 * 0.05882353f) * 100).Substring(0, 4) + "%";

            yield return StartCoroutine(UserInfoNetwork.GetMomAndPop());
            Debug.Log(2);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(2 * 0.05882353f) * 100).Substring(0, 4) + "%";

            yield return StartCoroutine(UserInfoNetwork.ConvertMomAndPop());
            Debug.Log(3);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(3 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine (UserInfoNetwork.ReceiveMyCouponList ());
            Debug.Log(4);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(4 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine (UserInfoNetwork.ReceiveAllCouponList ());
            Debug.Log(5);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(5 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceiveAllSword());
            Debug.Log(6);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(6 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceiveAllIngredient());
            Debug.Log(7);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(7 * 0.05882353f) * 100).Substring(0, 4) + "%";

            yield return StartCoroutine(UserInfoNetwork.ReceiveExpTable());
            Debug.Log(8);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(8 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceiveAccountInfo());            
            if(Application.platform == RuntimePlatform.Android)
                NativeInterface.ShowAds(1);
            Debug.Log(9);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(9 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceiveGameSword());
            Debug.Log(10);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(10 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceivePurchasableCharacters ());
            Debug.Log(11);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(11 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceiveUserCharacter ());
            if (Application.platform == RuntimePlatform.Android)
                NativeInterface.LoadInterstitialAd();
            Debug.Log(12);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(12 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceiveAllNPCList());
            Debug.Log(13);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(13 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.ReceiveAllDungeonList());
            Debug.Log(14);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(14 * 0.05882353f) * 100).Substring(0, 4) + "%";

			yield return StartCoroutine(UserInfoNetwork.GetPVPHistory() );
            Debug.Log(15);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(15 * 0.05882353f) * 100).Substring(0, 4) + "%";
			
			yield return StartCoroutine(UserInfoNetwork.GetPVPList() );
            Debug.Log(16);
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(16 * 0.05882353f) * 100).Substring(0, 4) + "%";

            // The inventory and Tapjoy gem steps run without their own progress update. The label
            // then jumps to the final value.
            yield return StartCoroutine(UserInfoNetwork.GetInventoryWeapon());

            yield return StartCoroutine(UserInfoNetwork.SetTapjoyGems());  
                
            if (Application.platform == RuntimePlatform.Android)
                TapjoyPlugin.GetFullScreenAdWithCurrencyID("YOUR_TAPJOY_CURRENCY_ID");     // tapjoy full ad
            Debug.Log(17);
			// The final step shows 1*100 = "100", trimmed to three characters, so the label reads
			// "LOADING 100%".
			goLoadingLabel.GetComponent<UILabel>().text = "LOADING " + Convert.ToString(Convert.ToDouble(1f) * 100).Substring(0, 3) + "%";

            // Account info after PVP, server time, protection status and recharging time are
            // fetched last. Later code reads dtServerTime, dtProtectEndTime and dtRechargingTime
            // from them.
            yield return StartCoroutine( UserInfoNetwork.ReceiveAccountInfoAfterPVP() );

            yield return StartCoroutine(UserInfoNetwork.GetServerTime());         

			yield return StartCoroutine(UserInfoNetwork.GetProtectionStatus() );

			yield return StartCoroutine(UserInfoNetwork.GetRechargingTime () );
        }
        else
        {
			// On repeat visits, PVP history and account data are refreshed. The history list is
			// also rebuilt here, and it is built again further down.
			yield return StartCoroutine(UserInfoNetwork.GetPVPHistory() );

			yield return StartCoroutine(CreatePvpHistoryList(0) );
            yield return StartCoroutine(UserInfoNetwork.ReceiveAccountInfoAfterPVP());

            yield return StartCoroutine(UserInfoNetwork.SetTapjoyGems());

			yield return StartCoroutine(UserInfoNetwork.GetProtectionStatus() );

			yield return StartCoroutine(UserInfoNetwork.GetServerTime() );

            yield return StartCoroutine(UserInfoNetwork.GetRechargingTime());
        }


        // Sound is set up and the main music mute state is applied. The sound button shows
        // "mute_click" when muted and "mute2" otherwise.
        SoundManager.GetInstance.Init();
		GameObject.Find("MainMusic(Clone)").GetComponent<AudioSource>().mute = UserInfoManager.GetInstance.bMute;

		GameObject goSoundButton = GameObject.Find("SoundButton");
		if( UserInfoManager.GetInstance.bMute == true  ) {
			goSoundButton.GetComponentInChildren<UISlicedSprite>().spriteName = "mute_click";
		}
		else {
			goSoundButton.GetComponentInChildren<UISlicedSprite>().spriteName = "mute2";
		}

        // Puts the player's current sword at the Cube's position and fills the sword, gold and gem
        // labels from the data loaded above.
        SwordManager.GetInstance.ShowSword( UserInfoManager.GetInstance.userInfo.MySword, goCube.transform.position);
        ULSwordLabel.text = "Last result: \n " + UserInfoManager.GetInstance.userInfo.MySword.szSwordName;
        ULUsergold.text = UserInfoManager.GetInstance.userInfo.nGold.ToString();
        ULUsergem.text = UserInfoManager.GetInstance.nGem.ToString();

        // Builds the coupon list, then springs its draggable panel 10 units down from the grid
        // parent's current position at strength 8.
        CreateCouponlist();

        UIDraggablePanel DraggablePanel = GameObject.Find("CouponListGrid").transform.parent.GetComponent<UIDraggablePanel>();
        SpringPanel.Begin(DraggablePanel.gameObject, GameObject.Find("CouponListGrid").transform.parent.localPosition + new Vector3(0, -10, 0), 8.0f);

        ShowMyCoupon();

		// The dungeon and PVP lists reset to page 0 and are built from the first ten entries.
		GameDataManager.GetInstance.nCurrentDungeonListPage = 0;
		CreateDungeonList(0);

		GameDataManager.GetInstance.nCurrentpvpListPage = 0;
		CreatePvpList(0);

		yield return StartCoroutine(CreatePvpHistoryList(0));

		showPVPHistoryWindow();

        // Only the clip height changes, scaled by screen height against 320. A 640-pixel-high
        // screen gives 2 * 452.09 = 904.18.
        UIScroll.clipRange = new Vector4(UIScroll.clipRange.x, UIScroll.clipRange.y, UIScroll.clipRange.z, (Screen.height / 320.0f) * 452.09f);


		// The recharge check runs only when gold is below 100.
		if( UserInfoManager.GetInstance.userInfo.nGold < 100) {
			// The recharge is still cooling down if dtRechargingTime plus 30 minutes is later than
			// server time. In that case the shop popup camera is enabled and ads are hidden.
			// Otherwise gold is reset to 100 below.
			if( UserInfoManager.GetInstance.dtRechargingTime.AddMinutes(30) > GameDataManager.GetInstance.dtServerTime) {
				
				Singleton<AndroidGoogleAnalytics>.Instance.SendView("FreeChargeShop");

				// 충전이 남대서 상점창으로 이동
				GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled = true;
				GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled = true;
                NativeInterface.HideAds();
			}
			else {
				// Gold is set back to 100 and the label is updated. The new value and a fresh
				// recharging time are then sent to the server in that order.
				UserInfoManager.GetInstance.userInfo.nGold = 100;
				ULUsergold.text = UserInfoManager.GetInstance.userInfo.nGold.ToString();
				if( Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "골드가 거의 다 떨어졌습니다. \n 100 골드로 다시 충전되었습니다.");
				}
                else {
                    MessageBoxManager.GetInstance.Show(MBStyle.OK, "You went bankruptcy , \n Here are 100 golds for a new start");
                }

				yield return StartCoroutine(UserInfoNetwork.UpdateUserInfo());

				yield return StartCoroutine(UserInfoNetwork.SetRechargingTime());

				// Players under level 10 who just received the recharge also see the rating
				// prompt.
				if( UserInfoManager.GetInstance.userInfo.nLevel < 10 ) {
					RatingManager.GetInstance.Show();
				}
			}
		}

		// Hides the loading logo once all data is loaded and every list is built.
		GameObject.Find("LoadingBG").SendMessage("HideLogo");

		// Players at level 2 or above get the tutorial pointer on the object named "100003". Lower
		// levels get it on StartButton. The Korean text is chosen by system language or by the
		// saved language setting.
		if( UserInfoManager.GetInstance.userInfo.nLevel >= 2) {
			if( Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				TutorialManager.GetInstance.Show(GameObject.Find("100003"), "쿠폰을 신청하세요");
			}
            else {
				TutorialManager.GetInstance.Show(GameObject.Find("100003"), "Claime a coupon");
            }
		}
		else {
			if( Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				TutorialManager.GetInstance.Show(GameObject.Find("StartButton"), "시작하려면 \n 이곳을 누르세요");
			}
            else {
                TutorialManager.GetInstance.Show(GameObject.Find("StartButton"), "Touch here \n to start");
            }
		}

		// Clearing bFirst makes the next visit take the shorter refresh path.
		UserInfoManager.GetInstance.bFirst = false;

        ShowProtectionIcon();

		// Setting this last lets Update start the countdown only after ShowProtectionIcon has
		// assigned labelProtectedTime and tsValidtime.
		bCompleteLoad = true;
        yield return true;
    }
	
    /// <summary>
    /// Works out the remaining protection time as the protection end minus server time. A negative
    /// span hides the icon. Otherwise the icon is shown and the label gets hours, minutes and
    /// seconds in the form 05h:07m:09s.
    /// </summary>
    public void ShowProtectionIcon()
    {
        labelProtectedTime = goProtectedIcon.transform.FindChild("Label").GetComponent<UILabel>();
        tsValidtime = GameDataManager.GetInstance.dtProtectEndTime - GameDataManager.GetInstance.dtServerTime;

        if (tsValidtime.TotalSeconds < 0)
        {
            goProtectedIcon.SetActive(false);
        }
        else
        {
            if(false == goProtectedIcon.activeSelf)
            {
                goProtectedIcon.SetActive(true);
            }
            // Only the Hours component of the span goes into the label, not the total hours.
            labelProtectedTime.text = String.Format("{0:D2}h:{1:D2}m:{2:D2}s", tsValidtime.Hours , tsValidtime.Minutes, tsValidtime.Seconds);
        }
    }
    /// <summary>
    /// Remaining protection time as of the last ShowProtectionIcon call. Update subtracts elapsed
    /// time from this value instead of changing it.
    /// </summary>
    TimeSpan tsValidtime;
    /// <summary>
    /// Each frame, subtracts TimeManager.fAccumeTime seconds from the stored span and redraws the
    /// label. The icon is hidden once the result drops below zero. If the icon is inactive or
    /// loading has not finished, Update does nothing.
    /// </summary>
    void Update()
    {
        if (bCompleteLoad && goProtectedIcon != null && true == goProtectedIcon.activeSelf)
        {
            labelProtectedTime.text = String.Format("{0:D2}h:{1:D2}m:{2:D2}s", tsValidtime.Add(-TimeSpan.FromSeconds(TimeManager.fAccumeTime)).Hours, tsValidtime.Add(-TimeSpan.FromSeconds(TimeManager.fAccumeTime)).Minutes, tsValidtime.Add(-TimeSpan.FromSeconds(TimeManager.fAccumeTime)).Seconds);
            if (tsValidtime.Add(-TimeSpan.FromSeconds(TimeManager.fAccumeTime)).TotalSeconds < 0)
            {
                goProtectedIcon.SetActive(false);
            }
        }
    }
	/// <summary>
	/// Opens the dungeon list by enabling its camera and its input camera, and moves the ads.
	/// </summary>
	public void showDungeonListWindow()
	{
		NativeInterface.MoveAds(2);
		GameObject.Find("DungeonListCamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("DungeonListCamera").GetComponent<UICamera>().enabled = true;
	}
	public void showPVPListWindow()
	{
		NativeInterface.MoveAds(2);

		GameObject.Find("pvpListCamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("pvpListCamera").GetComponent<UICamera>().enabled = true;
	}
	/// <summary>
	/// Opens the history window only when the history grid has at least one row. With an empty
	/// history, this method returns before moving ads or enabling the camera.
	/// </summary>
	public void showPVPHistoryWindow()
	{
		GameObject pvpHistoryGrid = GameObject.Find("pvpHistoryUIGrid");
		if (pvpHistoryGrid.transform.childCount == 0)
			return;


		NativeInterface.MoveAds(2);
		GameObject.Find("PVPHistoryListCamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("PVPHistoryListCamera").GetComponent<UICamera>().enabled = true;
	}
	/// <summary>
	/// Creates one row per entry in GameDataManager.ListCoupon under CouponListGrid. The prefab
	/// depends on CouponType: "googleplay" and "munhwa" have their own prefabs, and everything else
	/// uses Item.
	/// </summary>
	private void CreateCouponlist()
	{
		GameObject goCoupontGrid = GameObject.Find("CouponListGrid");
		// Counts skipped coupons so the remaining rows close up. For example, with [amazon, munhwa
		// skipped, googleplay], the rows sit at y = 0 and 110*(2-1) = 110.
		int nSkipNum = 0;
		for( int i = 0; i < GameDataManager.GetInstance.ListCoupon.Count; ++i) {
			GameObject goCoupon; 			
			if( GameDataManager.GetInstance.ListCoupon[i].CouponType == "amazon") {
				goCoupon = Instantiate(Resources.Load("Prefab/Item") as GameObject) as GameObject;
            } else if ( GameDataManager.GetInstance.ListCoupon[i].CouponType == "googleplay") {
				goCoupon = Instantiate(Resources.Load("Prefab/GooglePlay") as GameObject) as GameObject;
            } else if ( GameDataManager.GetInstance.ListCoupon[i].CouponType == "munhwa") {
                // A "munhwa" coupon is shown only for Korean users. For others no object is
                // created and nSkipNum increases.
                if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
                    goCoupon = Instantiate(Resources.Load("Prefab/MunHwaItem") as GameObject) as GameObject;
                }
                else {
                    
                    goCoupon = null;
                    nSkipNum++;
                }
            } else {
				goCoupon = Instantiate(Resources.Load("Prefab/Item") as GameObject) as GameObject;
			}
			
			if( null != goCoupon ) {
				goCoupon.name = GameDataManager.GetInstance.ListCoupon[i].CouponID.ToString();

				goCoupon.transform.FindChild("UILabelGold").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListCoupon[i].GoldCost.ToString();
				
				goCoupon.transform.parent = goCoupontGrid.transform;
				// Rows are placed 110 units apart, counted from the row's index after skipped
				// entries are removed.
				goCoupon.transform.localPosition = new Vector3(0, (110 * (i - nSkipNum)), 0);
				goCoupon.transform.localScale = new Vector3(1.25f, 0.75f, 1f);

				if( GameDataManager.GetInstance.ListCoupon[i].CouponType == "amazon") {
					goCoupon.transform.FindChild("UILabelDollar").GetComponent<UILabel>().text = "$" + GameDataManager.GetInstance.ListCoupon[i].DollarValue.ToString();
				}
				else if( GameDataManager.GetInstance.ListCoupon[i].CouponType == "munhwa") {
					// For "munhwa", the value gets "000" appended, so a DollarValue of 5 shows
					// "5000". Amazon and Google Play values get a "$" prefix, and Google Play's
					// label is also turned white.
					goCoupon.transform.FindChild("UILabelDollar").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListCoupon[i].DollarValue.ToString() + "000";
                }
				else if( GameDataManager.GetInstance.ListCoupon[i].CouponType == "googleplay") {
					UILabel ULvalue = goCoupon.transform.FindChild("UILabelDollar").GetComponent<UILabel>();
					ULvalue.color = Color.white; 
					ULvalue.text = "$" + GameDataManager.GetInstance.ListCoupon[i].DollarValue.ToString();
				}
            }
		}
	}


	
	/// <summary>
	/// Rebuilds the dungeon grid with one page of up to ten dungeons, starting at StartIndex*10. It
	/// then resets the scroll view's local y to 0 with clipping repositioned.
	/// </summary>
	public void CreateDungeonList( int StartIndex )
	{
		int nPage = StartIndex;

		
		GameObject goDungeonGrid = GameObject.Find("DungeonUIGrid");
		GameObject goDungeonScrollView = GameObject.Find("DungeonUIPanelScrollView");

		

		// Destroys the rows from the previous page before building new ones.
		for( int i = 0; i < goDungeonGrid.transform.childCount; ++i) {
			Destroy(goDungeonGrid.transform.GetChild(i).gameObject);
		}
		
		// The upper bound is capped at the list length. With 23 dungeons, page 2 shows indices 20
		// to 22.
		for( int i = StartIndex * 10; i <  Mathf.Min(GameDataManager.GetInstance.ListAllDungeon.Count, StartIndex * 10 + 10); ++i) {
			
			GameObject goTemp = null;

			// A dungeon above the player's level gets a LockList row reading "Level N Required".
			// This check runs before the cleared-dungeon check, so a dungeon that fails both shows
			// the level message.
			if( UserInfoManager.GetInstance.userInfo.nLevel < GameDataManager.GetInstance.ListAllDungeon[i].nLevelLimit ) {
				// 레벨 제한이 걸림
				goTemp = Instantiate(Resources.Load("Prefab/LockList") as GameObject) as GameObject;
				// Rows step down 50 units from y = 90. The first row on a page sits at 90 and the
				// tenth at 90 - 450 = -360.
				goTemp.transform.parent = goDungeonGrid.transform;
				goTemp.transform.localPosition = new Vector3(0, 90 + (-50 * ( i - (nPage*10))), 0);
				goTemp.transform.localScale = new Vector3(1f, 1f, 0.5f);

				goTemp.transform.FindChild("LevelLimit").GetComponent<UILabel>().text = "Level " + GameDataManager.GetInstance.ListAllDungeon[i].nLevelLimit + " Required";
				goTemp.transform.FindChild("MaxReward").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListAllDungeon[i].nGemReward.ToString();
				// The minimum reward is fMinGemRate times nGemReward, converted with
				// Convert.ToInt32. For example, 0.4 * 50 shows 20.
				goTemp.transform.FindChild("MinReward").GetComponent<UILabel>().text = Convert.ToInt32(GameDataManager.GetInstance.ListAllDungeon[i].fMinGemRate * (float) GameDataManager.GetInstance.ListAllDungeon[i].nGemReward).ToString();
			}
			else if( GameDataManager.GetInstance.ListAllDungeon[i].nDungeonID > GameDataManager.GetInstance.nFarestClearDungeon + 1 ) {
				// 잠겨진 던젼
				goTemp = Instantiate(Resources.Load("Prefab/LockList") as GameObject) as GameObject;
				// A dungeon whose ID is more than one past nFarestClearDungeon gets a LockList row
				// reading "Locked". If the farthest clear is 4, dungeon 5 stays open and dungeon 6
				// is locked.
				goTemp.transform.parent = goDungeonGrid.transform;
				goTemp.transform.localPosition = new Vector3(0, 90 + (-50 * ( i - (nPage*10))), 0);
				goTemp.transform.localScale = new Vector3(1f, 1f, 0.5f);

				goTemp.transform.FindChild("LevelLimit").GetComponent<UILabel>().text = "Locked";
				goTemp.transform.FindChild("MaxReward").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListAllDungeon[i].nGemReward.ToString();
				goTemp.transform.FindChild("MinReward").GetComponent<UILabel>().text = Convert.ToInt32(GameDataManager.GetInstance.ListAllDungeon[i].fMinGemRate * (float) GameDataManager.GetInstance.ListAllDungeon[i].nGemReward).ToString();
			}
			else {
				// An open dungeon gets a Dungeonlist row showing its title, level and cost.
				goTemp = Instantiate(Resources.Load("Prefab/Dungeonlist") as GameObject) as GameObject;
				goTemp.transform.parent = goDungeonGrid.transform;
				goTemp.transform.localPosition = new Vector3(0, 90 + (-50 * ( i - (nPage*10))), 0);
				goTemp.transform.localScale = new Vector3(1f, 1f, 0.5f);
				
				// The row is named after its dungeon ID, so the row's object name carries that ID.
				// Locked rows keep their default name.
				goTemp.name = GameDataManager.GetInstance.ListAllDungeon[i].nDungeonID.ToString();
				goTemp.transform.FindChild("dungeonTitle").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListAllDungeon[i].szDungeonName;
				goTemp.transform.FindChild("Level").GetComponent<UILabel>().text = "Level " + GameDataManager.GetInstance.ListAllDungeon[i].nDungeonLevel.ToString() + ". ";
				goTemp.transform.FindChild("StartBtn").transform.FindChild("CostLabel").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListAllDungeon[i].nDungeonCost.ToString();
				goTemp.transform.FindChild("MaxReward").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListAllDungeon[i].nGemReward.ToString();
				goTemp.transform.FindChild("MinReward").GetComponent<UILabel>().text = Convert.ToInt32(GameDataManager.GetInstance.ListAllDungeon[i].fMinGemRate * (float) GameDataManager.GetInstance.ListAllDungeon[i].nGemReward).ToString();
			}
			
		}
		
		// Resets the scroll view to local y 0, keeping x and z. Setting repositionClipping lets
		// the draggable panel adjust its clipping to the new contents.
		Vector3 vecTemp = new Vector3( goDungeonScrollView.transform.localPosition.x, 0, goDungeonScrollView.transform.localPosition.z);
		goDungeonScrollView.GetComponent<UIDraggablePanel>().repositionClipping = true;
		goDungeonScrollView.transform.localPosition = vecTemp;
	}

	/// <summary>
	/// Filter for ListAllPVP. It keeps an entry only if its UDID is neither the player's own nor
	/// the current PVP opponent's.
	/// </summary>
	private bool FindEnermy( PVPInfo pvpInfo )
	{
		Debug.Log("현재적" + GameDataManager.GetInstance.szCurrentPvpOpponent);
		Debug.Log("검사 대상" + pvpInfo.szUDID);

		if( pvpInfo.szUDID != UserInfoManager.GetInstance.szUDID ) {
			if( pvpInfo.szUDID != GameDataManager.GetInstance.szCurrentPvpOpponent ) {
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Rebuilds one page of up to ten PVP opponents, using the same layout and scroll reset as the
	/// dungeon list.
	/// </summary>
	public void CreatePvpList( int StartIndex )
	{
		// ListAllPVP itself is replaced with the filtered list. Entries for the player and the
		// current opponent are removed for good, not just hidden on this page.
		GameDataManager.GetInstance.ListAllPVP = GameDataManager.GetInstance.ListAllPVP.FindAll(FindEnermy);

		int nPage = StartIndex;

		GameObject goPvpGrid = GameObject.Find("pvpUIGrid");
		GameObject goPvpScrollView = GameObject.Find("pvpPanelScrollView");

		for( int i = 0; i < goPvpGrid.transform.childCount; ++i) {
			Destroy(goPvpGrid.transform.GetChild(i).gameObject);
		}

		for( int i = StartIndex * 10; i < Mathf.Min(GameDataManager.GetInstance.ListAllPVP.Count, StartIndex * 10 + 10); ++i) {

			GameObject goTemp = null;

			goTemp = Instantiate(Resources.Load("Prefab/pvplist") as GameObject) as GameObject;
			goTemp.transform.parent = goPvpGrid.transform;
			goTemp.transform.localPosition = new Vector3(0, 90 + (-50 * ( i - (nPage*10))), 0);
			goTemp.transform.localScale = new Vector3(1f, 1f, 0.5f);

			// Each row is named after the opponent's UDID, so the row's object name carries that
			// ID.
			goTemp.name = GameDataManager.GetInstance.ListAllPVP[i].szUDID.ToString();
			goTemp.transform.FindChild("pvpTitle").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListAllPVP[i].nLevel.ToString() + " Level " + GameDataManager.GetInstance.ListAllPVP[i].szName;
			// The cost is 0.3 * nGold / 200, converted to an integer and never below 1. For
			// example, 2000 gold costs 3, and 100 gold gives 0.15, which becomes 0 and then 1.
			goTemp.transform.FindChild("pvpStartBtn").transform.FindChild("CostLabel").GetComponent<UILabel>().text = Convert.ToString(Mathf.Max(Convert.ToInt32(GameDataManager.GetInstance.ListAllPVP[i].nGold * 0.3f / 200f), 1));
			// Rewards are based on gold above 500. For example, 2000 gold shows (2000 - 500) * 0.3
			// = 450 as the maximum and 150 as the minimum.
			goTemp.transform.FindChild("MaxReward").GetComponent<UILabel>().text = Convert.ToString((GameDataManager.GetInstance.ListAllPVP[i].nGold - 500) * 0.3f);
			goTemp.transform.FindChild("MinReward").GetComponent<UILabel>().text = Convert.ToString((GameDataManager.GetInstance.ListAllPVP[i].nGold - 500) * 0.1f);

			// The shield icon stays visible only while dtAffectedtime plus nItemHour hours is
			// still at or after server time.
			if( GameDataManager.GetInstance.ListAllPVP[i].dtAffectedtime.AddHours(Convert.ToDouble(GameDataManager.GetInstance.ListAllPVP[i].nItemHour)) < GameDataManager.GetInstance.dtServerTime ) {
				goTemp.transform.FindChild("ShieldIcon").gameObject.SetActive(false);
			}
		}

		Vector3 vecTemp = new Vector3( goPvpScrollView.transform.localPosition.x, 0, goPvpScrollView.transform.localPosition.z);
		goPvpScrollView.GetComponent<UIDraggablePanel>().repositionClipping = true;
		goPvpScrollView.transform.localPosition = vecTemp;
	}

    /// <summary>
    /// Rebuilds one page of up to ten entries from listWhoAttackMe under pvpHistoryUIGrid. All the
    /// work happens before the single yield at the end, so a caller waiting on it resumes after one
    /// step.
    /// </summary>
    public IEnumerator CreatePvpHistoryList(int StartIndex)
    {
		int nPage = StartIndex;

		GameObject goPVPParent = GameObject.Find("pvpHistoryUIGrid");
		GameObject goPVPUIPanelScrollView = GameObject.Find("pvpHistoryPanelScrollView");

		for( int i = 0; i < goPVPParent.transform.childCount; ++i) {
			Debug.Log(goPVPParent.transform.childCount);
			Destroy(goPVPParent.transform.GetChild(i).gameObject);
		}

		// Rows use the same spacing as the other lists: 50 units apart, starting at y = 90.
		for( int k = StartIndex * 10; k < Mathf.Min(GameDataManager.GetInstance.listWhoAttackMe.Count, StartIndex * 10 + 10); ++k) {

			GameObject goPvpContent = null;
			UILabel LabelComment = null;

			goPvpContent = Instantiate(Resources.Load("Prefab/pvpHistorylist") as GameObject) as GameObject;
			goPvpContent.transform.parent = goPVPParent.transform;
			goPvpContent.transform.localPosition = new Vector3(0, 90 + (-50 * ( k - (nPage*10))), 0);
			goPvpContent.transform.localScale = new Vector3(1f, 1f, 0.5f);

			goPvpContent.name = GameDataManager.GetInstance.listWhoAttackMe[k].szAttackerID;

			// Korean users get the Nanum20 font at scale 12 and Korean text. Others get English
			// text in the prefab's own font.
			if( Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				LabelComment = goPvpContent.transform.FindChild("pvpTitle").GetComponent<UILabel>();
				LabelComment.font = Resources.Load("Fonts/Nanum20", typeof(UIFont)) as UIFont;
				LabelComment.transform.localScale = new Vector3(12f, 12f, 1f);
				// Only the first five characters of the attacker ID are shown. "abcdefgh" becomes
				// "abcde", and shorter IDs are kept whole because of the Min.
				LabelComment.text = "다른 사용자(" + GameDataManager.GetInstance.listWhoAttackMe[k].szAttackerID.Substring(0, Mathf.Min(5, GameDataManager.GetInstance.listWhoAttackMe[k].szAttackerID.Length)) + ")가 " + GameDataManager.GetInstance.listWhoAttackMe[k].nGameMoney + " 골드를 강탈하였습니다.";
			}
			else {
				goPvpContent.transform.FindChild("pvpTitle").GetComponent<UILabel>().text = "Player name (" + GameDataManager.GetInstance.listWhoAttackMe[k].szAttackerID.Substring(0, Mathf.Min(5, GameDataManager.GetInstance.listWhoAttackMe[k].szAttackerID.Length)) + ") took " + GameDataManager.GetInstance.listWhoAttackMe[k].nGameMoney + " golds from you";
			}

			goPvpContent.transform.FindChild("pvpHistoryStartBtn").transform.FindChild("CostLabel").GetComponent<UILabel>().text = "Free";
			goPvpContent.transform.FindChild("pvpHistoryStartBtn").transform.FindChild("CostXLabel").gameObject.SetActive(false);
			goPvpContent.transform.FindChild("pvpHistoryStartBtn").transform.FindChild("CostIcon").GetComponent<UISprite>().spriteName = "Icon_Coin_New";
			// Every history row offers a free counterattack. Its reward is 70 percent of the gold
			// taken, converted to an integer, so 100 gold taken shows 70.
			goPvpContent.transform.FindChild("MaxReward").GetComponent<UILabel>().text = Convert.ToString(Convert.ToInt32(GameDataManager.GetInstance.listWhoAttackMe[k].nGameMoney * 0.7f));
			// The entry's nID is stored in the row's hidden ID label, which keeps it with the row.
			goPvpContent.transform.FindChild("ID").GetComponent<UILabel>().text = GameDataManager.GetInstance.listWhoAttackMe[k].nID.ToString();
		}

		Vector3 temp = new Vector3( goPVPUIPanelScrollView.transform.localPosition.x, 0, goPVPUIPanelScrollView.transform.localPosition.z);
		goPVPUIPanelScrollView.GetComponent<UIDraggablePanel>().repositionClipping = true;
		goPVPUIPanelScrollView.transform.localPosition = temp;

        yield return true;
    }
	/// <summary>
	/// Rebuilds the player's claimed coupons under MyCouponUIGrid and then asks UIGrid to lay them
	/// out.
	/// </summary>
	public void ShowMyCoupon()
	{
        //유저 쿠폰 리스트를 보여준다.
        GameObject Cupongrid = GameObject.Find("MyCouponUIGrid");

		for( int i = 0; i < Cupongrid.transform.childCount; ++i) {
			Destroy(Cupongrid.transform.GetChild(i).gameObject);
		}

		for( int i = 0; i < GameDataManager.GetInstance.ListMycoupon.Count; i++)
		{
			GameObject MyCouponItem = null; 
			// Only "amazon" and "munhwa" coupons get a row. Any other type is left out, while its
			// index still counts toward the positions below.
			if( GameDataManager.GetInstance.ListMycoupon[i].CouponType == "amazon") {
				MyCouponItem = Instantiate(Resources.Load("Prefab/MyCoupon") as GameObject) as GameObject;
            } else if ( GameDataManager.GetInstance.ListMycoupon[i].CouponType == "munhwa") {
                MyCouponItem = Instantiate(Resources.Load("Prefab/MyCouponMunhwa") as GameObject) as GameObject;
            } else {
                MyCouponItem = null;
			}
			
			if( null != MyCouponItem ) {
				MyCouponItem.transform.parent = Cupongrid.transform;
				// Rows start 80 units apart by list index. The UIGrid Reposition call at the end
				// rearranges them.
				MyCouponItem.transform.localPosition = new Vector3(0, (80 * i) , 0);
				MyCouponItem.transform.localScale = new Vector3(1, 1, 0.5f);

				// Appending the index to the coupon ID keeps row names distinct when the same
				// coupon is claimed more than once. For example, "12_0" and "12_3".
				MyCouponItem.name = GameDataManager.GetInstance.ListMycoupon[i].CouponID.ToString() + '_' + i.ToString();
				if( GameDataManager.GetInstance.ListMycoupon[i].CouponType == "munhwa") {
					// "munhwa" values get "000" appended, as in the coupon list. Other types get a
					// "$" prefix.
					MyCouponItem.transform.FindChild("UILabel").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListMycoupon[i].DollarValue.ToString() + "000";
				}
                else {
					MyCouponItem.transform.FindChild("UILabel").GetComponent<UILabel>().text = "$" + GameDataManager.GetInstance.ListMycoupon[i].DollarValue.ToString();
                }
                
				MyCouponItem.transform.FindChild("CouponNumber").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListMycoupon[i].couponNo.ToString();
				// The claim date is shown followed by "(GMT)".
				MyCouponItem.transform.FindChild("Date").GetComponent<UILabel>().text = GameDataManager.GetInstance.ListMycoupon[i].ClaimDate.ToString() + "(GMT)";

			}
		}
		// Lays out the grid's children after all rows have been added.
		Cupongrid.GetComponent<UIGrid>().Reposition();
	}
}
