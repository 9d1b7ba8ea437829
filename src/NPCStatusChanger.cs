/*
 * Runs one monster's battle behaviour from the player's distance and its HP. Awake and Start look
 * up the player object, the BattleManager and the NPCGenerator by name. Start then copies nMaxHP,
 * already set by NPCGenerator, into nHP. Each frame, Update refreshes the health bar and moves the
 * monster between running, engaging and dying. SetDead counts the kill against
 * NPCGenerator.nGoblinCount and, on the last kill, finishes the battle with PVP or dungeon
 * rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCStatusChanger : MonoBehaviour {
	
	bool bSetEnermy;
	NPCStatus NpcStatus;
	GameObject GoPlayer;
	Transform TPlayer;
	float fRecentDamageTime;
	float fMinimumInterval;
	
	public float fRecentAttackTime;
	public float fAttackInterval;
		
	public GameObject goBattleManager;
	
	public int nHP;
	public int nMaxHP;
	
	
	public int nMaxAtk;
	
	private SBAnimationController PlayerAnimation;
	private SBAnimationController NPCAnimation;
	
	public UISprite goForegroundUISprite;
	
	private NPCGenerator npcGenerator;
	
	public int nKillGoblin;
	// Use this for initialization
	void Awake () {
		bSetEnermy = false;
		fMinimumInterval = 1.0f;
		fRecentDamageTime = 0f;
		
		fAttackInterval = 3f;
		fRecentAttackTime = 0f;
		
		GoPlayer = GameObject.Find("Valkyrie");
		goBattleManager = GameObject.Find("BattleManager");
		nKillGoblin = 0;
	}
	
	void Start() {
		npcGenerator = 
			GameObject.Find("NPCGenerator").GetComponent<NPCGenerator>();
		
		NpcStatus = gameObject.GetComponent<NPCStatus>();
		TPlayer = GoPlayer.GetComponent<Transform>();
		
		PlayerAnimation = TPlayer.GetComponent<SBAnimationController>();
		NPCAnimation = GetComponent<SBAnimationController>();
		
		nHP = nMaxHP;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Health bar fill is the remaining share of HP, so 30 of 120 gives 0.25.
		goForegroundUISprite.fillAmount = (float)nHP / nMaxHP;
		
		fRecentDamageTime += Time.deltaTime;
		fRecentAttackTime += Time.deltaTime;
		
		// HP of 0 or below kills the monster.
		if(nHP <= 0 && NpcStatus.CurrentStatus != NPCStatus.eNPCStatus.Dead) {
			// SetDead marks the status Dead before its first yield, so later frames fail the
			// status check and do not start it again.
			StartCoroutine(SetDead());
		}
		else if(Mathf.Abs(TPlayer.position.x - transform.position.x) < 2 && NpcStatus.CurrentStatus != NPCStatus.eNPCStatus.Dead){
			if(bSetEnermy == false)	SetReady2Fight();
			SetWaiting();
		}
		else if(Mathf.Abs(TPlayer.position.x - transform.position.x) < 3 && NpcStatus.CurrentStatus != NPCStatus.eNPCStatus.Dead){
			SetRunning();
			
		}
		
	}
	
	/// <summary>
	/// Hit effects show only after SetDamage has set bHitFXShow, and only for colliders whose name
	/// begins with "s" while the player plays Attack02 or Attack05. The flag is cleared first so
	/// one hit shows one pair of effects, and the delay is 0.7 s or 0.4 s depending on the attack.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider collider) {
		if(NpcStatus.bHitFXShow == true) {
			if(PlayerAnimation == null) {
				PlayerAnimation = TPlayer.GetComponent<SBAnimationController>();
			}
			
			if(collider.gameObject.name.ToString().Substring(0,1) == "s") {
				if(PlayerAnimation.animation.IsPlaying(AnimState.Attack02.ToString()) ||
					PlayerAnimation.animation.IsPlaying(AnimState.Attack05.ToString())) {
					NpcStatus.bHitFXShow = false;
					
					if(PlayerAnimation.animation.IsPlaying(AnimState.Attack02.ToString()))	{
						yield return new WaitForSeconds(0.7f);	
					}
					else if(PlayerAnimation.animation.IsPlaying(AnimState.Attack05.ToString())) {
						yield return new WaitForSeconds(0.4f);	
					}
					NpcStatus.ShowStatusFX(GlobalVariable.ParticleType.SparksHit);
					NpcStatus.ShowStatusFX(GlobalVariable.ParticleType.Blood);
					
				
				}
			}
			
			// A dead monster's collider is disabled, but only when this branch runs with
			// bHitFXShow set.
			if(NpcStatus.CurrentStatus == NPCStatus.eNPCStatus.Dead){
				gameObject.transform.GetComponent<Collider>().enabled = false;
			}
		}
	}
		
	
	public void SetRunning() {
		NpcStatus.CurrentStatus = NPCStatus.eNPCStatus.Run;	
		NpcStatus.ApplyNpcStatus();
	}
	
	/// <summary>
	/// Sets Idle rather than Waiting; both play the Idle animation.
	/// </summary>
	public void SetWaiting() {
		NpcStatus.CurrentStatus = NPCStatus.eNPCStatus.Idle;
		NpcStatus.ApplyNpcStatus();
		
	}
	
	public void SetAttack() {
		if(NpcStatus.CurrentStatus == NPCStatus.eNPCStatus.Dead)	return;
		NpcStatus.CurrentStatus = NPCStatus.eNPCStatus.Attack01;
		NpcStatus.ApplyNpcStatus();
	}
	
	/// <summary>
	/// Status and battle flags change first, then effects and sound, then the kill count. At zero,
	/// a revenge battle waits for the server update and drops the matching record before ShowWin.
	/// </summary>
	IEnumerator SetDead() {
		NpcStatus.CurrentStatus = NPCStatus.eNPCStatus.Dead;
		NpcStatus.ApplyNpcStatus();
		
		BattleManager btmanager = goBattleManager.GetComponent<BattleManager>();
		btmanager.bNPCReady2fight = false;
		btmanager.bPCReady2Fight = false;
		
		EffectManager.GetInstance.CreateEffect(5, 
                                        GlobalVariable.ParticleType.DeathGhost,
                                        0.02f,
                                        0.02f,
                                        1, 
                                        0, 
                                        transform.localPosition);
		
        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
		
		// The sword wears down by one per kill only while its duration is above 1.
		if(UserInfoManager.GetInstance.inventory[0].nSwordDuration > 1) {
			StartCoroutine(UserInfoNetwork.ErodeSword(1));
		}
		
		
		npcGenerator.nGoblinCount-- ;
		
		if(npcGenerator.nGoblinCount == 0 ) {
			
			if(GameDataManager.GetInstance.bRevenge == true )
			{
				yield return StartCoroutine(UserInfoNetwork.SetRevengeTrue());
				GameDataManager.GetInstance.listWhoAttackMe.Remove(GameDataManager.GetInstance.listWhoAttackMe.Find(FindPVPHistoryID));
			}
			
			btmanager.ShowWin();
			
			// PVP and revenge wins fly gold coins and settle the result. Dungeon wins award the
			// gem reward (logged instead of awarded in the Windows editor), then save the clear.
			if(GameDataManager.GetInstance.bPVP == true || GameDataManager.GetInstance.bRevenge == true) {
				EffectManager.GetInstance.FlyingEffect("goldCoin", 
				                                       Vector3.one, Vector3.zero,
				                                        GameObject.Find("UserGold").transform.position,
				                                        1, 10, 
				                                        "TopUICamera");
				StartCoroutine(btmanager.SetPvpResult());
			}
			else
			{
			if(Application.platform == RuntimePlatform.WindowsEditor)
			{
				Debug.Log(GameDataManager.GetInstance.nCurrentDungeonGemReward + " 젬을 지급했다");
			}
			else
			{
				TapjoyPlugin.AwardTapPoints(GameDataManager.GetInstance.nCurrentDungeonGemReward); //젬 지급
			}
				EffectManager.GetInstance.FlyingEffect("Diamond", 
			                                       Vector3.one, Vector3.zero,
			                                        GameObject.Find("UserGem").transform.position,
			                                        1, 5, 
			                                        "TopUICamera");
				
				
			StartCoroutine(UserInfoManager.GetInstance.SaveDungeonClear()); 
			// Keeps the highest cleared dungeon ID: with 7 stored and dungeon 5 cleared, it stays
			// 7.
			GameDataManager.GetInstance.nFarestClearDungeon = Mathf.Max(GameDataManager.GetInstance.nFarestClearDungeon , GameDataManager.GetInstance.nRequestDungeonID);
			}
		}
		
	}
	
	/// <summary>
	/// Matches the attack record whose nID equals the current pvpHistory entry.
	/// </summary>
	bool FindPVPHistoryID(PVPRecord pvpRecord) {
		if(pvpRecord.nID == GameDataManager.GetInstance.pvpHistory.nID) {
			return true;
		}
		return false;
	}
		
	
	
	/// <summary>
	/// Replays the animation of the current status and arms the next hit effect in OnTriggerEnter.
	/// </summary>
	public void SetDamage() {
		NpcStatus.ApplyNpcStatus();
		NpcStatus.bHitFXShow = true;
	}
	
	void SetReady2Fight() {
		bSetEnermy = true;
		goBattleManager.GetComponent<BattleManager>().SetReadytoFight(gameObject);
	}
	
	
}
