// The battle's jobs (SwordUse), entered from the menu the way a player does and fought on the engine stand-in's
// frames against the server stand-in, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test seeds the server, loads the menu, taps through it into the battle scene and steps
/// frames with RunUntil until the expected panel appears. It then checks the server state, the
/// Tapjoy points and the UI.
/// </summary>
public class SwordUseSceneTests
{
	/// <summary>A fresh server whose player keeps that sword (and whatever seed sets), then the menu loaded.</summary>
	static void Begin(int nSwordID, int nDuration, Action<State, Account> seed = null)
	{
		Play.Begin(null);
		// nNextInventoryID++ gives the row its own id and advances the counter. The row is added
		// before the menu loads, so the menu's first fetch sees it.
		Play.Me.listInventory.Add(new Inventory { ID = Play.State.nNextInventoryID++, nSwordID = nSwordID, nSwordDuration = nDuration });
		if (seed != null) seed(Play.State, Play.Me);
		EngineHost.LoadScene("MenuScene");
		Program.Settle();
	}

	/// <summary>Waits (real time) until no request is out, so a busy machine does not let the fight run on meanwhile.</summary>
	static void Answered()
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (EngineHost.PendingRequests > 0 && sw.ElapsedMilliseconds < 5000) Thread.Sleep(1);
	}

	/// <summary>Monsters that hit hard (the player of 100 HP falls in a few blows).</summary>
	static void StrongMonsters(State state, Account me)
	{
		// Every NPC's attack is set to 40, so the 100 HP player falls in three blows.
		foreach (NPCInfo npc in state.listNPC) npc.szMonsterAtk = 40;
	}

	/// <summary>Another player, level 1, unshielded, with that gold.</summary>
	static void Opponent(State state, int nGold)
	{
		Account other = state.GetAccount("player-0");
		other.user.nGold = nGold;
		// The shield ended an hour ago, so the opponent can be raided.
		other.dtProtectEnd = DateTime.UtcNow.AddHours(-1);
	}

	/// <summary>Dungeon 1 from the menu's list; settled (its objects started, the account fetched) unless asked not to.</summary>
	static void EnterDungeon1(bool bSettle = true)
	{
		Play.Tap("DungeonListBtn");
		GameObject.Find("1/StartBtn").SendMessage("OnClick");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "SwordUse", 5f), Play.Box());
		if (bSettle) Program.Settle();
	}

	/// <summary>Frames until done, at most that many game seconds; a request is answered before the next frame.</summary>
	static bool RunUntil(Func<bool> done, float fSeconds)
	{
		// t counts game seconds in FrameStep steps. For example, with 60 seconds the loop runs at
		// most 60 / FrameStep frames.
		for (float t = 0f; t < fSeconds; t += EngineHost.FrameStep)
		{
			// The condition is checked before every frame, so one that already holds costs no
			// frames. The last check after the loop catches a condition met on the final frame.
			if (done()) return true;
			Answered();
			EngineHost.Step();
		}
		return done();
	}

	static bool Shown(string szName)
	{
		return GameObject.Find(szName) != null;
	}

	static PCSatusManager Player()
	{
		return GameObject.Find("Valkyrie").GetComponent<PCSatusManager>();
	}

	static NPCStatusChanger[] Monsters()
	{
		return (NPCStatusChanger[])UnityEngine.Object.FindObjectsOfType(typeof(NPCStatusChanger));
	}

	static int Count(string szName)
	{
		int n = 0;
		// Only direct children of the effect root are counted.
		foreach (Transform t in NcEffectBehaviour.GetRootInstanceEffect().transform) if (t.name == szName) n++;
		return n;
	}

	[Fact]
	public void DungeonWin_AwardsGems_WearsTheSword_SavesTheClear_ThenListAndExit()
	{
		Begin(7, 50);
		// The dungeon is left unsettled so the start message and the zero time scale can be seen
		// before play begins.
		EnterDungeon1(false);
		Assert.True(Shown("StartMsg"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(RunUntil(() => Shown("FightMsg"), 1.5f));
		Assert.True(RunUntil(() => Time.timeScale == 1f, 1.5f));
		int nMonsters = Monsters().Length;
		Assert.InRange(nMonsters, 2, 3);

		Assert.True(RunUntil(() => Shown("WinPanel"), 60f));
		int nReward = GameDataManager.GetInstance.nCurrentDungeonGemReward;
		Assert.Equal("Icon_Gem_New", GameObject.Find("WinPanel/RewardIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal(nReward.ToString(), Play.Text("WinPanel/Label"));
		// The gem reward is credited as Tapjoy points, which start at 0.
		Assert.Equal(nReward, TapjoyPlugin.QueryTapPoints());
		Assert.True(Shown("Diamond(Clone)"));
		Assert.Equal(1, GameDataManager.GetInstance.nFarestClearDungeon);
		// The dead are removed; each kill wore the sword by one on the server.
		Assert.True(RunUntil(() => Monsters().Length == 0, 4f));
		// Each kill wears the sword by one, so 2 monsters leave 48 on the server and in the local
		// inventory.
		Assert.Equal(50 - nMonsters, Play.Me.listInventory[0].nSwordDuration);
		Assert.Equal(50 - nMonsters, UserInfoManager.GetInstance.inventory[0].nSwordDuration);

		Play.Tap("ListBtnWin");
		Assert.True(Play.Open("DungeonListCamera"));
		Assert.Equal("Goblin Cave", Play.Text("DungeonUIGrid/1/dungeonTitle"));
		Play.Tap("ExitBtnWin");
		Assert.Equal("MakeSwordScene", EngineHost.CurrentScene);
	}

	[Fact]
	public void Hits_ShowSparksBloodAndDamageNumbers()
	{
		Begin(7, 50, (state, me) => { foreach (NPCInfo npc in state.listNPC) npc.nHP = 500; });
		EnterDungeon1();
		Assert.True(RunUntil(() => Count("SparksHit0") > 0 && Count("Blood0") > Count("SparksHit0"), 30f));
		// The sword's hit shows sparks and blood on the monster; the monster's blow shows blood on the player.
		PCSatusManager player = Player();
		Assert.True(player.nCurrentPlayerHP < 100);
		// The bar's fill is HP over the full 100.
		Assert.Equal(player.nCurrentPlayerHP / 100f, GameObject.Find("PlayerHP/Foreground").GetComponent<UISprite>().fillAmount, 3);
		NPCStatusChanger monster = GameObject.Find("BattleManager").GetComponent<BattleManager>().npcStatusChanger;
		Assert.True(monster.nHP < 500);
		// The monster's bar fills by its HP over the seeded 500.
		Assert.Equal(monster.nHP / 500f, monster.goForegroundUISprite.fillAmount, 3);
		string szDamage = GameObject.Find("DamageEffectPanel(Clone)").transform.GetChild(0).GetComponent<UILabel>().text;
		Assert.True(int.Parse(szDamage) > 0);
	}

	[Fact]
	public void DungeonLost_ShowsTheMissedReward_AndRevivesForGems()
	{
		// Swordless with the first sword: a tenth of 5 to 8 is 0, so the player cannot win.
		Begin(1, 3, StrongMonsters);
		EnterDungeon1();
		Assert.True(RunUntil(() => Shown("LosePanel"), 60f));
		Assert.Equal(AnimState.Dead, GameObject.Find("Valkyrie").GetComponent<PCStatus>().CurrentPCStatus);
		Assert.Equal("Icon_Gem_New", GameObject.Find("LosePanel/RewardIcon").GetComponent<UISprite>().spriteName);
		// Dungeon 1 rewards 1 or 2 gems; half of it rounds to 0 or 1, raised to 1.
		Assert.InRange(GameDataManager.GetInstance.nCurrentDungeonGemReward, 1, 2);
		Assert.Equal(GameDataManager.GetInstance.nCurrentDungeonGemReward + "\nMissing rewards ", Play.Text("LosePanel/Label"));
		// The revive cost here is 1 gem.
		Assert.Equal("1", Play.Text("ReviveCost"));

		Play.Tap("ReviveBtnFail");
		Assert.Equal("[message] Not enough Gems, Do you want get free gems?  [OK]  [Cancel]", Play.Box());
		Play.Tap("Cancel");
		// Cancel leaves the lose panel in place.
		Assert.True(Shown("LosePanel"));

		TapjoyPlugin.AwardTapPoints(3);
		Play.Tap("ReviveBtnFail");
		Assert.False(Shown("LosePanel"));
		// Reviving costs 1 of the 3 points, leaving 2. The player is back at full HP and the
		// monsters are ready to fight.
		Assert.Equal(2, TapjoyPlugin.QueryTapPoints());
		Assert.Equal(100, Player().nCurrentPlayerHP);
		Assert.True(GameObject.Find("BattleManager").GetComponent<BattleManager>().bNPCReady2fight);
	}

	[Fact]
	public void PvpWin_SendsTheHistory_MovesTheGold_AndRefreshesTheAccount()
	{
		Begin(7, 50, (state, me) => Opponent(state, 800));
		TapjoyPlugin.AwardTapPoints(1);
		Play.Tap("pvpBtn");
		Play.Tap("player-0/pvpStartBtn");
		Assert.True(RunUntil(() => Shown("WinPanel"), 60f));
		// One more game second lets the follow-up requests finish.
		RunUntil(() => false, 1f);

		int nMoney = GameDataManager.GetInstance.pvpHistory.nGameMoney;
		Assert.InRange(nMoney, 30, 90);
		Assert.Equal("Icon_Coin_New", GameObject.Find("WinPanel/RewardIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal(nMoney.ToString(), Play.Text("WinPanel/Label"));
		Assert.Equal(100 + nMoney, Play.Me.user.nGold);
		// The gold moves from the opponent's 800 to the player's 100.
		Assert.Equal(800 - nMoney, Play.State.GetAccount("player-0").user.nGold);
		Assert.Contains(Play.State.listRecord, r => r.szDefenderID == "player-0" && r.nGameMoney == nMoney);
		Assert.Equal((100 + nMoney).ToString(), Play.Text("UserGold/Label"));
		Assert.True(Shown("goldCoin(Clone)"));

		Play.Tap("ListBtnWin");
		Assert.True(Play.Open("pvpListCamera"));
		Assert.True(Shown("pvpUIGrid/npc-0002"));
		// The beaten player is no longer listed.
		Assert.False(Shown("pvpUIGrid/player-0"));
	}

	[Fact]
	public void RevengeWin_MarksTheRevenge_AndTheAttackerLeavesTheList()
	{
		Begin(7, 50, (state, me) =>
		{
			Account raider = state.GetAccount("raider-1234");
			raider.user.nGold = 2000;
			// The seeded record says the raider took 1000 from this player.
			state.listRecord.Add(new PVPRecord { nID = 77, szAttackerID = "raider-1234", szDefenderID = me.user.szUDID, nGameMoney = 1000, nLevel = 1 });
		});
		Play.Tap("raider-1234/pvpHistoryStartBtn");
		Assert.True(RunUntil(() => EngineHost.CurrentScene == "SwordUse", 2f));
		Assert.True(RunUntil(() => Shown("WinPanel"), 60f));
		RunUntil(() => false, 1f);

		Assert.Equal("Icon_Coin_New", GameObject.Find("WinPanel/RewardIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal("700", Play.Text("WinPanel/Label"));
		Assert.True(Play.State.listRecord.Find(r => r.nID == 77).bRevenged);
		Assert.Empty(GameDataManager.GetInstance.listWhoAttackMe);
		Assert.Equal(800, Play.Me.user.nGold);
		// The revenge returns 700: the player goes from 100 to 800 and the raider from 2000 to
		// 1300.
		Assert.Equal(1300, Play.State.GetAccount("raider-1234").user.nGold);

		Play.Tap("ListBtnWin");
		Assert.True(Play.Open("PVPHistoryListCamera"));
		Assert.Equal(0, GameObject.Find("pvpHistoryUIGrid").transform.childCount);
	}

	[Fact]
	public void HealButton_IsFreeOncePerCooldown_ThenCostsGems()
	{
		// Harmless monsters, so only the heals change the player's health.
		Begin(7, 50, (state, me) => { foreach (NPCInfo npc in state.listNPC) npc.szMonsterAtk = 0; });
		EnterDungeon1();
		PCSatusManager player = Player();
		player.nCurrentPlayerHP = 50;
		Play.Tap("HPButton");
		// The first heal is free and adds 20: 50 + 20 = 70.
		Assert.Equal(70, player.nCurrentPlayerHP);
		Assert.True(Shown("ResurrectionEffect0"));
		Assert.True(Shown("HPGemlabel"));

		Play.Tap("HPButton");
		Assert.Equal("[message] Not enough Gems, Do you want get free gems?  [OK]  [Cancel]", Play.Box());
		Play.Tap("Cancel");
		TapjoyPlugin.AwardTapPoints(1);
		player.nCurrentPlayerHP = 95;
		Play.Tap("HPButton");
		// A paid heal costs 1 gem and stops at full health: 95 + 20 is capped at 100.
		Assert.Equal(100, player.nCurrentPlayerHP);
		Assert.Equal(0, TapjoyPlugin.QueryTapPoints());

		// The cool-down empties in 25 seconds; then the heal is free again.
		Assert.True(RunUntil(() => !Shown("HPGemlabel"), 26f));
		player.nCurrentPlayerHP = 10;
		Play.Tap("HPButton");
		// After the cool-down the heal is free again: 10 + 20 = 30.
		Assert.Equal(30, player.nCurrentPlayerHP);
	}

	[Fact]
	public void SkillButton_StrikesTheEnemyForTwenty_ThenCostsGems()
	{
		// Swordless with the first sword, so only the skill changes the monster's health.
		Begin(1, 3, (state, me) => { foreach (NPCInfo npc in state.listNPC) npc.nHP = 500; });
		EnterDungeon1();
		BattleManager battle = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		// The test waits until a monster stands ready at its full 500.
		Assert.True(RunUntil(() => battle.npcStatusChanger != null && battle.npcStatusChanger.nHP == 500, 5f));
		Play.Tap("SkillButton");
		Assert.Equal(480, battle.npcStatusChanger.nHP);
		Assert.True(Shown("LightningStrike0"));
		Assert.Equal("20", GameObject.Find("DamageEffectPanel(Clone)").transform.GetChild(0).GetComponent<UILabel>().text);

		Play.Tap("SkillButton");
		Assert.Equal("[message] Not enough Gems, Do you want get free gems?  [OK]  [Cancel]", Play.Box());
		Play.Tap("Cancel");
		TapjoyPlugin.AwardTapPoints(2);
		Play.Tap("SkillButton");
		// The second strike costs the 2 points, leaving 0, and takes the monster from 480 to 460.
		Assert.Equal(460, battle.npcStatusChanger.nHP);
		Assert.Equal(0, TapjoyPlugin.QueryTapPoints());

		// Escape asks before quitting.
		EngineHost.HoldKey(KeyCode.Escape);
		Program.Settle();
		Assert.Equal("[message] Are you sure to quit?  [OK]  [Cancel]", Play.Box());
		Play.Tap("OK");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void DurabilityButton_ShowsUnderFive_AndRepairsForGems()
	{
		Begin(7, 3);
		EnterDungeon1();
		// The price is the sword's ID squared.
		Assert.Equal("49", Play.Text("DurabilityBtn/Cost"));
		// Printed captures the output, so OK can be seen opening the offer wall.
		string output = Play.Printed(() =>
		{
			Play.Tap("DurabilityBtn");
			Assert.Equal("[message] Not enough Gems, Do you want get free gems?  [OK]  [Cancel]", Play.Box());
			Play.Tap("OK");
		});
		Assert.Contains("[tapjoy] offer wall", output);
		Assert.Equal("", Play.Box());

		TapjoyPlugin.AwardTapPoints(50);
		Play.Tap("DurabilityBtn");
		Assert.False(Shown("DurabilityBtn"));
		// The repair costs 49 of the 50 points, leaving 1, and brings durability back to 50.
		Assert.Equal(1, TapjoyPlugin.QueryTapPoints());
		Assert.Equal(50, Play.Me.listInventory[0].nSwordDuration);
		Assert.Equal(50, UserInfoManager.GetInstance.inventory[0].nSwordDuration);
	}

	[Fact]
	public void DurabilityButton_ShownMidBattle_CarriesThePrice()
	{
		Begin(7, 5);
		EnterDungeon1();
		// At 5 the button is hidden. It appears once a kill wears the sword below five.
		Assert.False(Shown("DurabilityBtn"));
		Assert.True(RunUntil(() => Shown("DurabilityBtn"), 60f));
		Assert.Equal("49", Play.Text("DurabilityBtn/Cost"));
		EngineHost.Step();
		Play.Tap("DurabilityBtn");
		Assert.Equal("[message] Not enough Gems, Do you want get free gems?  [OK]  [Cancel]", Play.Box());
		Play.Tap("Cancel");

		TapjoyPlugin.AwardTapPoints(49);
		Play.Tap("DurabilityBtn");
		Assert.Equal(0, TapjoyPlugin.QueryTapPoints());
		// The fight goes on after the repair, so kills may wear the restored 50 down a little.
		Assert.InRange(Play.Me.listInventory[0].nSwordDuration, 45, 50);
	}

	[Fact]
	public void Swordless_HitsForATenth()
	{
		Begin(7, 3, (state, me) => { foreach (NPCInfo npc in state.listNPC) npc.nHP = 500; });
		EnterDungeon1();
		BattleManager battle = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		Assert.True(RunUntil(() => battle.npcStatusChanger != null && battle.npcStatusChanger.nHP < 500, 20f));
		// A tenth of 35 to 56, cut to a whole number.
		Assert.InRange(500 - battle.npcStatusChanger.nHP, 3, 5);
	}

	[Fact]
	public void MonsterCountAndLevels_FollowTheDungeon()
	{
		Begin(7, 50);
		EnterDungeon1();
		// Dungeon 1 (level 1) sends 2 or 3 monsters below level 6, spaced 5 apart from x = 1.
		NPCStatusChanger[] monsters = Monsters();
		Assert.InRange(monsters.Length, 2, 3);
		foreach (NPCStatusChanger monster in monsters)
		{
			string szName = monster.transform.FindChild("NameLabel").GetComponent<UILabel>().text;
			// The level is read from the label's characters between index 3 and the first '.'.
			int nLevel = int.Parse(szName.Substring(3, szName.IndexOf('.') - 3));
			Assert.InRange(nLevel, 1, 5);
			// A monster named "monN" stands at x = N * 5 + 1, so mon1 stands at 6.
			Assert.Equal(int.Parse(monster.name.Replace("mon", "")) * 5 + 1, monster.transform.position.x, 3);
		}

		NPCGenerator generator = GameObject.Find("NPCGenerator").GetComponent<NPCGenerator>();
		FieldInfo fiList = typeof(NPCGenerator).GetField("lMonsterList", BindingFlags.Instance | BindingFlags.NonPublic);
		HashSet<int> picked = new HashSet<int>();
		for (int i = 0; i < 20; i++)
		{
			// The list is checked right after the coroutine starts, so it is built before the
			// coroutine's first yield. Level 4 gives 3 or 4 goblins, all below level 4 + 5 = 9.
			generator.StartCoroutine(generator.CreateMosnterList(4));
			Assert.InRange(generator.nGoblinCount, 3, 4);
			foreach (NPCInfo npc in (List<NPCInfo>)fiList.GetValue(generator)) { Assert.True(npc.nMonsterLevel < 4 + 5); picked.Add(npc.nNPCID); }
		}
		// the last of the six monsters below level 9 (the level 7 Orc Captain) comes too
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new SortedSet<int>(picked));
	}

	[Fact]
	public void Player_FarBehindTheMonsters_StillSeesThemAndWalksOn()
	{
		Begin(7, 50);
		EnterDungeon1(false);
		GameObject.Find("Valkyrie").transform.position = new Vector3(-15f, 0f, 0f);
		// The player starts 15 units behind and must walk forward past −14.
		Assert.True(RunUntil(() => Player().transform.position.x > -14f, 10f));
	}

	[Fact]
	public void PvpLost_ShowsTheMissedGold_AndAReviveCostOfHalfAPercent_ThenExits()
	{
		Begin(1, 3, (state, me) =>
		{
			StrongMonsters(state, me);
			Opponent(state, 200500);
		});
		TapjoyPlugin.AwardTapPoints(301);
		Play.Tap("pvpBtn");
		Play.Tap("player-0/pvpStartBtn");
		Assert.True(RunUntil(() => Shown("LosePanel"), 60f));
		int nMoney = GameDataManager.GetInstance.pvpHistory.nGameMoney;
		Assert.Equal("Icon_Coin_New", GameObject.Find("LosePanel/RewardIcon").GetComponent<UISprite>().spriteName);
		Assert.Equal(nMoney + "\nMissing rewards ", Play.Text("LosePanel/Label"));
		// The revive cost is half a percent of the missed gold, rounded by Convert.ToInt32. For
		// example, 60000 gives 300.
		Assert.Equal(Convert.ToInt32(nMoney * 0.005f).ToString(), Play.Text("ReviveCost"));
		// Losing leaves the player's gold at 100.
		Assert.Equal(100, Play.Me.user.nGold);

		Play.Tap("ExitBtnFail");
		Assert.Equal("MakeSwordScene", EngineHost.CurrentScene);
	}
}
