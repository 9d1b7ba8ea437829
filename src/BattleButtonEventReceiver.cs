/*
 * Handles the battle screen's Escape key and its button clicks. Escape opens an OK/Cancel quit box
 * whose answer comes back to ExitGame, and OnClick picks an action by the clicked GameObject's
 * name. The HP and skill buttons are free when their Foreground sprite fill is 0. Otherwise they
 * cost the number shown in a label, which is checked against the TapjoyPlugin point balance before
 * spending. A shortfall opens NoGemPopup, whose answer comes back to ShowFullAds. Combat values
 * are changed directly on the BattleManager and PCSatusManager that Start looks up.
 */
using UnityEngine;
using System;


public class BattleButtonEventReceiver : MonoBehaviour
{
		public PCSatusManager	pcStatusManager;
		public BattleManager	battleManager;

		void Start ()
		{
				// Both references are looked up by object name and overwrite any values set in the
				// Inspector. If the scene has no object named BattleManager or Valkyrie, Find
				// returns null and these lines throw.
				battleManager   = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();
				pcStatusManager = GameObject.Find ("Valkyrie").GetComponent<PCSatusManager> ();
		}

		void Update ()
		{		
				if (Input.GetKeyDown (KeyCode.Escape)) {
						// The Korean message is used when either the device language is Korean or
						// the user's saved language setting equals that Korean label; any other
						// case gets the English text.
						if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
								MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "정말 게임을 종료하시겠습니까?", gameObject, "ExitGame");
						} else {
								MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "Are you sure to quit?", gameObject, "ExitGame");
						}
				}
		}

		/// <summary>
		/// Callback named in the Show calls in Update. Cancel (bOK false) does nothing here, so the
		/// game keeps running.
		/// </summary>
		void ExitGame (bool bOK)
		{
				if (bOK) {
						MessageBoxManager.GetInstance.Hide ();
						Application.Quit ();
				}
		}

		/// <summary>
		/// Dispatches on the clicked GameObject's name; a name not listed here does nothing.
		/// </summary>
		void OnClick ()
		{

				if (name == "HPButton") {
						UISprite uiHpButton = transform.FindChild ("Foreground").GetComponent<UISprite> ();

						// A fill of exactly 0 means the free use is ready, and setting it to 1
						// uses it up; nothing in this class lowers it again.
						if (uiHpButton.fillAmount == 0) {
								uiHpButton.fillAmount = 1;
		
								EffectManager.GetInstance.CreateEffect (6, GlobalVariable.ParticleType.ResurrectionEffect, 1, 1, 1, 10, battleManager.goPlayer.transform.localPosition);
			
								// Heals 20, clamped at the maximum: 90 of 100 becomes 110, then
								// 100.
								pcStatusManager.nCurrentPlayerHP += 20;
								if (pcStatusManager.nCurrentPlayerHP > pcStatusManager.nMaxPlayerHP) {
					
										pcStatusManager.nCurrentPlayerHP = pcStatusManager.nMaxPlayerHP;
								}
						} else {
								// Paid path: the price is parsed from the HPGemlabel text, so
								// non-numeric text throws here. The label is read a second time
								// when spending.
								int nTapjoyPoints = Convert.ToInt32 (GameObject.Find ("HPGemlabel").GetComponent<UILabel> ().text);
								if (TapjoyPlugin.QueryTapPoints () < nTapjoyPoints) {
										NoGemPopup ();
								} else {
										TapjoyPlugin.SpendTapPoints (Convert.ToInt32 (GameObject.Find ("HPGemlabel").GetComponent<UILabel> ().text));
				
										EffectManager.GetInstance.CreateEffect (6, GlobalVariable.ParticleType.ResurrectionEffect, 1, 1, 1, 10, battleManager.goPlayer.transform.localPosition);
					
										pcStatusManager.nCurrentPlayerHP += 20;
										if (pcStatusManager.nCurrentPlayerHP > pcStatusManager.nMaxPlayerHP) {
						
												pcStatusManager.nCurrentPlayerHP = pcStatusManager.nMaxPlayerHP;
										}
								}
						}
				} else if (name == "SkillButton") {
					
						// Same free or paid rule as the HP button, but it deals a fixed 20 to the
						// enemy's nHP with no floor at 0 and shows "20" as the damage number.
						UISprite uiSkillButton = transform.FindChild ("Foreground").GetComponent<UISprite> ();	
						if (uiSkillButton.fillAmount == 0) {
								uiSkillButton.fillAmount = 1;
								EffectManager.GetInstance.CreateEffect (1, GlobalVariable.ParticleType.LightningStrike, 1, 1, 1, 10, 
							              battleManager.goEnemy.transform.localPosition);
								
								
								battleManager.npcStatusChanger.nHP -= 20;
								EffectManager.GetInstance.NormalDamageEffect ("DamageEffectPanel", Vector3.one, Vector3.
						              zero, battleManager.goEnemy, "20");
						} else {
								int nTapjoyPoints = Convert.ToInt32 (GameObject.Find ("SkillGemlabel").GetComponent<UILabel> ().text);
								if (TapjoyPlugin.QueryTapPoints () < nTapjoyPoints) {
										NoGemPopup ();
								} else {
										TapjoyPlugin.SpendTapPoints (Convert.ToInt32 (GameObject.Find ("SkillGemlabel").GetComponent<UILabel> ().text));
										EffectManager.GetInstance.CreateEffect (1, GlobalVariable.ParticleType.LightningStrike, 1, 1, 1, 10, 
						              battleManager.goEnemy.transform.localPosition);
										battleManager.npcStatusChanger.nHP -= 20;
										EffectManager.GetInstance.NormalDamageEffect ("DamageEffectPanel", Vector3.one, Vector3.
						              zero, battleManager.goEnemy, "20");
								}
						}
				} else if (name == "DurabilityBtn") {
						Debug.Log ("DurabilityBtn");

						// Only the balance is checked here. BattleManager.FixDurability reads the
						// same Cost label again and does the spending.
						int nbtnprice = Convert.ToInt32 (battleManager.goDurability.transform.FindChild ("Cost").GetComponent<UILabel> ().text);
						if (TapjoyPlugin.QueryTapPoints () < nbtnprice) {
								NoGemPopup ();	
						} else {
								StartCoroutine (battleManager.FixDurability ());
						}
				} else if (name == "ExitBtnWin") {
			
						// Both exit buttons hide ads and load MakeSwordScene.
						NativeInterface.HideAds ();
						Application.LoadLevel ("MakeSwordScene");
				} else if (name == "ExitBtnFail") {
						NativeInterface.HideAds ();
						Application.LoadLevel ("MakeSwordScene");
				} else if (name == "ReviveBtnFail") {
						NativeInterface.HideAds ();
						Debug.Log ("Character revived");
			
						// ReviveCost is filled in by BattleManager.ShowLose. Ads are hidden before
						// the balance check, and the spend is at least 1, so a cost label of 0
						// still takes one point.
						int nTapjoyPoints = Convert.ToInt32 (GameObject.Find ("ReviveCost").GetComponent<UILabel> ().text);
						if (TapjoyPlugin.QueryTapPoints () >= nTapjoyPoints) {
								TapjoyPlugin.SpendTapPoints (Mathf.Max (nTapjoyPoints, 1));
								battleManager.pcStatusManager.Revive ();
						} else {
								NoGemPopup ();
						}
				} else if (name == "ListBtnWin") {
						// bPVP selects the PVP list, then bRevenge selects the revenge history
						// from page 0, then the dungeon list is used when both are false. If both
						// flags are true, no branch runs. Each list is shown by enabling both the
						// Camera and the UICamera on its camera object.
						if (GameDataManager.GetInstance.bPVP) { // pvp 목록 보여줘 
								Debug.Log ("pvp목록 보여줘");
								NativeInterface.MoveAds (2);
								MainMenuSystem.GetInstance.CreatePvpList (GameDataManager.GetInstance.nCurrentpvpListPage);	
								
								GameObject.Find ("pvpListCamera").GetComponent<Camera> ().enabled = true;
								GameObject.Find ("pvpListCamera").GetComponent<UICamera> ().enabled = true;
						} else if (GameDataManager.GetInstance.bRevenge) { // 복수 목록 보여줘
								Debug.Log ("revenge목록 보여줘");
								NativeInterface.MoveAds (2);
								StartCoroutine (MainMenuSystem.GetInstance.CreatePvpHistoryList (0));
								
								GameObject.Find ("PVPHistoryListCamera").GetComponent<Camera> ().enabled = true;
								GameObject.Find ("PVPHistoryListCamera").GetComponent<UICamera> ().enabled = true;
						} else if (!GameDataManager.GetInstance.bPVP && !GameDataManager.GetInstance.bRevenge) { // dungeon 목록 보여줘 
								Debug.Log ("dungeon 목록 보여줘");
								NativeInterface.MoveAds (2);
								MainMenuSystem.GetInstance.CreateDungeonList (GameDataManager.GetInstance.nCurrentDungeonListPage);	
					
								GameObject.Find ("DungeonListCamera").GetComponent<Camera> ().enabled = true;
								GameObject.Find ("DungeonListCamera").GetComponent<UICamera> ().enabled = true;
						}
				} else {

				}
		}

		void OnPress (bool bPress)
		{
		

		}

		void OnDrag (Vector2 vDelta)
		{
			
		}

		/// <summary>
		/// Callback from the NoGemPopup box: OK hides the box and calls TapjoyPlugin.ShowOffers.
		/// </summary>
		void ShowFullAds (bool bOK)
		{
				if (bOK) {
						MessageBoxManager.GetInstance.Hide ();
						TapjoyPlugin.ShowOffers ();
				}
		}

		/// <summary>
		/// Shown when a paid action costs more than the current point balance; the language is
		/// chosen the same way as for the quit prompt.
		/// </summary>
		void NoGemPopup ()
		{
				if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어") {
						MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "젬이 부족합니다. 젬을 무료로 획득할 수 있습니다", gameObject, "ShowFullAds");
				} else {
						MessageBoxManager.GetInstance.Show (MBStyle.OK_Cancel, "Not enough Gems, Do you want get free gems?", gameObject, "ShowFullAds");
				}
		}
}
