/*
 * Defines plain data records for rhythm-note sections, gameplay tuning, characters, visual effects
 * and level progression, plus two behaviours that act on them. EffectManager is a lazily created
 * shared instance that loads prefabs from Resources by folder and name and instantiates them with
 * randomised position, timing or scale. CraftEventReceiver handles clicks in the sword-crafting
 * screen, choosing the action by the clicked object's name. It forwards those actions to a
 * CraftSystem found in the scene, to shared manager instances, and to message and tutorial popups
 * shown in Korean or English.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// One timed section of a song: playback tempo level, beat, and four pattern slots, each bracketed
/// by its own start and end time.
/// </summary>
public class NoteSection
{
	public int ID{ get; set; }
	public string BGM{ get; set; }
	public int Level{ get; set; }			//재생 배속 레벨
	public float Beat{get;set;}				//박자

	public float StartPattern1{ get; set; }	//초 단위 시간
	public NotePattern Pattern1{ get; set; }
	public float EndPattern1{ get; set; }

	public float StartPattern2{ get; set; }	
	public NotePattern Pattern2{ get; set; }
	public float EndPattern2{ get; set; }

	public float StartPattern3{ get; set; }	
	public NotePattern Pattern3{ get; set; }
	public float EndPattern3{ get; set; }

	public float StartPattern4{ get; set; }	//초 단위 시간
	public NotePattern Pattern4{ get; set; }
	public float EndPattern4{ get; set; }

	public float TouchLine{ get; set; }
}

/// <summary>
/// Sixteen note slots that all share one layout: a timing value, an X/Y position, a sound name and
/// a guide name.
/// </summary>
public class NotePattern
{
	public float	Wating		{ get; set; }

	public float	Note1		{ get; set; }
	public float	Note1PosX	{ get; set; }
	public float	Note1PosY	{ get; set; }
	public string	Note1Sound	{ get; set; }
	public string	Note1Guide	{ get; set; }


	public float	Note2		{ get; set; }
	public float	Note2PosX	{ get; set; }
	public float	Note2PosY	{ get; set; }
	public string	Note2Sound	{ get; set; }
	public string	Note2Guide	{ get; set; }


	public float	Note3		{ get; set; }
	public float	Note3PosX	{ get; set; }
	public float	Note3PosY	{ get; set; }
	public string	Note3Sound	{ get; set; }
	public string	Note3Guide	{ get; set; }


	public float	Note4		{ get; set; }
	public float	Note4PosX	{ get; set; }
	public float	Note4PosY	{ get; set; }
	public string	Note4Sound	{ get; set; }
	public string	Note4Guide	{ get; set; }



	public float	Note5		{ get; set; }
	public float	Note5PosX	{ get; set; }
	public float	Note5PosY	{ get; set; }
	public string	Note5Sound	{ get; set; }
	public string	Note5Guide	{ get; set; }


	public float	Note6		{ get; set; }
	public float	Note6PosX	{ get; set; }
	public float	Note6PosY	{ get; set; }
	public string	Note6Sound	{ get; set; }
	public string	Note6Guide	{ get; set; }


	public float	Note7		{ get; set; }
	public float	Note7PosX	{ get; set; }
	public float	Note7PosY	{ get; set; }
	public string	Note7Sound	{ get; set; }
	public string	Note7Guide	{ get; set; }


	public float	Note8		{ get; set; }
	public float	Note8PosX	{ get; set; }
	public float	Note8PosY	{ get; set; }
	public string	Note8Sound	{ get; set; }
	public string	Note8Guide	{ get; set; }


	public float	Note9		{ get; set; }
	public float	Note9PosX	{ get; set; }
	public float	Note9PosY	{ get; set; }
	public string	Note9Sound	{ get; set; }
	public string	Note9Guide	{ get; set; }


	public float	Note10		{ get; set; }
	public float	Note10PosX	{ get; set; }
	public float	Note10PosY	{ get; set; }
	public string	Note10Sound	{ get; set; }
	public string	Note10Guide	{ get; set; }


	public float	Note11		{ get; set; }
	public float	Note11PosX	{ get; set; }
	public float	Note11PosY	{ get; set; }
	public string	Note11Sound	{ get; set; }
	public string	Note11Guide	{ get; set; }


	public float	Note12		{ get; set; }
	public float	Note12PosX	{ get; set; }
	public float	Note12PosY	{ get; set; }
	public string	Note12Sound	{ get; set; }
	public string	Note12Guide	{ get; set; }


	public float	Note13		{ get; set; }
	public float	Note13PosX	{ get; set; }
	public float	Note13PosY	{ get; set; }
	public string	Note13Sound	{ get; set; }
	public string	Note13Guide	{ get; set; }


	public float	Note14		{ get; set; }
	public float	Note14PosX	{ get; set; }
	public float	Note14PosY	{ get; set; }
	public string	Note14Sound	{ get; set; }
	public string	Note14Guide	{ get; set; }


	public float	Note15		{ get; set; }
	public float	Note15PosX	{ get; set; }
	public float	Note15PosY	{ get; set; }
	public string	Note15Sound	{ get; set; }
	public string	Note15Guide	{ get; set; }


	public float	Note16		{ get; set; }
	public float	Note16PosX	{ get; set; }
	public float	Note16PosY	{ get; set; }
	public string	Note16Sound	{ get; set; }
	public string	Note16Guide	{ get; set; }
}
/// <summary>
/// Gameplay tuning values, mostly grouped in fours by judgement grade (Perfect, Good, Bad, Miss):
/// force and score per grade, an "Unusual" force set, and per-grade values for NPC levels 1 to 5.
/// </summary>
public class GameEventData
{
	public float PerfectForce				{ get; set; }
	public float GoodForce					{ get; set; }
	public float BadForce					{ get; set; }
	public float MissForce					{ get; set; }

	public int PerfectScore					{ get; set; }
	public int GoodScore					{ get; set; }
	public int BadScore					{ get; set; }
	public int MissScore					{ get; set; }

	public float UnusualPerfectForce		{ get; set; }
	public float UnusualGoodForce			{ get; set; }
	public float UnusualBadForce			{ get; set; }
	public float UnusualMissForce			{ get; set; }

	public float AddForce					{ get; set; }
	public float AddScore					{ get; set; }

	public float SpecialForce				{ get; set; }
	public float SpecialScore				{ get; set; }

	public float LevelUpPercent				{ get; set; }

	public float NPC1LVPerfect				{ get; set; }
	public float NPC1LVGood					{ get; set; }
	public float NPC1LVBad					{ get; set; }
	public float NPC1LVMiss					{ get; set; }

	public float NPC2LVPerfect				{ get; set; }
	public float NPC2LVGood					{ get; set; }
	public float NPC2LVBad					{ get; set; }
	public float NPC2LVMiss					{ get; set; }

	public float NPC3LVPerfect				{ get; set; }
	public float NPC3LVGood					{ get; set; }
	public float NPC3LVBad					{ get; set; }
	public float NPC3LVMiss					{ get; set; }

	public float NPC4LVPerfect				{ get; set; }
	public float NPC4LVGood					{ get; set; }
	public float NPC4LVBad					{ get; set; }
	public float NPC4LVMiss					{ get; set; }

	public float NPC5LVPerfect				{ get; set; }
	public float NPC5LVGood					{ get; set; }
	public float NPC5LVBad					{ get; set; }
	public float NPC5LVMiss					{ get; set; }

	public float TouchPosition				{ get; set; }

	/// <summary>
	/// Judgement values, one per grade, in the same Perfect/Good/Bad/Miss order as the other
	/// groups.
	/// </summary>
	public float JudgPerfect				{ get; set; }
	public float JudgGood					{ get; set; }
	public float JudgBad					{ get; set; }
	public float JudgMiss					{ get; set; }

	public float StaticVelocity				{ get; set; }
}

/// <summary>
/// A character record with its name in four languages, a best and worst game number, and a resource
/// file name.
/// </summary>
public class NPCData
{
	public int		ID			{ get; set; }
	public string	NameKo		{ get; set; }
	public string	NameEn		{ get; set; }
	public string	NameJa		{ get; set; }
	public string	NameCh		{ get; set; }
	public int		BestGame	{ get; set; }
	public int		WorstGame	{ get; set; }
	public string	FileName	{ get; set; }
}

/// <summary>
/// Effect description: start and end position and scale, each with its own duration, fade-in and
/// fade-out times, animation frame settings, an effect count and an RGB tint.
/// </summary>
public class GameEffectData
{
	public int		Index		{ get; set; }
	public string	EffectName	{ get; set; }
	public string	EffectType	{ get; set; }
	public string	ImgName		{ get; set; }
	public string	ImgPrefix	{ get; set; }

	public float	StartX		{ get; set; }
	public float	StartY		{ get; set; }
	public float	StartZ		{ get; set; }

	public float	EndX		{ get; set; }
	public float	EndY		{ get; set; }
	public float	EndZ		{ get; set; }

	public float	PositionTime{ get; set; }
	public float	ScaleTime	{ get; set; }

	public float	StartScaleX	{ get; set; }
	public float	StartScaleY	{ get; set; }
	public float	StartScaleZ	{ get; set; }

	public float	EndScaleX	{ get; set; }
	public float	EndScaleY	{ get; set; }
	public float	EndScaleZ	{ get; set; }

	public float	FadeInTime	{ get; set; }
	public float	FadeOutTime	{ get; set; }

	public int		AnimFrame	{ get; set; }
	public string	AnimType	{ get; set; }
	public int		NumEffects	{ get; set; }

	public float	ColorR		{ get; set; }
	public float	ColorG		{ get; set; }
	public float	ColorB		{ get; set; }
}



/// <summary>
/// One level row: the experience value for the level, then five xp values and five coin values.
/// </summary>
public class Experience
{
	public int Level		{ get; set; }
	public float Exp		{ get; set; }
	public float xp1		{ get; set; }
	public float xp2 		{ get; set; }
	public float xp3 		{ get; set; }
	public float xp4 		{ get; set; }
	public float xp5 		{ get; set; }
	public float coin1 		{ get; set; }
	public float coin2 		{ get; set; }
	public float coin3 		{ get; set; }
	public float coin4 		{ get; set; }
	public float coin5 		{ get; set; }
}


/// <summary>
/// Per-effect timing state: an accumulated time counted against a lifetime of 1 second by default,
/// plus a separate pair for text.
/// </summary>
public class EffectInfo
{
	public float fAccumTime = 0.0f;
	public bool bActive = false;
	public float fLifeTime = 1.0f;

	public float fAccumTimeText = 0.0f;
	public float fLifeTimeText = 1.0f;
}

/// <summary>
/// Shared spawner for flying, particle and damage-number effects; every method loads its prefab
/// from Resources by folder and name on each call.
/// </summary>
public class EffectManager
{

	private static EffectManager instance = null;
	private static readonly object padlock = new object();

	/// <summary>
	/// Fixed at 15 slots, so CreateEffect's nIndex must lie in 0..14.
	/// </summary>
	public EffectInfo[] aEffect = new EffectInfo[15];
	public GameObject[] m_EffectPrefabs = new GameObject[15];
    
	GameObject objectGruop;
	GameObject goFlyingObj;

	Vector3 vMaxScale = new Vector3(4,4,-1);
	Vector3 vMinScale = new Vector3(1,1,-1);

	/// <summary>
	/// Overwritten by each CreateEffect call, so they only ever hold the values from the most
	/// recent call.
	/// </summary>
	public int	m_nCreateCount;
	public float m_fRandomRange;

    /// <summary>
    /// Created on first access; the lock keeps two threads from both seeing null and building two
    /// instances.
    /// </summary>
    public static EffectManager GetInstance
	{
		get{
			lock(padlock){
				if(instance == null){
					instance = new EffectManager();
				}
				return instance;
			}
		}
	}

	/// <summary>
	/// Spawns nCount copies of a prefab, each flying from a randomised start point to the same
	/// destination over a randomised duration.
	/// </summary>
	public void FlyingEffect(string ObjectName, Vector3 vSize, Vector3 vStartPos, Vector3 vDestinationPos, float fRunningtime, int nCount,string szCamera)
	{
		for(int i = 0 ; i < nCount ; ++i)
		{
			// The prefab is reloaded and instantiated on every pass; if it fails to load, the
			// method returns and skips the remaining copies.
			goFlyingObj = UnityEngine.Object.Instantiate (Resources.Load ("FlyingPrefabs/" + ObjectName)) as GameObject;

			if(goFlyingObj == null)
			{
				return;
			}

			FlyGameobject flyObj = goFlyingObj.GetComponent<FlyGameobject>();
            
			// Each axis is scaled by a random factor between 0.3 and 1.8; for example, a start x
			// of 10 yields an x between 3 and 18.
			flyObj.vStartPos = new Vector3(UnityEngine.Random.Range(vStartPos.x*0.3f,vStartPos.x*1.8f),UnityEngine.Random.Range(vStartPos.y*0.3f,vStartPos.y*1.8f),UnityEngine.Random.Range(vStartPos.z*0.3f,vStartPos.z*1.8f));
			flyObj.vDestinationPos = vDestinationPos;

			// The duration is scaled the same way: a running time of 2 seconds gives between 0.6
			// and 3.6 seconds.
			flyObj.fTime = (UnityEngine.Random.Range(fRunningtime*0.3f,fRunningtime*1.8f));
			// The camera is looked up by name on each pass, so a camera object named szCamera must
			// exist in the scene.
			flyObj.TransfomCamera = GameObject.Find(szCamera).GetComponent<Camera>().transform;

			flyObj.Fly();
		}
	}

	/// <summary>
	/// Loads the particle prefab named after eType, stores it in slot nIndex, and spawns
	/// nEffectcount copies around vPos under the shared effect root.
	/// </summary>
	public void CreateEffect(int nIndex,GlobalVariable.ParticleType eType, float fSizeX, float fSizeY, int nEffectcount, int nRandomRange, Vector3 vPos)
	{
		// This replaces whatever prefab the slot held before; on a failed load the slot is left
		// null and nothing is spawned.
		m_EffectPrefabs[nIndex] = (GameObject)Resources.Load("EffectPrefabs/" + eType);

		m_nCreateCount = nEffectcount;
		m_fRandomRange = nRandomRange;

		if(m_EffectPrefabs[nIndex] == null)
			return;

		float fRandomNum = 0.0f;

		// Scatter applies only when more than one copy is made: a count of 1 lands exactly on
		// vPos, while a count of 3 with range 2 places each copy up to ±2 from vPos on every axis.
		if(1 < m_nCreateCount)
			fRandomNum = m_fRandomRange;

		for(int i = 0 ; i < m_nCreateCount; ++i)
		{
			GameObject go = (GameObject)GameObject.Instantiate(m_EffectPrefabs[nIndex], new Vector3(UnityEngine.Random.Range(-fRandomNum,fRandomNum),UnityEngine.Random.Range(-fRandomNum,fRandomNum),UnityEngine.Random.Range(-fRandomNum,fRandomNum)) + vPos,Quaternion.identity);
            
			// Copies are named from the particle type plus their loop index, such as the type name
			// followed by 0, 1 and 2.
			go.name = eType + i.ToString();
			NcEffectBehaviour.PreloadTexture(go);
            
			go.transform.parent = GetInstanceRoot().transform;
            
			// The root's scale is reset to the screen ratio on every pass, with z set to 0; each
			// copy's scale is then the ratio multiplied by fSizeX and fSizeY.
			go.transform.parent.localScale = new Vector3(GlobalVariable.GetInstance.GetRatio().x, GlobalVariable.GetInstance.GetRatio().y, 0);

			go.transform.localScale = new Vector3(GlobalVariable.GetInstance.GetRatio().x * fSizeX, GlobalVariable.GetInstance.GetRatio().y * fSizeY, 0);
		}
	}

	public GameObject GetInstanceRoot()
	{
		return NcEffectBehaviour.GetRootInstanceEffect();
	}

	/// <summary>
	/// Spawns a damage-number prefab, writes szDamageAmount into the label on its first child,
	/// places it at the target's NameLabel child and tweens it one unit upward.
	/// </summary>
	public void NormalDamageEffect(string ObjectName, Vector3 vSize, Vector3 vPosition, GameObject goTargetObj, string szDamageAmount)
	{
		GameObject go = UnityEngine.Object.Instantiate(Resources.Load ("DamagePrefabs/" + ObjectName)) as GameObject;
		(go.transform.GetChild (0)).GetComponent<UILabel> ().text = szDamageAmount;

		if(go == null)
		{
			return;
		}

		go.transform.position = goTargetObj.transform.FindChild ("NameLabel").transform.position;
		// The tween runs from the current position to one world unit above it, so it must be set
		// after the position is assigned.
		go.GetComponent<TweenPosition>().from = go.transform.position;
		go.GetComponent<TweenPosition>().to = go.transform.position + Vector3.up;

		go.GetComponent<TweenPosition>().Play(true);
	}

}



/// <summary>
/// Click handler attached to the crafting screen's buttons; the GameObject's own name selects the
/// branch in OnClick.
/// </summary>
public class CraftEventReceiver : MonoBehaviour {
	GameObject goCraftSystem;
	CraftSystem craftsystem;
	/// <summary>
	/// Caches the scene's CraftSystem; in scenes without one, craftsystem stays null and only the
	/// branches that don't touch it can run.
	/// </summary>
	void Awake(){
		goCraftSystem = GameObject.Find ("CraftSystem");
		if(goCraftSystem != null)
			craftsystem = goCraftSystem.GetComponent<CraftSystem> ();
		else
		{
			Debug.Log("battle scene that doens't require Craftsystem");
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Each branch matches one button name; most crafting actions first return if an enchant is
	/// already in progress, and start CraftSystem coroutines on this behaviour.
	/// </summary>
	void OnClick(){

		if(name == "DownButton")
		{
			IngredientManager.GetInstance.PreIngredient();
		}
		else if(name == "BackBtn")
		{
			NativeInterface.MoveAds(1);
			StartCoroutine(SBSceneManager.GetInstance.ChangePrevScene());
		}
		else if(name == "UpButton")
		{
			IngredientManager.GetInstance.NextIngredient();
			// Korean text is chosen when either the device language is Korean or the stored
			// language setting holds the Korean name; otherwise English is used.
			if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
			{
				TutorialManager.GetInstance.Show(GameObject.Find ("MakeButton"), "검을 만드세요");
			}
			else
			{
				TutorialManager.GetInstance.Show(GameObject.Find ("MakeButton"), "Create your sword");
			}
		}
		else if(name == "MakeButton") //만들기
		{
			// Ingredient numbers are 1-based here: current ingredient 1 reads element 0 of the
			// list. Gold is only compared at this point, not deducted.
			if(UserInfoManager.GetInstance.userInfo.nGold < GameDataManager.GetInstance.ListAllIngredient[IngredientManager.GetInstance.nCurrentIngredient-1].nPrice)
			{
				if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "골드가 부족합니다.");
				}
				else
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "Insufficient Gold");
				}
				return;
			}

			AndroidGoogleAnalytics.Instance.SendEvent("CreateSword", "Making", "Material", IngredientManager.GetInstance.nCurrentIngredient);

			StartCoroutine(craftsystem.StartEnchanting());
		}
		else if(name == "Keep")
		{
			// bEnchanting blocks every crafting action while an enchant coroutine is running, so
			// repeated taps can't start overlapping actions.
			if(craftsystem.bEnchanting)
				return;
			// Sword IDs of 5000 and above are treated as stones, which cannot be kept.
			if(UserInfoManager.GetInstance.userInfo.MySword.nSwordID >= 5000)
			{
				if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK,"돌은 저장할 수 없습니다");
				}
				else
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK,"You can't save stones");
				}
				return;
			}	

			AndroidGoogleAnalytics.Instance.SendEvent("CreateSword", "Making", "KeepSword", UserInfoManager.GetInstance.userInfo.MySword.nSwordID);
			StartCoroutine(craftsystem.ArmSword());

		}
		else if(name == "SafeEnchant")			//강화	성공률	up
		{
			if(craftsystem.bEnchanting)
				return;
			// Unlike the other branches, a stone here returns without showing any message.
			if(UserInfoManager.GetInstance.userInfo.MySword.nSwordID >= 5000)
				return;
			AndroidGoogleAnalytics.Instance.SendEvent("CreateSword", "Making", "SafeEnchant");
			craftsystem.AddSuccessRate();
		}
		else if(name == "BetterEnchant")
		{
			if(craftsystem.bEnchanting)
				return;
			// The tutorial hint is shown before the stone and gem checks, so it appears even when
			// the enchant is refused.
			if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
			{
				TutorialManager.GetInstance.Show(GameObject.Find ("BetterEnchant"), "더 안전한 강화를 \n 할 수 있습니다.");
			}
			else
			{
				TutorialManager.GetInstance.Show(GameObject.Find ("BetterEnchant"), "You'll get higher \n success rate");
			}

			// Stones (ID 5000 and above) are refused, as for Keep and SafeEnchant.
			if(UserInfoManager.GetInstance.userInfo.MySword.nSwordID >= 5000)
			{
				if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "돌은 더 이상 강화할 수 없습니다.");
				}
				else
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "Sorry, I can't enchant the stone");
				}
				return;
			}

			// Gem balance comes from the offer plugin's point query; a shortfall opens the
			// free-gem prompt instead of enchanting.
			if(TapjoyPlugin.QueryTapPoints() < craftsystem.nBetterEnchantCost)
			{
				NoGemPopup();
				return;
			}
			AndroidGoogleAnalytics.Instance.SendEvent("CreateSword", "Making","BetterEnchant");
			// The true argument marks the gem-paid enchant, while the gold-paid Enchant branch
			// passes false.
			StartCoroutine(craftsystem.EnchantFurther(true));
		}
		else if(name == "Enchant")	
		{
			if(craftsystem.bEnchanting)
				return;

			if(UserInfoManager.GetInstance.userInfo.MySword.nSwordID >= 5000)
			{
				if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "돌은 더 이상 강화할 수 없습니다");
				}
				else
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "Sorry, I can't enchant the stone");
				}
				return;
			}

			// The gold check uses nRefineCost; for example, a cost of 300 with 250 gold shows the
			// "300 gold" message and stops there.
			if(UserInfoManager.GetInstance.userInfo.nGold < craftsystem.nRefineCost)
			{
				if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK,craftsystem.nRefineCost.ToString() + "골드가 필요합니다.");
				}
				else
				{
					MessageBoxManager.GetInstance.Show(MBStyle.OK, "It is " +craftsystem.nRefineCost.ToString() + " golds to enchant further ");
				}
				return;
			}

			AndroidGoogleAnalytics.Instance.SendEvent("CreateSword", "Making", "Enchant");
			StartCoroutine(craftsystem.EnchantFurther(false));
		}
		else if(name == "FreeGem")	
		{
			// Opening the shop means enabling both its Camera and its UI camera so it renders and
			// takes input.
			GameObject.Find("ShopCamera").GetComponent<Camera>().enabled = true;
			GameObject.Find("ShopCamera").GetComponent<UICamera>().enabled = true;
		}
		else if(name == "Sell")				//판매
		{		
			// bSelling also blocks a second sale while the first FinishEnchanting coroutine is
			// still running.
			if(craftsystem.bEnchanting)
				return;
			if(craftsystem.bSelling)
				return;

			// StartCoroutine returns at the coroutine's first yield, so the tutorial and ad move
			// below run without waiting for the sale to finish.
			StartCoroutine(craftsystem.FinishEnchanting());

			if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
			{
				TutorialManager.GetInstance.Show(GameObject.Find ("MakeButton"), "계속 검을 만들어 \n 돈을 버세요");
			}
			else
			{
				TutorialManager.GetInstance.Show(GameObject.Find ("MakeButton"), "Make another sword \n to earn money");
			}

			NativeInterface.MoveAds(2);
		}
		else if(name == "RestoreBtn")
		{
			GameObject.Find("PopupShopCamera").GetComponent<Camera>().enabled = true;
			GameObject.Find("PopupShopCamera").GetComponent<UICamera>().enabled = true;
		}
		else if(name == "AdsRestoreBtn")
		{
			AndroidManager.GetInstance().StartWatchVideo();
		}
		else if(name == "Test")
		{
			Debug.Log ("Tset");
		}
	}

	void OnPress(bool bPress){
	}
	
	void OnDrag(Vector2 vDelta){
	}

	/// <summary>
	/// Shows an OK/Cancel box and names this object's ShowFullAds method as its callback.
	/// </summary>
	void NoGemPopup()
	{
		if(Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK_Cancel, "젬이 부족합니다. 젬을 무료로 획득할 수 있습니다" ,gameObject,"ShowFullAds");
		}
		else
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK_Cancel, "Not enough Gems, Do you want get free gems?",gameObject,"ShowFullAds");
		}
	}
	/// <summary>
	/// Acts only on an OK result: it hides the message box and opens the offer wall; on Cancel it
	/// does nothing.
	/// </summary>
	void ShowFullAds(bool bOK)
	{
		if(bOK)
		{
			MessageBoxManager.GetInstance.Hide();
			TapjoyPlugin.ShowOffers();
		}
	}
}
