/*
 * Runs one battle between the Valkyrie player object and the current enemy, and shows the message
 * panels held in goBattleMsg. Awake freezes time with timeScale 0 and shows panel 0. ShowFight
 * swaps to panel 1, and GameStart hides it, caches the fighters' components through
 * SetStatusManager and restores timeScale 1. In Update, each side attacks only after
 * SetReadytoFight has flagged it and its attack timer exceeds its interval; the timer is then
 * reset and random damage is applied straight to the other side's HP. ShowWin and ShowLose choose
 * coin or gem rewards from the bPVP and bRevenge flags, while FixDurability and SetPvpResult are
 * coroutines that wait on UserInfoNetwork.
 */
using UnityEngine;
using System.Collections;
using System;

public class BattleManager : MonoBehaviour
{
	public	GameObject  	goPlayer;
	public	PCSatusManager	pcStatusManager;

	public	GameObject		goEnemy;
	public	NPCStatusChanger npcStatusChanger;
	
	public	PCStatus		pcStatus;
	public	NPCStatus		npcStatus;

	/// <summary>
	/// Paid repair button. Start shows it when the first inventory sword's duration is below 5, and
	/// its Cost child label holds the price that FixDurability and BattleButtonEventReceiver read.
	/// </summary>
	public	GameObject	goDurability;
	
	public	bool		bPCReady2Fight;
	public	bool		bNPCReady2fight;

	/// <summary>
	/// Needs at least four entries: 0 is shown in Awake, 1 by ShowFight, 2 by ShowWin and 3 by
	/// ShowLose.
	/// </summary>
	public	GameObject[] goBattleMsg;

	void Awake()
	{	
		if (goDurability == null) {
			 goDurability = GameObject.Find ("DurabilityBtn");	
		}
		// The battle starts paused. Time.deltaTime is 0 until GameStart sets timeScale back to 1.
		Time.timeScale = 0.0f;

		goPlayer = GameObject.Find("Valkyrie");
		
		bPCReady2Fight = false;
		bNPCReady2fight = false;

		goBattleMsg [0].SetActive (true);
	}
	
	void ShowFight()
	{
		goBattleMsg [0].SetActive (false);
		goBattleMsg [1].SetActive (true);
	}

	public void ShowWin ()
	{
		Debug.Log ("Win Message");
		goBattleMsg [2].SetActive (true);
		NativeInterface.MoveAds (2);

		// If bPVP and bRevenge are both true, no branch runs and the panel keeps its previous icon
		// and text.
		if (GameDataManager.GetInstance.bPVP && !GameDataManager.GetInstance.bRevenge) {
			goBattleMsg [2].transform.FindChild ("RewardIcon").GetComponent<UISprite> ().spriteName = "Icon_Coin_New";
			goBattleMsg [2].transform.FindChild ("Label").GetComponent<UILabel> ().text = GameDataManager.GetInstance.pvpHistory.nGameMoney.ToString ();
		
		} else if (GameDataManager.GetInstance.bRevenge && !GameDataManager.GetInstance.bPVP) {
			goBattleMsg [2].transform.FindChild ("RewardIcon").GetComponent<UISprite> ().spriteName = "Icon_Coin_New";
			goBattleMsg [2].transform.FindChild ("Label").GetComponent<UILabel> ().text = GameDataManager.GetInstance.pvpHistory.nGameMoney.ToString ();
		
		} else if (!GameDataManager.GetInstance.bRevenge && !GameDataManager.GetInstance.bPVP) {
			goBattleMsg [2].transform.FindChild ("RewardIcon").GetComponent<UISprite> ().spriteName = "Icon_Gem_New";
			goBattleMsg [2].transform.FindChild ("Label").GetComponent<UILabel> ().text = GameDataManager.GetInstance.nCurrentDungeonGemReward.ToString();
		}
		
	}
	
	public void ShowLose()
	{
		Debug.Log ("lose Message");
		goBattleMsg [3].SetActive (true);
		NativeInterface.MoveAds (2);
		Debug.Log ("pvp상태" + GameDataManager.GetInstance.bPVP);
		Debug.Log ("Revenge상태" + GameDataManager.GetInstance.bRevenge);
		if (GameDataManager.GetInstance.bPVP && !GameDataManager.GetInstance.bRevenge) {
			Debug.Log ("그냥 pvp 골드 보여줘");
			
			goBattleMsg [3].transform.FindChild ("RewardIcon").GetComponent<UISprite> ().spriteName = "Icon_Coin_New";
			goBattleMsg [3].transform.FindChild ("Label").GetComponent<UILabel> ().text = GameDataManager.GetInstance.pvpHistory.nGameMoney.ToString() + "\nMissing rewards ";
			// The revive price for PVP and revenge losses is 0.5% of the gold, rounded by
			// Convert.ToInt32 and raised to at least 1. 1000 gold gives 5; 100 gold gives 0.5,
			// which rounds to 0 and is raised to 1.
			goBattleMsg [3].transform.FindChild ("ReviveBtnFail").FindChild ("ReviveCost").transform.GetComponent<UILabel> ().text 
			= Convert.ToString (Mathf.Max (1, Convert.ToInt32 (GameDataManager.GetInstance.pvpHistory.nGameMoney * 0.005f)));
		
		} else if (GameDataManager.GetInstance.bRevenge && !GameDataManager.GetInstance.bPVP) {
			Debug.Log ("복수 pvp 골드 보여줘");
			goBattleMsg [3].transform.FindChild ("RewardIcon").GetComponent<UISprite> ().spriteName = "Icon_Coin_New";
			goBattleMsg [3].transform.FindChild ("Label").GetComponent<UILabel> ().text = GameDataManager.GetInstance.pvpHistory.nGameMoney.ToString() + "\nMissing rewards ";
			goBattleMsg [3].transform.FindChild ("ReviveBtnFail").FindChild ("ReviveCost").transform.GetComponent<UILabel> ().text 
			= Convert.ToString (Mathf.Max (1, Convert.ToInt32 (GameDataManager.GetInstance.pvpHistory.nGameMoney * 0.005f)));
		
		} else if (!GameDataManager.GetInstance.bRevenge && !GameDataManager.GetInstance.bPVP) {
			Debug.Log ("던전 전투다 젬 보여줘");
			goBattleMsg [3].transform.FindChild ("RewardIcon").GetComponent<UISprite> ().spriteName = "Icon_Gem_New";
			goBattleMsg [3].transform.FindChild ("Label").GetComponent<UILabel> ().text = GameDataManager.GetInstance.nCurrentDungeonGemReward.ToString() + "\nMissing rewards ";
			// The dungeon revive price is half the gem reward, rounded half to even by
			// Convert.ToInt32 and at least 1. 3 gems give 1.5, which rounds to 2; 5 gems give 2.5,
			// which also rounds to 2.
			goBattleMsg [3].transform.FindChild ("ReviveBtnFail").FindChild ("ReviveCost").transform.GetComponent<UILabel> ().text
			= Convert.ToString (Mathf.Max (1, Convert.ToInt32 (GameDataManager.GetInstance.nCurrentDungeonGemReward * 0.5f)));
		}
	}
	/// <summary>
	/// Closes the lose panel and hides ads.
	/// </summary>
	public void HideLose()
	{
		
		Debug.Log ("revive Message");
		NativeInterface.HideAds ();
		goBattleMsg [3].SetActive (false);
	}
	
	
	void GameStart()
	{
		goBattleMsg [1].SetActive (false);
		
		SetStatusManager ();
		
		Time.timeScale = 1.0f;
	}

	void Start ()
	{
		// Below 5 duration the repair button appears, priced at nSwordID squared: sword ID 7 costs
		// 49. Mathf.Pow returns a float, which is converted to text directly.
		if (UserInfoManager.GetInstance.inventory[0].nSwordDuration < 5) {
				GetComponent<BattleManager> ().goDurability.transform.FindChild ("Cost").GetComponent<UILabel> ().text
			= System.Convert.ToString (Mathf.Pow (UserInfoManager.GetInstance.inventory[0].nSwordID, 2));	
				GetComponent<BattleManager> ().goDurability.SetActive (true);
		}
	}


	public IEnumerator FixDurability ()
	{
			// The price is read back from the label set in Start or ErodeSword. The button is hidden before
			// spending so it cannot be pressed again during the network call.
			int nPrice = System.Convert.ToInt32 (GetComponent<BattleManager> ().goDurability.transform.FindChild ("Cost").GetComponent<UILabel> ().text);
			GetComponent<BattleManager> ().goDurability.SetActive (false);

			TapjoyPlugin.SpendTapPoints (nPrice);
	
				// Passes ErodeSword the negated gap to 50: duration 3 gives -47. The coroutine
				// waits for that request to finish.
				yield return StartCoroutine (UserInfoNetwork.ErodeSword ((-1) * (50 - UserInfoManager.GetInstance.inventory [0].nSwordDuration)));
		
				yield return true;
	}

	/// <summary>
	/// Caches the status components from goPlayer and goEnemy. A null object leaves its earlier
	/// references unchanged, and Update runs combat only once both pcStatusManager and
	/// npcStatusChanger are set.
	/// </summary>
	public void SetStatusManager()
	{	
		if(goPlayer != null)
		{
			pcStatusManager=goPlayer.GetComponent<PCSatusManager>();
			pcStatus = goPlayer.GetComponent<PCStatus>();
		}
		
		if(goEnemy != null)
		{
			npcStatusChanger=goEnemy.GetComponent<NPCStatusChanger>();
			npcStatus = goEnemy.GetComponent<NPCStatus>();
		}
			
	}
	
	void Update ()
	{
		if(null != pcStatusManager && null != npcStatusChanger)
		{
			
			//플레이어 공격을 한다.
			if(true == bPCReady2Fight && false == (pcStatus.CurrentPCStatus == AnimState.Dead) && goPlayer != null && pcStatusManager.fAttackInterval < pcStatusManager.fRecentAttackTime && npcStatus.CurrentStatus != NPCStatus.eNPCStatus.Dead)
			{
				// Resetting the timer means the next hit waits until fRecentAttackTime again
				// exceeds fAttackInterval.
				pcStatusManager.fRecentAttackTime = 0;
				
				pcStatusManager.PlayerHitEnermy();
				
				// 몬스터 데미지 입힘 
				
				npcStatusChanger.SetDamage();
				
				

				// sword가 없을 경우 공격력 고정하기. 
				if (UserInfoManager.GetInstance.inventory [0].nSwordDuration < 5) {
						// With a sword duration below 5, the roll is cut to a tenth and truncated:
						// a roll of 47 deals 4.
						int nSwordlessDamage = (int)(UnityEngine.Random.Range (pcStatusManager.nMinAttack, pcStatusManager.nMaxAttack) * 0.1f);
						EffectManager.GetInstance.NormalDamageEffect ("DamageEffectPanel", Vector3.one, Vector3.zero, npcStatusChanger.goBattleManager.GetComponent<BattleManager> ().goEnemy, nSwordlessDamage.ToString ());
						npcStatusChanger.nHP = npcStatusChanger.nHP - nSwordlessDamage; 			
				} else {	// 무난하게 데미지 주기 
						int nNormalDamage = (int)UnityEngine.Random.Range (pcStatusManager.nMinAttack, pcStatusManager.nMaxAttack);
						EffectManager.GetInstance.NormalDamageEffect ("DamageEffectPanel", Vector3.one, Vector3.zero, npcStatusChanger.goBattleManager.GetComponent<BattleManager> ().goEnemy, nNormalDamage.ToString ());
						npcStatusChanger.nHP = npcStatusChanger.nHP - nNormalDamage; 			
				}
					
				
			}
		
			// 몬스터가 공격하기 
			if(true == bNPCReady2fight && false == (npcStatus.CurrentStatus == NPCStatus.eNPCStatus.Dead) && goEnemy != null)
			{
				
				// if monster 
				if(npcStatusChanger.fAttackInterval < npcStatusChanger.fRecentAttackTime)
				{
					npcStatusChanger.fRecentAttackTime = 0;
				
					npcStatusChanger.SetAttack();
					SoundEffect.GetInstanceMonsterAttack.MonsterAttack();
					
				
					pcStatusManager.Damage();

					
					// A monster hit is between half and 1.3 times nMaxAtk, rounded to the nearest
					// int; nMaxAtk 10 gives 5 to 13. Player HP is reduced with no floor at 0.
					int nDamege=System.Convert.ToInt32(UnityEngine.Random.Range(npcStatusChanger.nMaxAtk * 0.5f,npcStatusChanger.nMaxAtk * 1.3f));

					EffectManager.GetInstance.NormalDamageEffect ("DamageEffectPanel", Vector3.one, Vector3.zero, pcStatusManager.goBattleManager.GetComponent<BattleManager> ().goPlayer, nDamege.ToString ());
					
					pcStatusManager.nCurrentPlayerHP -= nDamege;
			    
				}	
				else
				{
					// Between monster hits, the enemy is put into its waiting state every frame.
					npcStatusChanger.SetWaiting();
				}
			}
			
			
		}
		
		//Enemy가 파괴될 경우 setEnemy 에서 값 반영 
		if(npcStatus != null && npcStatus.CurrentStatus == NPCStatus.eNPCStatus.Dead)
		{
			setEnemy(null);
		}
	}
	
	/// <summary>
	/// A null argument changes nothing. The cached enemy components are fetched again only when
	/// none are cached or the cached one belongs to an object with a different name.
	/// </summary>
	public void setEnemy(GameObject Enemy)
	{
		
		if(null != Enemy)
		{
			goEnemy=Enemy;
		
			if(npcStatusChanger == null || npcStatusChanger.transform.name != Enemy.transform.name)
			{
				SetStatusManager();
			}
		}
	}
	
	/// <summary>
	/// Any fighter not named Valkyrie counts as the enemy. The ready flag stays true once set, and
	/// components are fetched again under the same name rule as setEnemy.
	/// </summary>
	public void SetReadytoFight(GameObject goFighter)
	{
		if(goFighter.transform.name == "Valkyrie")
		{
			bPCReady2Fight=true;
			
			
			if(pcStatusManager == null || pcStatusManager.transform.name != goFighter.transform.name)
			{
				SetStatusManager();
			}
		}
		else
		{
			bNPCReady2fight=true;
			
			if(npcStatusChanger == null || npcStatusChanger.transform.name != goFighter.transform.name)
			{
				SetStatusManager();
			}		
		}
	}


		/// <summary>
		/// Sends the PVP history serialized by xmlMaker and waits for it, then reloads the account
		/// info and refreshes the HUD. The catch covers a scene with no HudManager object, where
		/// Find returns null.
		/// </summary>
		public IEnumerator SetPvpResult ()
		{
				// pvp History 서버에 보내기. 
				
				
				yield return StartCoroutine (UserInfoNetwork.SetPVPHistory (xmlMaker.GetXML<PVPRecord> (GameDataManager.GetInstance.pvpHistory)));
				
				// get user info 
				
				Debug.Log ("사용자 정보를 가져온다. 이미 서버에서 골드를 차감해야 한다. 보안을 최대한 신경 쓴다. ");
				yield return StartCoroutine (UserInfoNetwork.ReceiveAccountInfo ());
				 
				try {
						GameObject.Find ("HudManager").GetComponent<HudManager> ().UpdateUserAsset ();
			
				} catch {
						Debug.Log ("hudmanager 없다");
				}
		}

}
