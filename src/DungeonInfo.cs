/*
 * Plain data record for one dungeon: its level, NPCs, gold and gem rewards, entry cost, experience
 * and goblin count range.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonInfo {
	public int nDungeonID;
	public string szDungeonName;
	public int nDungeonLevel;
	public List<NPCInfo> lNPCInfo;
	
	public int nRewardType;
	public int nGoldReward;
	public double fMinGoldRate;
	public int nGemReward;
	public double fMinGemRate;
	
	public int nLevelLimit;
	
	public int nDungeonCost;
	public int nExp;
	
	public int nMinGoblin;
	public int nMaxGoblin;
}
