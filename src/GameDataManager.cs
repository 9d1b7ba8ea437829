using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton holding the game tables received from the server and the state of the current
/// dungeon or PvP battle. Every list starts empty, so nothing here is null before loading.
/// </summary>
public class GameDataManager
{
	private static GameDataManager instance = null;
	private static readonly object padlock = new object();

	public static GameDataManager GetInstance
	{
		get
		{
			lock (padlock)
			{
				if (instance == null)
				{
					instance = new GameDataManager();
				}

				return instance;
			}
		}
	}

	// Tables from the server.
	public List<Sword> ListAllSword = new List<Sword>();
	public List<Ingredient> ListAllIngredient = new List<Ingredient>();
	public List<ExpTable> ListExp = new List<ExpTable>();
	public List<GameSword> ListGameSword = new List<GameSword>();
	public List<AmazonCoupon> ListCoupon = new List<AmazonCoupon>();
	public List<MyCoupon> ListMycoupon = new List<MyCoupon>();
	public List<PurchasableCharacters> ListPurchasableCharacters = new List<PurchasableCharacters>();
	public List<UserCharacters> ListUserCharacters = new List<UserCharacters>();
	public List<NPCInfo> ListAllNPC = new List<NPCInfo>();
	public List<DungeonInfo> ListAllDungeon = new List<DungeonInfo>();
	public List<PVPInfo> ListAllPVP = new List<PVPInfo>();
	public List<PVPRecord> listWhoAttackMe = new List<PVPRecord>();

	// The battle being played: a PvP fight (bPVP), a revenge fight (bRevenge) or a dungeon.
	public bool bPVP;
	public bool bRevenge;
	public PVPRecord pvpHistory = new PVPRecord();
	public string szCurrentPvpOpponent = string.Empty;
	public int nRequestDungeonID;
	public int nFarestClearDungeon;
	public int nCurrentDungeonGemReward;

	// Page (from 0) the dungeon and PvP lists show.
	public int nCurrentDungeonListPage;
	public int nCurrentpvpListPage;

	public DateTime dtServerTime;
	public DateTime dtProtectEndTime;

	public Sword swordRecent = new Sword();
	public bool bPopUsed;
	public string szRecentBuyItem = string.Empty;

	/// <summary>
	/// The menu loads in 17 steps (MainMenuSystem shows step n as n/17 of "LOADING 100%").
	/// </summary>
	private const int nLoadingSteps = 17;
	private int nProgress = 0;

	/// <summary>
	/// Counts loading steps done, never past the 17 the loading has.
	/// </summary>
	public void AddProgress(int nStep)
	{
		nProgress = Mathf.Min(nProgress + nStep, nLoadingSteps);
		Debug.Log("LOADING " + nProgress + "/" + nLoadingSteps);
	}
}
