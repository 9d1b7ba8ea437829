using System;

/// <summary>
/// One PvP battle: who attacked whom, the gold taken, and whether the defender took revenge.
/// </summary>
public class PVPRecord {
	public long nID;
	public string szAttackerID;
	public string szDefenderID;
	public int nGameMoney;
	/// <summary>
	/// The attacker's level.
	/// </summary>
	public int nLevel;
	public DateTime dtBattleTime;
	public bool bApplied;
	public DateTime dtAppliedTime;
	public bool bRevenged;
}
