/*
 * Runs the sword-crafting screen: Awake caches scene objects and fills the gold, level, exp and
 * cost labels, and Start scales the UI anchors and waits for GameUIManager to build the UI.
 * StartEnchanting creates a sword from the chosen ingredient and charges its price. EnchantFurther
 * then takes repeated hits, paid in gold or tap points, that either raise the bonus success rate
 * or, once the progress bar's required hit count is reached, have the sword remade and possibly
 * chained into SpecialEnchant. ArmSword keeps the sword and FinishEnchanting sells it, and both
 * reset the screen. State is shared through the player data in UserInfoManager and this object's
 * hit count, bonus rate and refine cost, and UpdateCraftInfo redraws the labels from that state
 * after each step before resetting the bonus rate and cost.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Xml.Serialization;
using SA.Pattern;
using System;

public class CraftSystem : MonoBehaviour {
    /// <summary>
    /// Gold charged for each normal hit in EnchantFurther. It starts at 1 and is set back to 1 by
    /// ArmSword, FinishEnchanting and UpdateCraftInfo; only the parameterless AddSuccessRate grows
    /// it.
    /// </summary>
    public int nRefineCost;
    /// <summary>
    /// Tap points spent for each better hit; EnchantFurther refuses the hit when the balance is
    /// below this value or when the value is below 1.
    /// </summary>
    public int nBetterEnchantCost;

    /// <summary>
    /// True while StartEnchanting or EnchantFurther is running.
    /// </summary>
    public bool bEnchanting;

    /// <summary>
    /// True while ArmSword or FinishEnchanting is running.
    /// </summary>
    public bool bSelling;

    GameObject goSellingPrice;
    GameObject goUserGold;
    GameObject goUserLevel;
    GameObject goExpBar;
    GameObject goSwordPosition;

    public UILabel ULUsergem;
    public GameObject goCost;
    public GameObject goPopUP;
    public GameObject goSwordName;
    public GameObject goSwordInfo;
    public GameObject goNextProbNum;
    
    public GameObject goEnchantBtn;
    public GameObject goSellBtn;

    public GameObject goAnchorUIRight;
    public GameObject goAnchorUIBottom;
    public GameObject goAnchorUICenter;
    public GameObject AnchorUIBottomLeft;
    public GameObject goAnchorBottom;
    public GameObject goAnchorCenter;
    public GameObject goAnchorTopLeft;
    public GameObject goAnchorTopright;

    public GameObject goPrice;

    /// <summary>
    /// Level last shown on the level label; UpdateCraftInfo compares the player's level against it
    /// so the level-up message appears once per new level.
    /// </summary>
    public int nCurrentLevel;

    /// <summary>
    /// Extra success-rate percentage points earned by partial hits in the current cycle, shown
    /// after the base rate. Zero marks a fresh cycle, which is when EnchantFurther adds the
    /// ingredient bonus.
    /// </summary>
    public float fAddSuccessRate;
	/// <summary>
	/// Value of fAddSuccessRate just before the last ComputeAdditionalSuccessRate call, so the
	/// difference is the gain shown after a hit.
	/// </summary>
	public float fPreAddSuccessRate;
    public float fProgressBar;
    /// <summary>
    /// Hits taken toward the progress bar's nRequiredHit; set back to 0 once a full enchant
    /// resolves.
    /// </summary>
    public int nHit;

	public GameObject goShopCam;
	/// <summary>
	/// Kept as references because FinishEnchanting deactivates these buttons and GameObject.Find
	/// cannot return an inactive object, so UpdateCraftInfo relies on the stored reference to show
	/// them again.
	/// </summary>
	public GameObject goRestoreBtn;
	public GameObject goAdsRestoreBtn;


	/// <summary>
	/// Caches scene objects by name and fills every label from the stored player data; the lookups
	/// happen here while the objects are still active, since several are deactivated later.
	/// </summary>
	private void Awake(){
		goShopCam = GameObject.Find ("ShopCamera");
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			GameObject.Find ("IngredientB").GetComponentInChildren<UILabel> ().text = "비싼 재료를 선택하면 성공확률이 높습니다.";
		} else {
			GameObject.Find ("IngredientB").GetComponentInChildren<UILabel> ().text = "Better Material, Higher success rate";
		}
		nHit = 0;
		fProgressBar = 0;
		fAddSuccessRate = 0;
		nRefineCost = 1;
		nBetterEnchantCost = 1;
		// priceLabel is hidden right away; goPrice keeps the reference so StartEnchanting can
		// reactivate it, which a later Find could not do.
		goPrice = GameObject.Find ("priceLabel");
		goPrice.SetActive (false);
		goAnchorUIRight = GameObject.Find ("AnchorUIRight");
		goAnchorUIBottom = GameObject.Find ("AnchorUIBottom");
		goAnchorUICenter = GameObject.Find ("AnchorUICenter");
		AnchorUIBottomLeft = GameObject.Find ("AnchorUIBottomLeft");
		goAnchorBottom = GameObject.Find ("AnchorBottom");
		goAnchorCenter = GameObject.Find ("AnchorCenter");
		goAnchorTopLeft = GameObject.Find ("AnchorTopLeft");
		goAnchorTopright = GameObject.Find ("AnchorTopright");

		ULUsergem = GameObject.Find ("UserGem").transform.FindChild ("Label").GetComponent<UILabel>();
		ULUsergem.text = UserInfoManager.GetInstance.nGem.ToString ();

		// Starting point for level-up detection in UpdateCraftInfo.
		nCurrentLevel = UserInfoManager.GetInstance.userInfo.nLevel;
		goPopUP = GameObject.Find ("Enchanting");

		goSellingPrice = GameObject.Find ("SellPrice");
		goSellingPrice.GetComponentInChildren<UILabel> ().text = "? Gold";

		goSellBtn = GameObject.Find ("Sell");
		goEnchantBtn = GameObject.Find ("Enchant");

		goSwordName = GameObject.Find ("SwordName");
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			goSwordName.GetComponentInChildren<UILabel> ().text = "무기를 강화하는 중..";
		} else {
			goSwordName.GetComponentInChildren<UILabel> ().text = "Enchanting your sword..";
		}

		goSwordInfo = GameObject.Find ("NextProb");
		goSwordInfo.GetComponentInChildren<UILabel> ().text = string.Empty;

		goNextProbNum = GameObject.Find ("NextProbNum");
		goNextProbNum.GetComponentInChildren<UILabel> ().text = string.Empty;
		
		goUserGold = GameObject.Find ("UserGold");
		goUserGold.GetComponentInChildren<UILabel> ().text = UserInfoManager.GetInstance.userInfo.nGold.ToString ();

		goUserLevel = GameObject.Find ("UserLevel");
		goUserLevel.GetComponentInChildren<UILabel> ().text = "Level: " + UserInfoManager.GetInstance.userInfo.nLevel.ToString ();

		goExpBar = GameObject.Find ("ExpBar");
		// The bar shows progress between the current level's lower and upper exp thresholds. With
		// thresholds [0, 5, 12] and 7 exp, GetLevel returns 2 and the fill is (7 - 5) / (12 - 5),
		// about 0.29; at the level cap of 150 the bar is full.
		if (GetLevel () == 150) {
			goExpBar.GetComponentInChildren<UISlider> ().sliderValue = 1;
		} else {
			goExpBar.GetComponentInChildren<UISlider> ().sliderValue = ((float)UserInfoManager.GetInstance.userInfo.nExp - (float)GameDataManager.GetInstance.ListExp [GetLevel () - 1].nExp) / 
				((float)GameDataManager.GetInstance.ListExp [GetLevel ()].nExp - (float)GameDataManager.GetInstance.ListExp [GetLevel () - 1].nExp);
		}

		// Before any ingredient is chosen, the cost label shows the first ingredient's price.
		goCost = GameObject.Find ("Cost");
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			goCost.GetComponentInChildren<UILabel> ().text = "재료비:" + GameDataManager.GetInstance.ListAllIngredient [0].nPrice.ToString () + " 골드";
		} else
		    goCost.GetComponentInChildren<UILabel> ().text = "Cost:" + GameDataManager.GetInstance.ListAllIngredient [0].nPrice.ToString () + " Golds";
		goCost.GetComponentInChildren<UILabel> ().color = Color.white;

		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			// Mathf.Log is the natural logarithm, so Log(1) is 0 and the starting bonus reads 0%;
			// it is the same 0.9 * ln(ingredient) form that EnchantFurther uses below ingredient
			// 28.
			GameObject.Find ("MaterialBonusLabel").GetComponent<UILabel> ().text =
				"추가 확률\n " + (0.9f * Mathf.Log (1)).ToString () + "%";
		} else {
			GameObject.Find ("MaterialBonusLabel").GetComponent<UILabel> ().text =
				"Bonus\n " + (0.9f * Mathf.Log (1)).ToString () + "%";
		}
		// The cost turns red with an insufficient-gold note only when the price exceeds the
		// player's gold; equal gold is enough.
		if (GameDataManager.GetInstance.ListAllIngredient [0].nPrice > UserInfoManager.GetInstance.userInfo.nGold) {
			goCost.GetComponentInChildren<UILabel> ().color = Color.red;
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				goCost.GetComponentInChildren<UILabel> ().text += " 골드가 부족합니다.";
			} else {
				goCost.GetComponentInChildren<UILabel> ().text += " insufficient gold";
			}
		}
		
	}

	/// <summary>
	/// Runs as a coroutine so the second half of the setup waits for the UI objects to be created.
	/// </summary>
	IEnumerator Start () {
		goShopCam.GetComponent<Camera> ().enabled = false;
		goShopCam.GetComponent<UICamera> ().enabled = false;

        //인게임 사운드 초기화
        SoundManager.GetInstance.Init ();


        // Scales the UI by half of the amount the screen exceeds a 480 x 320 base, using the
        // tighter axis. A 960 x 640 screen gives min(2, 2) = 2 and a scale of 1.5; a 1280 x 720
        // screen gives min(2.67, 2.25) = 2.25 and 1.625; at the base size the scale is 1.
        float fRatio = (Mathf.Min (Screen.width / 480.0f, Screen.height / 320.0f) - 1.0f) / 2.0f + 1.0f;
		goAnchorUIRight.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);
		AnchorUIBottomLeft.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);
		goAnchorUICenter.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);
		goAnchorUIBottom.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);
		goAnchorBottom.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);
		goAnchorCenter.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);
		goAnchorTopLeft.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);
		goAnchorTopright.transform.localScale = new Vector3 (fRatio, fRatio, fRatio);


        // Everything after this waits until SetUIObject has finished, including the
        // goSwordPosition lookup that every later effect and sword placement uses.
        yield return StartCoroutine (GameUIManager.GetInstance.SetUIObject ()) ;


		goSwordPosition = GameObject.Find ("goSwordPosition");


        // The enchant popup starts hidden; SetActiveEnchantScreen opens it.
        goPopUP.SetActive (false);

       

		// Starts on the first ingredient in the list.
		IngredientManager.GetInstance.InitIngredient (GameDataManager.GetInstance.ListAllIngredient[ 0 ].nIngredientID);


		EffectManager.GetInstance.CreateEffect (0,  GlobalVariable.ParticleType.ConfusionBombEffect, 0.5f , 0.5f, 1, 0, new Vector3 (99999f, 99999f, 99999f));
		
		NativeInterface.MoveAds (2);

		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			TutorialManager.GetInstance.Show (GameObject.Find ("UpButton"), "재료를 고르세요");
		} else {
			TutorialManager.GetInstance.Show (GameObject.Find ("UpButton"), "Select a material");
		}
        
		// Applies the saved mute setting to the instantiated background music object.
		GameObject.Find ("MainMusic(Clone)").GetComponent<AudioSource>().mute = UserInfoManager.GetInstance.bMute;

    }

	void Update(){
		// GetKeyDown is true only on the frame the key goes down, so the scene change is requested
		// once per press.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			StartCoroutine (SBSceneManager.GetInstance.ChangePrevScene ());
		}
	}
    /// <summary>
    /// Opens the enchant popup; StartEnchanting waits on this before doing anything else.
    /// </summary>
    public IEnumerator SetActiveEnchantScreen(  ) {        
        goPopUP.SetActive(true);

        yield return true;
    }

    /// <summary>
    /// Crafts a new sword from the selected ingredient: opens the popup, plays the progress bar,
    /// creates and shows the sword, charges the ingredient's price, grants one exp, saves, then
    /// redraws.
    /// </summary>
    public IEnumerator StartEnchanting( ) {
        
        yield return StartCoroutine(SetActiveEnchantScreen( ));
        
        bEnchanting = true;
        yield return StartCoroutine (ProgressBarManager.goProgressBar.GetComponent<ProgressBarManager> ().ShowProgressBar (false));
        goPrice.SetActive (true);
        EffectManager.GetInstance.CreateEffect (0, GlobalVariable.ParticleType.ConfusionBombEffect, 0.01f, 0.01f, 3, 0, goSwordPosition.transform.position);

        // The new sword replaces MySword, which every later step reads.
        UserInfoManager.GetInstance.userInfo.MySword = IngredientManager.GetInstance.CreateSword (IngredientManager.GetInstance.nCurrentIngredient);
		
		SwordManager.GetInstance.ShowSword (UserInfoManager.GetInstance.userInfo.MySword, goSwordPosition.transform.position);
        

        // Ingredient numbers start at 1, so the price is read at nCurrentIngredient - 1;
        // ingredient 3 costs ListAllIngredient[2].nPrice.
        UserInfoManager.GetInstance.userInfo.nGold -= GameDataManager.GetInstance.ListAllIngredient [IngredientManager.GetInstance.nCurrentIngredient - 1].nPrice;
        // Exp stops growing at the level cap of 150.
        if (UserInfoManager.GetInstance.userInfo.nLevel < 150) {
            UserInfoManager.GetInstance.userInfo.nExp++;
        }
        // Called for its side effect: it writes the new level into userInfo before the save below.
        GetLevel( );
        yield return StartCoroutine(UserInfoNetwork.UpdateUserInfo( ));
        
        UpdateCraftInfo( );
		// From level 3 on, the tutorial points at the better-enchant button instead of the plain
		// one.
		if (UserInfoManager.GetInstance.userInfo.nLevel >= 3) {
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				TutorialManager.GetInstance.Show (GameObject.Find ("BetterEnchant"), "안전한 강화를 하세요");
			} else {
				TutorialManager.GetInstance.Show (GameObject.Find ("BetterEnchant"), "Enchant with higher \n success rate");
			}
		} else {
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				TutorialManager.GetInstance.Show (GameObject.Find ("Enchant"), "검을 더욱 강화하세요");
			} else {
				TutorialManager.GetInstance.Show (GameObject.Find ("Enchant"), "Enchant \n the sword further");
			}
		}
        bEnchanting = false;
    }

    

    /// <summary>
    /// Keeps the current sword: saves inventory and user data, hides the sword, resets the labels,
    /// bonus rate and refine cost, closes the popup, then asks about entering a dungeon.
    /// </summary>
    public IEnumerator ArmSword(  ) {
        bSelling = true;
        

        // Find reaches priceLabel only while it is active; goPrice holds the reference for
        // reactivating it later.
        GameObject.Find ("priceLabel").SetActive(false);
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "장착 중입니다...");
		} else {
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Wearing the weapon...");
		}

       

        // Inventory is saved before user info, and both finish before the sword is hidden.
        yield return StartCoroutine (UserInfoNetwork.SetInventory ());
        

        yield return StartCoroutine(UserInfoNetwork.UpdateUserInfo());
        
        
        
        SwordManager.GetInstance.HideSword ( UserInfoManager.GetInstance.userInfo.MySword );

       
        MessageBoxManager.GetInstance.Hide();

		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			goSwordName.GetComponentInChildren<UILabel>().text = "어떤 무기가 만들어질까...";
		} else {
			goSwordName.GetComponentInChildren<UILabel>().text = "Guess what you will get";
		}


		goSwordInfo.GetComponentInChildren<UILabel>().text = string.Empty;
		goNextProbNum.GetComponentInChildren<UILabel>().text = string.Empty;
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			GameObject.Find ("IngredientB").GetComponentInChildren<UILabel> ().text = "비싼 재료를 선택하면 성공확률이 높습니다.";
		} else {
			GameObject.Find ("IngredientB").GetComponentInChildren<UILabel> ().text = "Better Material, Higher success rate";
		}
        fAddSuccessRate = 0;
        nRefineCost = 1;

        // Button labels are reset only if the popup is still open; it is closed on the next step.
        if (goEnchantBtn != null && goPopUP.activeInHierarchy)
        {
            goEnchantBtn.GetComponentInChildren<UILabel>().text = "Enchant";
            goSellBtn.GetComponentInChildren<UILabel>().text = "Sell";
        }

        goPopUP.SetActive(false);
        
        // With the popup now closed, UpdateCraftInfo skips the sword name, rate and enchant button
        // labels and refreshes only price, gold, cost, exp and level.
        UpdateCraftInfo();
        bSelling = false;
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			// ShowDungeonlist is named as the callback on this object; the Korean prompt offers OK
			// and Cancel, the English one only OK.
			MessageBoxManager.GetInstance.Show(MBStyle.OK_Cancel, "던전을 탐험할 준비가 되었나?", gameObject, "ShowDungeonlist");
		} else {
			MessageBoxManager.GetInstance.Show(MBStyle.OK, "Are you ready to fight?", gameObject, "ShowDungeonlist");
		}
	}


	//검 팔기
	public IEnumerator FinishEnchanting( ) {
        // Sells the sword: hides both restore buttons, clears bPopUsed so the restore offer can
        // appear again for the next sword, credits the sword's price and reports it to analytics,
        // saves, then resets the screen the same way ArmSword does.
        bSelling = true;
        GameObject.Find ("priceLabel").SetActive(false);

		goRestoreBtn.SetActive (false);
		goAdsRestoreBtn.SetActive (false);
		GameDataManager.GetInstance.bPopUsed = false;

		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "가격을 책정 중입니다...");
		} else {
			MessageBoxManager.GetInstance.Show (MBStyle.Wait, "Negotiating price...");
		}
		
        // Gold is credited before the save, so UpdateUserInfo runs with the new total.
        UserInfoManager.GetInstance.userInfo.nGold += UserInfoManager.GetInstance.userInfo.MySword.nPrice;
        AndroidGoogleAnalytics.Instance.SendEvent( "CreateSword" , "Selling" , "Price" , UserInfoManager.GetInstance.userInfo.MySword.nPrice );

		goUserGold.GetComponentInChildren<UILabel> ().text = UserInfoManager.GetInstance.userInfo.nGold.ToString ();
        
        yield return StartCoroutine( UserInfoNetwork.UpdateUserInfo( ) );
       

        
        SwordManager.GetInstance.HideSword(UserInfoManager.GetInstance.userInfo.MySword);

        
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			goSwordName.GetComponentInChildren<UILabel>().text = "어떤 무기가 만들어질까...";
		} else {
			goSwordName.GetComponentInChildren<UILabel>().text = "Guess what you will get";
		}


		goSwordInfo.GetComponentInChildren<UILabel>().text = string.Empty;
		goNextProbNum.GetComponentInChildren<UILabel>().text = string.Empty;
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			GameObject.Find ("IngredientB").GetComponentInChildren<UILabel> ().text = "비싼 재료를 선택하면 성공확률이 높습니다.";
		} else {
			GameObject.Find ("IngredientB").GetComponentInChildren<UILabel> ().text = "Better Material, Higher success rate";
		}
        fAddSuccessRate = 0;
        nRefineCost = 1;

        if (goEnchantBtn != null && goPopUP.activeInHierarchy)
        {
            goEnchantBtn.GetComponentInChildren<UILabel>().text = "Enchant";
            goSellBtn.GetComponentInChildren<UILabel>().text = "Sell";
        }

        goPopUP.SetActive(false);
        
        UpdateCraftInfo();
        bSelling = false;
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			// MySword is not replaced by the reset, so the message still shows the sale price;
			// BankruptcyCheck is named as the callback.
			MessageBoxManager.GetInstance.Show (MBStyle.OK, UserInfoManager.GetInstance.userInfo.MySword.nPrice + "골드를 벌었습니다.", gameObject, "BankruptcyCheck");
		} else {
			MessageBoxManager.GetInstance.Show (MBStyle.OK, "You earned " + UserInfoManager.GetInstance.userInfo.MySword.nPrice + "Golds", gameObject, "BankruptcyCheck");
		}
    }


	/// <summary>
	/// Callback from ArmSword's prompt: on OK it calls MoveAds and enables the dungeon list camera
	/// and its UICamera input; on Cancel nothing changes.
	/// </summary>
	void ShowDungeonlist(bool bOK){
		if (bOK) {
			NativeInterface.MoveAds (2);
			GameObject.Find ("DungeonListCamera").GetComponent<Camera> ().enabled = true;
			GameObject.Find ("DungeonListCamera").GetComponent<UICamera> ().enabled = true;
		}	
	}
    /// <summary>
    /// Same pattern as ShowDungeonlist, for the PvP list camera.
    /// </summary>
    void ShowpvpList( bool bOK  ) {
        if ( bOK == true ) {
			NativeInterface.MoveAds (2);
            GameObject.Find( "pvpListCamera" ).GetComponent<Camera>( ).enabled = true;
            GameObject.Find( "pvpListCamera" ).GetComponent<UICamera>( ).enabled = true;
        }
    }

    /// <summary>
    /// Callback after a sale: below 100 gold it tells the player to go back to the landing page; at
    /// exactly 100 no warning appears.
    /// </summary>
    void BankruptcyCheck(bool bOK)
    {
        if(bOK == true && UserInfoManager.GetInstance.userInfo.nGold < 100)
        {
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "골드가 거의 다 떨어졌습니다. \n 첫 화면으로 가면 재충전 됩니다.");
			} else {
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "You went bankruptcy , \n Go back to landing page to get 100 golds");
			}
        }
    } 

    /// <summary>
    /// Chained bonus upgrade: sets nHit to 3, plays effects, swaps MySword for the sword
    /// CreateSwordFromSword derives from it and redraws, then rolls again. A success below sword ID
    /// 5000 recurses after half a second, and the first failure saves user info, so one chain ends
    /// in exactly one save.
    /// </summary>
    IEnumerator SpecialEnchant( bool bBetter ) 
		{
			SwordManager.GetInstance.MoveSword (UserInfoManager.GetInstance.userInfo.MySword);
			nHit = 3;
			EffectManager.GetInstance.CreateEffect (1, GlobalVariable.ParticleType.LightningStrike, 0.3f, 0.3f, 3, 0, goSwordPosition.transform.position);
			EffectManager.GetInstance.CreateEffect (2, GlobalVariable.ParticleType.DoubleEnchant, 0.5f, 0.5f, 1, 0, goSwordPosition.transform.position + new Vector3 (0.0f, 0.0f, -20.0f));
			SwordManager.GetInstance.HideSword (UserInfoManager.GetInstance.userInfo.MySword);
            // Written through the scene object named CraftSystem before the sword is derived;
            // UpdateCraftInfo two steps later sets this instance's fAddSuccessRate back to 0.
            GameObject.Find( "CraftSystem" ).GetComponent<CraftSystem>().fAddSuccessRate = 99.9f;
			UserInfoManager.GetInstance.userInfo.MySword = IngredientManager.GetInstance.CreateSwordFromSword (UserInfoManager.GetInstance.userInfo.MySword);
			SwordManager.GetInstance.ShowSword (UserInfoManager.GetInstance.userInfo.MySword, goSwordPosition.transform.position);
			UpdateCraftInfo ();
			System.Random r = new System.Random();
			double dRoll = r.NextDouble();
			Debug.LogWarning (dRoll.ToString () + "특별인챙팅 랜덤값");
			// Chance is 0.1 + 0.009 * ln(ingredient): ingredient 1 gives 0.1, ingredient 10 about
			// 0.1 + 0.009 * 2.30 = 0.121. The ID limit ends the chain once the sword reaches ID
			// 5000 or above.
			if (dRoll < 0.1f + 0.9f * Mathf.Log (IngredientManager.GetInstance.nCurrentIngredient) * 0.01f && UserInfoManager.GetInstance.userInfo.MySword.nSwordID < 5000) {
				yield return new WaitForSeconds(0.5f);
				yield return StartCoroutine (SpecialEnchant (bBetter));
			} else {
				yield return StartCoroutine(UserInfoNetwork.UpdateUserInfo( ) );
            }
        yield return true;
    }
	
    /// <summary>
    /// Yields once; a negative tap-point balance first shows a gem-manipulation warning.
    /// </summary>
    IEnumerator CheckTapPoint( ) {
        if ( TapjoyPlugin.QueryTapPoints() >= 0 ) {
            yield return true;
    	  } else {
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "젬을 조작하면 안됩니다.");
				yield return true;
			} else {
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "Please don't manipulate gem");
				yield return true;
			}
           
        }

    }
	/// <summary>
	/// Plays the effect, hides MySword, passes its XML to RequestSwordMakingServer, then shows
	/// whatever MySword holds after that request and redraws.
	/// </summary>
	public IEnumerator RestoreSword(){
		EffectManager.GetInstance.CreateEffect (0, GlobalVariable.ParticleType.ConfusionBombEffect, 0.01f, 0.01f, 3, 0, goSwordPosition.transform.position);
       
        SwordManager.GetInstance.HideSword ( UserInfoManager.GetInstance.userInfo.MySword );
        
        yield return StartCoroutine(UserInfoNetwork.RequestSwordMakingServer( xmlMaker.GetXML ( UserInfoManager.GetInstance.userInfo.MySword ) ) );
        
		SwordManager.GetInstance.ShowSword (UserInfoManager.GetInstance.userInfo.MySword, goSwordPosition.transform.position);
        
        UpdateCraftInfo( );
    }
    /// <summary>
    /// One enchant hit. A better hit costs nBetterEnchantCost tap points and a normal one
    /// nRefineCost gold. When nHit reaches the progress bar's nRequiredHit the sword is remade and
    /// may chain into SpecialEnchant; otherwise the hit only raises fAddSuccessRate and the rate
    /// labels.
    /// </summary>
    public IEnumerator EnchantFurther( bool bBetter  )
     {
        bEnchanting = true;

        if ( bBetter == true  ) 
        {
            // A shortfall, or a cost below 1, ends the hit before anything is charged;
            // StopAllCoroutines stops every coroutine running on this component, not only this
            // one.
            if ( TapjoyPlugin.QueryTapPoints() < nBetterEnchantCost || nBetterEnchantCost < 1 ) 
            {
                StopAllCoroutines( );
                yield break;
            }

            TapjoyPlugin.SpendTapPoints( nBetterEnchantCost );
            // Started without waiting, so the hit continues while SetTapPointStatus runs.
            StartCoroutine( UserInfoNetwork.SetTapPointStatus( nBetterEnchantCost, "BetterEnchant" ) );
        }
        else UserInfoManager.GetInstance.userInfo.nGold -= nRefineCost;

		// Both balances are redrawn since either may have changed.
		goUserGold.GetComponentInChildren<UILabel> ().text = UserInfoManager.GetInstance.userInfo.nGold.ToString ();
		ULUsergem.text = UserInfoManager.GetInstance.nGem.ToString ();

		// Only the first hit of a cycle moves the sword.
		if (nHit == 0){
			SwordManager.GetInstance.MoveSword (UserInfoManager.GetInstance.userInfo.MySword);
		}

		nHit++;

         yield return StartCoroutine( ProgressBarManager.goProgressBar.GetComponent< ProgressBarManager >().ShowProgressBar( true ) );

		// Full enchant: nHit has reached the required count.
		if (nHit >= ProgressBarManager.goProgressBar.GetComponent<ProgressBarManager>().nRequiredHit)
		{
            if (UserInfoManager.GetInstance.userInfo.nLevel < 150) {
                UserInfoManager.GetInstance.userInfo.nExp++;
            }
			GetLevel();
			EffectManager.GetInstance.CreateEffect (0, GlobalVariable.ParticleType.ConfusionBombEffect, 0.01f, 0.01f, 3, 0, goSwordPosition.transform.position);
			SwordManager.GetInstance.HideSword ( UserInfoManager.GetInstance.userInfo.MySword );

			// The current sword goes out as XML, and the result is shown from MySword afterwards.
			yield return StartCoroutine(UserInfoNetwork.RequestSwordMakingServer( xmlMaker.GetXML ( UserInfoManager.GetInstance.userInfo.MySword ) ) );
			
			SwordManager.GetInstance.ShowSword (UserInfoManager.GetInstance.userInfo.MySword, goSwordPosition.transform.position);
			// UpdateCraftInfo also resets fAddSuccessRate to 0 and nRefineCost to 1, so the next
			// cycle starts fresh.
			UpdateCraftInfo( );

            // Better hits chain into SpecialEnchant with chance 0.2 + 0.009 * ln(ingredient) and
            // normal hits with 0.07 + the same term; ingredient 10 gives about 0.221 and 0.091.
            // Each path waits for either the chain or a single save before continuing.
            if ( bBetter ==true  ) {
                    if ( UnityEngine.Random.Range( 0.0f, 1.0f ) <  0.2f + 0.9f * Mathf.Log ( IngredientManager.GetInstance.nCurrentIngredient ) *0.01f  && ( UserInfoManager.GetInstance.userInfo.MySword.nSwordID < 5000 ) ) {
                    yield return new WaitForSeconds(0.5f);
                    yield return StartCoroutine(SpecialEnchant( bBetter ) );
                    }
                else 
                {
					yield return StartCoroutine(UserInfoNetwork.UpdateUserInfo() );
                }
            }
            
			
			else if ( UnityEngine.Random.Range( 0.0f, 1.0f ) <  0.07f + 0.9f * Mathf.Log ( IngredientManager.GetInstance.nCurrentIngredient ) *0.01f && ( UserInfoManager.GetInstance.userInfo.MySword.nSwordID < 5000) ) 
			{
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(SpecialEnchant( bBetter ) );
            }

            else
            {
                yield return StartCoroutine(UserInfoNetwork.UpdateUserInfo());
                
            }
            // Reset after every full enchant, including after SpecialEnchant set it to 3.
            nHit = 0;
            

			bEnchanting = false;
			// Counts completed enchants for the interstitial rule below.
			UserInfoManager.GetInstance.nSwordCount ++;
			// An interstitial is considered only after more than 20 swords, for players under 20
			// gems and above level 7, and then shown half the time. The count resets only when the
			// ad shows, so every later enchant rolls again until one does.
			if (UserInfoManager.GetInstance.nSwordCount > 20 
				&& UserInfoManager.GetInstance.nGem < 20 
				&& UserInfoManager.GetInstance.userInfo.nLevel > 7) {
				System.Random r = new System.Random();
				Debug.Log("interstitial1");
				if (r.NextDouble() < 0.5) {
				Debug.Log("interstitial2");
					UserInfoManager.GetInstance.nSwordCount = 0;
					NativeInterface.ShowInterstitialAd ();
				}
			}
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				TutorialManager.GetInstance.Show (GameObject.Find ("Sell"), "검을 팔아 돈을 버세요");
			} else {
				TutorialManager.GetInstance.Show (GameObject.Find ("Sell"), "Earn money \n by selling your sword");
			}

			yield return true;
		} 
		else 
		{
			float fIngredientBonus = 0;
			// Zero means a fresh cycle, so the ingredient bonus is added once. Below ingredient 28
			// it is 0.9 * ln(n), from 28 on it is 1.8 * ln(n): ingredient 10 gives about 2.07 and
			// ingredient 28 about 6.00.
			if (fAddSuccessRate == 0) {
				int nIngredient = IngredientManager.GetInstance.nCurrentIngredient;
				if (nIngredient < 28) {
					fAddSuccessRate = 0.9f * Mathf.Log(nIngredient);
				} else {
					fAddSuccessRate = 1.8f * Mathf.Log(nIngredient);
				}
				fIngredientBonus = fAddSuccessRate;	
			} 
			// ComputeAdditionalSuccessRate stores the value before its random increase, so the
			// label below shows only that increase and not the ingredient bonus added above.
			yield return StartCoroutine(ComputeAdditionalSuccessRate(bBetter)); 
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				// Substring(0, 4) keeps the first four characters of the number, so a gain of
				// 3.1415 shows as 3.14.
				GameObject.Find("ProgressBar").GetComponentInChildren<UILabel>().text = "+" + (fAddSuccessRate - fPreAddSuccessRate).ToString().Substring(0, 4) + "%\n 성공확률이 높아졌습니다!!";
			} else {
				GameObject.Find("ProgressBar").GetComponentInChildren<UILabel>().text = "+" + (fAddSuccessRate - fPreAddSuccessRate).ToString().Substring(0, 4) + "%\n Success rate increased!!";
			}
			// The bonus label changes only on the hit that applied the ingredient bonus.
			if (fIngredientBonus != 0) {
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
					GameObject.Find("IngredientB").GetComponentInChildren<UILabel>().text = "재료 추가 보너스: " + fIngredientBonus + "%";
				} else {
					GameObject.Find("IngredientB").GetComponentInChildren<UILabel>().text = "Material bonus: " + fIngredientBonus + "%";
				}
			}

			// Redraws the rate labels with the new total.
			AddSuccessRate(true);
			bEnchanting = false;
			yield return true;

		}       
	}

    
    /// <summary>
    /// Adds 1.0 to 9.5 points for a better hit or 0.1 to 2.3 for a normal one, after copying the
    /// old value to fPreAddSuccessRate.
    /// </summary>
    public IEnumerator ComputeAdditionalSuccessRate( bool bBetter  ) 
    {
		 fPreAddSuccessRate = fAddSuccessRate;
        if ( bBetter == true ) 
        {
            fAddSuccessRate += UnityEngine.Random.Range(1.0f, 9.5f);
        }
        else
        {
            fAddSuccessRate += UnityEngine.Random.Range(0.1f, 2.3f);

        }

        yield return true;
    }

    /// <summary>
    /// The level is the index of the first ListExp threshold greater than the current exp, and it
    /// is written back into userInfo. With thresholds [0, 5, 12] and 7 exp, the level is 2. If no
    /// threshold exceeds the exp, the level becomes 150. Once it is 150, it is returned at once and
    /// never recomputed.
    /// </summary>
    public int GetLevel( ) {
        if( UserInfoManager.GetInstance.userInfo.nLevel == 150 ) 
        {
            return 150;

        }
        // The scan relies on ListExp being ordered by threshold, because the first larger entry
        // decides the level; callers then use that level as a ListExp index for the exp bar.
        for( int i = 0; i < GameDataManager.GetInstance.ListExp.Count; i ++) 
        {
                        if ( GameDataManager.GetInstance.ListExp[i].nExp > UserInfoManager.GetInstance.userInfo.nExp) 
                        {
                          UserInfoManager.GetInstance.userInfo.nLevel = i;
                         return i;
                       }
        } 
        UserInfoManager.GetInstance.userInfo.nLevel = 150;
        return 150;
    }

    /// <summary>
    /// Raises nRefineCost to twice its value plus (nSwordLevel ^ 5) * 6 times a random factor of
    /// 0.5 to 2.5, truncated. ^ is exclusive-or, so sword level 3 gives 6, then 36 times the
    /// factor, and a cost of 1 becomes 2 plus 18 to 90. It also adds 0.2 to 2.0 points to
    /// fAddSuccessRate and redraws the rate labels.
    /// </summary>
    public void AddSuccessRate() 
    {
        nRefineCost += nRefineCost + (int)((UserInfoManager.GetInstance.userInfo.MySword.nSwordLevel ^ 5) * 6 * UnityEngine.Random.RandomRange( 0.5f, 2.5f ));

        goEnchantBtn.GetComponentInChildren<UILabel>().text = "Enchant";
        fAddSuccessRate += UnityEngine.Random.RandomRange( 0.2f, 2.0f );

		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			// The base rate is dProbability plus 0.0005 per player level, as a percentage:
			// dProbability 0.5 at level 10 gives 50.5%.
			goSwordInfo.GetComponentInChildren<UILabel>().text = "성공확률:" + ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f) * 100 ).ToString( ).Substring( 0, 4 ) + "% +" + fAddSuccessRate.ToString( ).Substring( 0, 4 ) + "%";
			//성공확률 보여주는 코드. 
		} else {
			goSwordInfo.GetComponentInChildren<UILabel>().text = "Success rate:" + ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f) * 100 ).ToString( ).Substring( 0, 4 ) + "% +" + fAddSuccessRate.ToString( ).Substring( 0, 4 ) + "%";
		}
            // The next-rate label shows base plus bonus as one number.
            goNextProbNum.GetComponentInChildren<UILabel>().text = ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f )* 100 + fAddSuccessRate ).ToString( ).Substring( 0, 4 ) + "%";

    }

    /// <summary>
    /// Only redraws the two rate labels from the current fAddSuccessRate; the flag does not change
    /// what is written.
    /// </summary>
    public void AddSuccessRate( bool bEnchantFurther  ) 
    {
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			goSwordInfo.GetComponentInChildren<UILabel>().text = "성공확률:" + ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f) * 100 ).ToString( ).Substring( 0, 4 ) + "% +" + fAddSuccessRate.ToString( ).Substring( 0, 4 ) + "%";
			//성공확률 보여주는 코드. 
		} else {
			goSwordInfo.GetComponentInChildren<UILabel>().text = "Success rate:" + ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f) * 100 ).ToString( ).Substring( 0, 4 ) + "% +" + fAddSuccessRate.ToString( ).Substring( 0, 4 ) + "%";
		}
		goNextProbNum.GetComponentInChildren<UILabel>().text = ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f )* 100 + fAddSuccessRate ).ToString( ).Substring( 0, 4 ) + "%";

    }

    /// <summary>
    /// Redraws the screen from userInfo and the current sword, then ends by resetting
    /// fAddSuccessRate to 0 and nRefineCost to 1. A sword with ID 9999 returns early after the
    /// failure text, which skips the exp bar, the level-up check and that reset.
    /// </summary>
    public void UpdateCraftInfo( ) {
        // Price labels are updated only while the selling price object is active.
        if ( goSellingPrice != null && goSellingPrice.activeInHierarchy ) {
            goSellingPrice.GetComponentInChildren<UILabel>().text = UserInfoManager.GetInstance.userInfo.MySword.nPrice.ToString() + " Golds";
			goSellBtn.GetComponentInChildren<UILabel> ().text = "Sell\n (" + UserInfoManager.GetInstance.userInfo.MySword.nPrice.ToString () + " Golds)";
            
			( GameObject.Find ("priceLabel").transform.FindChild ("goPriceLabel")).GetComponent<UILabel> ().text = UserInfoManager.GetInstance.userInfo.MySword.nPrice.ToString ();
            // Below ID 1000 the next price is taken from the entry that follows the matching one
            // in ListAllSword.
            if ( UserInfoManager.GetInstance.userInfo.MySword.nSwordID < 1000 ) {
                for ( int i = 0; i < GameDataManager.GetInstance.ListAllSword.Count; i ++) {
                    if ( GameDataManager.GetInstance.ListAllSword[i].nSwordID == UserInfoManager.GetInstance.userInfo.MySword.nSwordID ) {
						( GameObject.Find ("priceLabel").transform.FindChild ("goNextPriceLabel")).GetComponent<UILabel> ().text = GameDataManager.GetInstance.ListAllSword[i+1].nPrice.ToString();
                    }
                }
            }
            else {
                ( GameObject.Find ("priceLabel").transform.FindChild ("goNextPriceLabel")).GetComponent<UILabel> ().text = "Not Available";
                Debug.Log(GameDataManager.GetInstance.ToString());
                // If swordRecent, the last sword held below ID 1000, has an ID above 10, the restore
                // button is offered once until bPopUsed is cleared, which FinishEnchanting does when
                // selling. Otherwise the ads restore button is shown.
                if(GameDataManager.GetInstance.swordRecent.nSwordID > 10)
                {
                    if (GameDataManager.GetInstance.bPopUsed == false)
                    {
                        // Looked up only when the field is empty; Find can return the button only
                        // while it is active.
                        if (goRestoreBtn == null)
                        {
                            Debug.Log("btnNull");
                            goRestoreBtn = GameObject.Find("RestoreBtn");
                        }
                        goRestoreBtn.SetActive(true);
						// The Korean label switches to a Korean-capable font and is rescaled to
						// match.
						if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
							UILabel ULRestoreLabel = (goRestoreBtn.transform.FindChild ("Label").GetComponent<UILabel> ());
							ULRestoreLabel.font = Resources.Load ("Fonts/Nanum20", typeof(UIFont)) as UIFont;
							ULRestoreLabel.transform.localScale = new Vector3 (12, 12, 1);
							ULRestoreLabel.text = "검 복원";
						}
                        // Marks the offer as used so later redraws do not show it again until a
                        // sale clears the flag.
                        GameDataManager.GetInstance.bPopUsed = true;
                    }
                }
                else
                {
                    Debug.Log("Inside");
                    if (goAdsRestoreBtn == null)
                    {
                        Debug.Log("adsNull");
                        goAdsRestoreBtn = GameObject.Find("AdsRestoreBtn");
                    }
                    goAdsRestoreBtn.SetActive(true);
                }
            }            
        }
        
		goUserGold.GetComponentInChildren<UILabel> ().text = UserInfoManager.GetInstance.userInfo.nGold.ToString ();
		if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
			// Cost of the current ingredient, again read at index nCurrentIngredient - 1.
			goCost.GetComponentInChildren<UILabel>().text = "재료비:" + GameDataManager.GetInstance.ListAllIngredient[IngredientManager.GetInstance.nCurrentIngredient-1].nPrice.ToString() + " 골드";
		} else {
			goCost.GetComponentInChildren<UILabel>().text = "Cost:" + GameDataManager.GetInstance.ListAllIngredient[IngredientManager.GetInstance.nCurrentIngredient-1].nPrice.ToString() + " Gold";
		}
		goCost.GetComponentInChildren<UILabel> ().color = Color.white;
		if (GameDataManager.GetInstance.ListAllIngredient [IngredientManager.GetInstance.nCurrentIngredient - 1].nPrice > UserInfoManager.GetInstance.userInfo.nGold) {
			goCost.GetComponentInChildren<UILabel> ().color = Color.red;
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				goCost.GetComponentInChildren<UILabel> ().text += " 골드가 부족합니다.";
			} else {
				goCost.GetComponentInChildren<UILabel> ().text += " insufficient gold";
			}
		}

        if( goSwordName != null && goPopUP.activeInHierarchy) {
            goSwordName.GetComponentInChildren<UILabel>().text = UserInfoManager.GetInstance.userInfo.MySword.szSwordName.ToString();
        }

        if ( goSwordInfo != null && goPopUP.activeInHierarchy ) 
        {
            // ID 9999 marks a failed enchant.
            if ( UserInfoManager.GetInstance.userInfo.MySword.nSwordID == 9999 ) 
            {
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
					goSwordInfo.GetComponentInChildren<UILabel>().text = "큭..미안하다.강화에 실패했다";
				} else {
					goSwordInfo.GetComponentInChildren<UILabel>().text = "Sorry, I failed";
				}
                goNextProbNum.GetComponentInChildren<UILabel>().text = string.Empty;
                return;
            }
			else
			{
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
					goSwordInfo.GetComponentInChildren<UILabel>().text = "성공확률:" + ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f) * 100 ).ToString( ).Substring( 0, 4 ) + "%";
					//성공확률 보여주는 코드. 
				} else {
					goSwordInfo.GetComponentInChildren<UILabel>().text = "Success rate:" + ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f) * 100 ).ToString( ).Substring( 0, 4 ) + "%";
				}
                goNextProbNum.GetComponentInChildren<UILabel>().text = ( ( UserInfoManager.GetInstance.userInfo.MySword.dProbability +  UserInfoManager.GetInstance.userInfo.nLevel*0.001f*0.5f )* 100 ).ToString( ).Substring( 0, 4 ) + "%";
            }
        }

        // Same exp bar fraction as in Awake.
        if (GetLevel() == 150)
        {
            goExpBar.GetComponentInChildren<UISlider>().sliderValue = 1;
        }
        else
        {
            goExpBar.GetComponentInChildren<UISlider>().sliderValue = ((float)UserInfoManager.GetInstance.userInfo.nExp - (float)GameDataManager.GetInstance.ListExp[GetLevel() - 1].nExp) /
               ( (float)GameDataManager.GetInstance.ListExp[GetLevel()].nExp - (float)GameDataManager.GetInstance.ListExp[GetLevel() - 1].nExp);
        }

        // Only a level above the last one shown counts, so the message appears once per level
        // reached.
        if(UserInfoManager.GetInstance.userInfo.nLevel > nCurrentLevel ){
            nCurrentLevel = UserInfoManager.GetInstance.userInfo.nLevel;
            goUserLevel.GetComponentInChildren<UILabel>().text = "Level: " + UserInfoManager.GetInstance.userInfo.nLevel.ToString();
			if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "레벨업 되었습니다!! \n 강화 성공확률이 높아졌습니다.");
			} else {
				MessageBoxManager.GetInstance.Show(MBStyle.OK, "Level UP!! \n Enchant success rate increased");
			} 
			// Past level 6 the tutorial is hidden.
			if (UserInfoManager.GetInstance.userInfo.nLevel > 6) {
				TutorialManager.GetInstance.Hide ();
			} 

        }

        // Every full redraw ends a cycle here: the next partial hit adds the ingredient bonus
        // again, and the refine cost is back to 1.
        fAddSuccessRate = 0;
        nRefineCost = 1;
        if ( goEnchantBtn != null && goPopUP.activeInHierarchy ) goEnchantBtn.GetComponentInChildren<UILabel>().text = "Enchant";
    }
}
