/*
 * Builds and spawns the monster lineup for a battle. On start it picks a dungeon ID from game-wide
 * state: the PVP opponent's level, the revenge target's level, or the requested dungeon. It then
 * fills lMonsterList with randomly chosen level-appropriate NPCInfo entries and instantiates one
 * prefab per entry. nDungeonArrayNo must be set by CreateMosnterList before FindLevel runs, and
 * nGoblinCount is later counted down by NPCStatusChanger.SetDead to detect the win.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCGenerator : MonoBehaviour {
	
	List<NPCInfo> lMonsterList = new List<NPCInfo>();
	
	/// <summary>
	/// Index into ListAllDungeon, set by CreateMosnterList and read by FindLevel.
	/// </summary>
	public int nDungeonArrayNo = -1;
	
	/// <summary>
	/// Number of monsters still alive; set once per list build and decremented by each
	/// NPCStatusChanger on death, so zero means the battle is won.
	/// </summary>
	public int nGoblinCount = -1;
	
	/// <summary>
	/// Each branch runs the list build to completion before CreateMonsters reads lMonsterList. In
	/// PVP and revenge battles, the opponent's nLevel is passed as the dungeon ID.
	/// </summary>
	IEnumerator Start () 	{
		if ( GameDataManager.GetInstance.bPVP == true ) {
			yield return StartCoroutine(CreateMosnterList( GameDataManager.GetInstance.ListAllPVP.Find(FindPVPLevel).nLevel ));
		}
		else if( GameDataManager.GetInstance.bRevenge == true ) 
		{
			yield return StartCoroutine(CreateMosnterList(GameDataManager.GetInstance.listWhoAttackMe.Find(findPVPHistoryLevel).nLevel));
		}
		else {
			yield return StartCoroutine(CreateMosnterList( GameDataManager.GetInstance.nRequestDungeonID ));
		}
		
		yield return StartCoroutine(CreateMonsters());
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Awake () {
		
	}
	
	public IEnumerator CreateMosnterList(int nDungeonID) {
		
		lMonsterList.Clear();
		List<NPCInfo> lLevelMonster = new List<NPCInfo>();
		
		// If several dungeons share the ID, the last match wins.
		for(int i=0; i<GameDataManager.GetInstance.ListAllDungeon.Count; i++)
		{
			if(GameDataManager.GetInstance.ListAllDungeon[i].nDungeonID == nDungeonID)
			{
				nDungeonArrayNo  = i;
			}
		}
		
		
		
		
		// Unity's integer Random.Range excludes the maximum, so nMinGoblin 3 and nMaxGoblin 6
		// yield 3, 4 or 5 monsters.
		nGoblinCount = Random.Range( GameDataManager.GetInstance.ListAllDungeon[nDungeonArrayNo].nMinGoblin
													, GameDataManager.GetInstance.ListAllDungeon[nDungeonArrayNo].nMaxGoblin);
		
		lLevelMonster = GameDataManager.GetInstance.ListAllNPC.FindAll(FindLevel);
		
		for(int i=0 ; i<nGoblinCount ; i++ )
		{
			NPCInfo npcInfo = new NPCInfo();
			// Any matching NPC can be picked. The entry is shared, not copied, so nPositionX is
			// written into the shared NPCInfo.
			npcInfo = lLevelMonster[Random.Range(0, lLevelMonster.Count)];
			// Monsters are spaced 5 units apart starting at 1, giving x = 1, 6, 11 and so on,
			// which matches the positions CreateMonsters assigns.
			npcInfo.nPositionX = i*5+1;
			lMonsterList.Add(npcInfo);
		}
		yield return true;
	}
	
	/// <summary>
	/// Accepts NPCs below dungeon level plus five: a level 10 dungeon allows monster levels up to
	/// 14, including every lower level.
	/// </summary>
	bool FindLevel(NPCInfo npc) {
		if(npc.nMonsterLevel < GameDataManager.GetInstance.ListAllDungeon[nDungeonArrayNo].nDungeonLevel+5)
		{
			return true;
		}
		return false;
	}
	
	bool FindPVPLevel(PVPInfo pvpinfo) {
		if(pvpinfo.szUDID == GameDataManager.GetInstance.szCurrentPvpOpponent)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Matches the attack record whose attacker is the current opponent; used for revenge battles.
	/// </summary>
	bool findPVPHistoryLevel(PVPRecord pvpRecord)
	{
		if(pvpRecord.szAttackerID == GameDataManager.GetInstance.szCurrentPvpOpponent)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Spawns in two passes. The first pass picks the prefab and weapon from sztype, and the second
	/// places each object and copies its stats. Orc and Troll share a prefab but get different
	/// weapons, and an unrecognised type gets the wizard prefab with no WeaponIndex set.
	/// </summary>
	public IEnumerator CreateMonsters()
	{
		
		List<GameObject> lmonster = new List<GameObject>();
		
		for(int i=0; i<lMonsterList.Count; i++)
		{
			GameObject NpcGo;
			
			if(lMonsterList[i].sztype == "Warrior")
			{
				NpcGo = Instantiate(Resources.Load("Prefab/NPC/mon_orcWarrior"), Vector3.zero, Quaternion.Euler(0,270,0)) as GameObject;
				NpcGo.name = i.ToString() + "mon";
				NpcGo.transform.GetComponentInChildren<weaponControl>().WeaponIndex = "Hammer01";
				
			}
			else if(lMonsterList[i].sztype == "Wizard")
			{
				NpcGo = Instantiate(Resources.Load("Prefab/NPC/mon_goblinWizard"), Vector3.zero, Quaternion.Euler(0,270,0)) as GameObject;
				NpcGo.name = i.ToString() + "mon";
				NpcGo.transform.GetComponentInChildren<weaponControl>().WeaponIndex = "Staff03";
			}
			else if(lMonsterList[i].sztype == "Orc")
			{
				NpcGo = Instantiate(Resources.Load("Prefab/NPC/mon_orgeHitter"), Vector3.zero, Quaternion.Euler(0,270,0)) as GameObject;
				NpcGo.name = i.ToString() + "mon";
				NpcGo.transform.GetComponentInChildren<weaponControl>().WeaponIndex = "Axe02";
			}
			else if(lMonsterList[i].sztype == "Troll")
			{
				NpcGo = Instantiate(Resources.Load("Prefab/NPC/mon_orgeHitter"), Vector3.zero, Quaternion.Euler(0,270,0)) as GameObject;
				NpcGo.name = i.ToString() + "mon";
				NpcGo.transform.GetComponentInChildren<weaponControl>().WeaponIndex = "Blunt02";
			}
			else
			{
				NpcGo = Instantiate(Resources.Load("Prefab/NPC/mon_goblinWizard"), Vector3.zero, Quaternion.Euler(0,270,0)) as GameObject;
				NpcGo.name = i.ToString() + "mon";
			}
			
			
			lmonster.Add(NpcGo);
		}
		
		
		for(int i=0;i<lmonster.Count; i++)
		{
			// Index i links each spawned object to lMonsterList[i]. The label reads, for example,
			// "Lv 3. Goblin".
			lmonster[i].transform.localPosition = new Vector3(i*5+1, 0, 0);
			lmonster[i].transform.FindChild("NameLabel").GetComponent<UILabel>().text =
				"Lv "+lMonsterList[i].nMonsterLevel.ToString()+". "+lMonsterList[i].szMonsterName.ToString();
			
			NPCStatusChanger npc = lmonster[i].GetComponent<NPCStatusChanger>();
			// These are set before the object's Start runs on a later frame, where
			// NPCStatusChanger copies nMaxHP into nHP.
			npc.nMaxHP = lMonsterList[i].nHP;
			npc.nMaxAtk = lMonsterList[i].szMonsterAtk;
			
		}
		
		
		yield return true;
	}
}
