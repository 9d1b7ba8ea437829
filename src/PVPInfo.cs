/*
 * Plain data record for one PVP opponent's profile, gold, levels and timing.
 */
using UnityEngine;
using System;

public class PVPInfo {
	public string szUDID;
	public string szName;
	public int nGold;
	public int nLevel;
	public int nDefenceLevel;
	public int nItemHour;
	public DateTime dtAffectedtime;
}
