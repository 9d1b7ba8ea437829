/*
 * Plain data record describing one monster and its stats.
 */
using UnityEngine;

public class NPCInfo {
	public int nNPCID;
	public int nPositionX;
	public string szMonsterName;
	public int nMonsterLevel;
	public int szMonsterAtk;
	public int nHP;
	public string sztype;
}
