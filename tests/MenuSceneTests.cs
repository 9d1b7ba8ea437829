// The menu's jobs, played through the start's MenuScene against the server stand-in, and the rules they rest on.
using System;
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test resets everything, drives the menu with taps and engine frames, and checks labels,
/// open windows, the message box and the server's copy of the account.
/// </summary>
public class MenuSceneTests
{
	/// <summary>A fresh server and engine, the account prepared by seed, then the menu loaded.</summary>
	static Server Begin(Action<State, Account> seed = null)
	{
		// Play.Begin(null) resets everything but loads no scene, so seed can change the server's
		// account before the menu first reads it. For example, a seed that sets dtProtectEnd two
		// hours ahead is what makes the protection icon appear on load.
		Server server = Play.Begin(null);
		// Play.Me creates the account on first use, so seed always receives an account that lives
		// in the fresh state.
		if (seed != null) seed(Play.State, Play.Me);
		// Load is also called on its own later, to come back to the menu on the same server
		// without a reset.
		Load();
		return server;
	}

	/// <summary>Loads the menu the way the start does.</summary>
	static void Load()
	{
		EngineHost.LoadScene("MenuScene");
		// Settle runs frames until the game settles, so the menu's requests to the server have
		// finished before any assert reads their results.
		Program.Settle();
	}

	/// <summary>Other players with 2000 gold; odd ones shielded for an hour, even ones as a new account is.</summary>
	static void Players(State state, int nCount)
	{
		// Names run from "player-0" to "player-(nCount-1)". With nCount 6, players 1, 3 and 5 are
		// shielded and players 0, 2 and 4 are not.
		for (int i = 0; i < nCount; i++)
		{
			Account other = state.GetAccount("player-" + i);
			// With 2000 gold, 1500 lies above the 500 line. The PvP list test reads that as
			// rewards of 450 and 150.
			other.user.nGold = 2000;
			// Even players keep a new account's protection end, which the loading test treats as
			// already past.
			if (i % 2 == 1) other.dtProtectEnd = DateTime.UtcNow.AddHours(1);
		}
	}

	/// <summary>Keeps the player's sword with the game's own request, as the forge does.</summary>
	static void KeepSword()
	{
		// The coroutine needs a component to run on, and the menu's System object provides one.
		// Assert.Single then checks that the inventory holds exactly one entry, the kept sword.
		// The dungeon and PvP starts ask for that sword.
		GameObject.Find("System").GetComponent<MainMenuSystem>().StartCoroutine(UserInfoNetwork.SetInventory());
		Program.Settle();
		Assert.Single(UserInfoManager.GetInstance.inventory);
	}

	/// <summary>
	/// Records, in order, each scene loaded after the call. Because it subscribes after the menu is
	/// loaded, the menu itself is never in the list.
	/// </summary>
	static List<string> Scenes()
	{
		List<string> list = new List<string>();
		EngineHost.SceneLoaded += list.Add;
		return list;
	}

	[Fact]
	public void Loading_RunsSeventeenStepsThenShowsTheAccount()
	{
		// The scene is loaded by hand rather than through Begin, so the test can watch the loading
		// label frame by frame instead of only after Settle.
		Server server = Play.Begin(null);
		EngineHost.LoadScene("MenuScene");
		// Without this first frame, the loop's check for LoadingCamera could see nothing and end
		// before any step was read.
		EngineHost.Step();
		List<string> steps = new List<string>();
		// The loop is capped at 18000 frames (30 × 600) and ends as soon as the loading camera is
		// gone.
		for (int i = 0; i < 30 * 600 && GameObject.Find("LoadingCamera") != null; i++)
		{
			EngineHost.Step();
			GameObject label = GameObject.Find("LoadingLabel");
			// Each distinct label text is kept once, in the order it first appears.
			if (label != null && !steps.Contains(Play.Text("LoadingLabel"))) steps.Add(Play.Text("LoadingLabel"));
		}
		Program.Settle();
		// A new account's protection ends when it is made; the icon hides once that moment is behind the server's clock.
		EngineHost.Run(1);

		// The starting 0% text is dropped, so only the seventeen progress steps are counted.
		steps.Remove("LOADING 0%");
		// Each step adds 100/17 ≈ 5.88%. The tenth step (index 9) gives 10/17 = 58.8%, and the
		// seventeenth gives 100%.
		Assert.Equal(17, steps.Count);
		Assert.Equal("LOADING 5.88%", steps[0]);
		Assert.Equal("LOADING 58.8%", steps[9]);
		Assert.Equal("LOADING 100%", steps[16]);
		// A fresh account shows 100 gold and 0 gems.
		Assert.Equal("100", Play.Text("UserGold/Label"));
		Assert.Equal("0", Play.Text("UserGem/Label"));
		Assert.Equal("Last result: \n " + Play.State.listSword[0].szSwordName, Play.Text("SwordNameLabel"));
		// The sword model is found by its clone name, "s" plus the sword ID plus "(Clone)".
		Assert.NotNull(GameObject.Find("s" + Play.State.listSword[0].nSwordID + "(Clone)"));
		Assert.Null(GameObject.Find("ProtectedIcon"));
		Assert.Equal("Touch here \n to start", Play.Text("StartButton/TutorialContents/Label"));
		Assert.False(Play.Open("ShopCamera") || Play.Open("PopupShopCamera") || Play.Open("DungeonListCamera") || Play.Open("PVPHistoryListCamera"));
		// An empty string from Box means no message box is open.
		Assert.Equal("", Play.Box());
	}

	[Fact]
	public void ProtectionIcon_CountsDownTheShield()
	{
		// Two hours of protection, so right after load the label reads just under two hours.
		Begin((state, me) => me.dtProtectEnd = DateTime.UtcNow.AddHours(2));

		Assert.StartsWith("01h:59m:", Play.Text("ProtectedIcon/Label"));
		// After 61 seconds at least one full minute has passed, so the minutes field drops from 59
		// to 58.
		EngineHost.Run(61);
		Assert.StartsWith("01h:58m:", Play.Text("ProtectedIcon/Label"));
	}

	[Fact]
	public void SoundButton_MutesAndUnmutesTheMusic()
	{
		Begin();
		AudioSource music = GameObject.Find("MainMusic(Clone)").GetComponent<AudioSource>();
		// Program.Show reports the music object's sound state as text.
		Assert.Equal("MainMusic(Clone): sound playing\n", Program.Show("MainMusic(Clone)"));

		Play.Tap("SoundButton");
		Assert.Equal("MainMusic(Clone): sound playing, muted\n", Program.Show("MainMusic(Clone)"));
		// Muting must reach both the playing AudioSource and the flag kept in UserInfoManager.
		Assert.True(music.mute && UserInfoManager.GetInstance.bMute);
		// The button sprite toggles between mute_click (muted) and mute2 (sound on).
		Assert.Equal("mute_click", GameObject.Find("SoundButton/Background").GetComponent<UISprite>().spriteName);
		Play.Tap("SoundButton");
		Assert.False(music.mute || UserInfoManager.GetInstance.bMute);
		Assert.Equal("mute2", GameObject.Find("SoundButton/Background").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void Shop_OpensAndCloses_AndItsOfferWallAndLinksWork()
	{
		Begin();
		List<string> urls = new List<string>();
		EngineHost.UrlOpened += urls.Add;
		// The offer-wall call only prints to stdout, so the taps run inside Printed to capture
		// that output.
		string output = Play.Printed(() =>
		{
			Play.Tap("FreeGem");
			Assert.True(Play.Open("ShopCamera"));
			Play.Tap("FreeGems");
			Play.Tap("ShopCloseBtn");
			Assert.False(Play.Open("ShopCamera"));
		});
		Assert.Contains("[tapjoy] offer wall", output);

		// Both links must open, in the same order as the taps.
		Play.Tap("FBButton");
		Play.Tap("touchtouch");
		Assert.Equal(new[] { "http://www.facebook.com/examplestudiopage", "https://play.google.com/store/apps/details?id=com.example.speedtouch" }, urls);
	}

	[Fact]
	public void DungeonList_PagesWithinBounds_AndLocksByLevelAndProgress()
	{
		// Level 2 is set before load, so the lock rules for levels 2 and 3 are both visible on the
		// first page.
		Begin((state, me) => me.user.nLevel = 2);
		Play.Tap("DungeonListBtn");
		Assert.True(Play.Open("DungeonListCamera"));
		// PrePage on the first page stays at 0, which shows the lower bound.
		Play.Tap("PrePage");
		Assert.Equal(0, GameDataManager.GetInstance.nCurrentDungeonListPage);

		EngineHost.Step();
		Transform grid = GameObject.Find("DungeonUIGrid").transform;
		// The first page holds ten dungeons.
		Assert.Equal(10, grid.childCount);
		// Dungeons 1 and 2 are open (2 is the next uncleared), 3 needs level 2 but lies beyond it, 4 needs level 3.
		Assert.Equal("Dark Forest", Play.Text("DungeonUIGrid/2/dungeonTitle"));
		// Row "2" shows dungeon 2's level, its cost of 2, and its rewards from 1 to 4.
		Assert.Equal("Level 2. ", Play.Text("DungeonUIGrid/2/Level"));
		Assert.Equal("2", Play.Text("DungeonUIGrid/2/StartBtn/CostLabel"));
		Assert.Equal("4", Play.Text("DungeonUIGrid/2/MaxReward"));
		Assert.Equal("1", Play.Text("DungeonUIGrid/2/MinReward"));
		// GetChild(2) is dungeon 3.
		Assert.Equal("Locked", grid.GetChild(2).FindChild("LevelLimit").GetComponent<UILabel>().text);
		Assert.Equal("Level 3 Required", grid.GetChild(3).FindChild("LevelLimit").GetComponent<UILabel>().text);

		// Twelve dungeons fill two pages, ten and two.
		Play.Tap("NextPage");
		Assert.Equal(1, GameDataManager.GetInstance.nCurrentDungeonListPage);
		Assert.Equal("2", Play.Text("CurrentPage"));
		Assert.Equal(2, grid.childCount);
		// The second row of page two is dungeon 12, which needs level 11.
		Assert.Equal("Level 11 Required", grid.GetChild(1).FindChild("LevelLimit").GetComponent<UILabel>().text);
		// NextPage on the last page stays at 1, which shows the upper bound.
		Play.Tap("NextPage");
		Assert.Equal(1, GameDataManager.GetInstance.nCurrentDungeonListPage);
		Play.Tap("PrePage");
		Assert.Equal(0, GameDataManager.GetInstance.nCurrentDungeonListPage);
		Assert.Equal(10, grid.childCount);

		Play.Tap("DungeonCloseBtn");
		Assert.False(Play.Open("DungeonListCamera"));
	}

	[Fact]
	public void DungeonStart_WithoutAKeptSword_OffersTheForge()
	{
		// Without KeepSword the player has no kept sword, so the start offers the forge instead of
		// entering.
		Begin();
		List<string> scenes = Scenes();
		Play.Tap("DungeonListBtn");
		// "1/StartBtn" is the start button in dungeon 1's row.
		Play.Tap("1/StartBtn");
		Assert.Equal("[message] You didn't arm with a sword. \n Want to get a new sword?  [OK]  [Cancel]", Play.Box());

		Play.Tap("OK");
		Assert.Equal(new[] { "MakeSwordScene" }, scenes);
	}

	[Fact]
	public void DungeonStart_RefusesCostAboveGoldAndRichPlayersInDungeonOne()
	{
		Begin();
		KeepSword();
		// Only the client's copy of the gold is set to 0; the server still holds 100.
		UserInfoManager.GetInstance.userInfo.nGold = 0;
		// A tap reaches a row only while its window is open.
		Assert.Equal("1/StartBtn can't be touched now: its window is closed", Program.Tap("1/StartBtn"));
		Play.Tap("DungeonListBtn");
		Play.Tap("1/StartBtn");
		Assert.Equal("[message] You can't afford this Dungeon  [OK]", Play.Box());
		Play.Tap("OK");

		// 100 gold covers the cost, but 21 gems is one more than dungeon 1 allows.
		UserInfoManager.GetInstance.userInfo.nGold = 100;
		UserInfoManager.GetInstance.nGem = 21;
		Play.Tap("1/StartBtn");
		Assert.Equal("[message] If you have more than 20 Gems \n You can't enter here  [OK]", Play.Box());
		// The refusal takes no gold and loads no scene.
		Assert.Equal(100, UserInfoManager.GetInstance.userInfo.nGold);
		Assert.Equal("MenuScene", EngineHost.CurrentScene);
	}

	[Fact]
	public void DungeonStart_TakesTheCost_SavesIt_AndEntersTheBattle()
	{
		Server server = Begin();
		KeepSword();
		// 20 gems is the most that dungeon 1 still accepts.
		UserInfoManager.GetInstance.nGem = 20;
		List<string> scenes = Scenes();
		Play.Tap("DungeonListBtn");
		Play.Tap("1/StartBtn");

		// The server's gold falls from 100 to 99, so the cost of 1 is saved before the battle
		// scene loads.
		Assert.Equal(99, Play.Me.user.nGold);
		Assert.Equal(1, GameDataManager.GetInstance.nRequestDungeonID);
		Assert.False(GameDataManager.GetInstance.bPVP || GameDataManager.GetInstance.bRevenge);
		// Dungeon 1's gem reward is picked between 1 and 2.
		Assert.InRange(GameDataManager.GetInstance.nCurrentDungeonGemReward, 1, 2);
		// SwordUse is the battle scene.
		Assert.Equal("SwordUse", scenes[0]);
	}

	[Fact]
	public void PvpList_ShowsCostsRewardsShields_AndPagesWithinBounds()
	{
		// Six players are seeded: player-0 to player-5, with the odd ones shielded.
		Begin((state, me) => Players(state, 6));
		Play.Tap("pvpBtn");
		Assert.True(Play.Open("pvpListCamera"));

		// 6 opponents of the data and 6 players; never the player himself.
		Assert.Equal(12, GameDataManager.GetInstance.ListAllPVP.Count);
		// The player's own UDID never appears in the list of opponents.
		Assert.DoesNotContain(GameDataManager.GetInstance.ListAllPVP, p => p.szUDID == UserInfoManager.GetInstance.szUDID);
		Assert.Equal("1 Level Bandit Kurt", Play.Text("npc-0001/pvpTitle"));
		Assert.Equal("1", Play.Text("npc-0001/pvpStartBtn/CostLabel"));
		Assert.Equal("90", Play.Text("npc-0001/MaxReward"));
		Assert.Equal("30", Play.Text("npc-0001/MinReward"));
		// Data opponent npc-0005 costs 12 gems.
		Assert.Equal("12", Play.Text("npc-0005/pvpStartBtn/CostLabel"));
		Assert.Null(GameObject.Find("npc-0001/ShieldIcon"));
		// npc-0004 carries a shield from the data, while npc-0001 has none.
		Assert.NotNull(GameObject.Find("npc-0004/ShieldIcon"));
		Assert.NotNull(GameObject.Find("player-1/ShieldIcon"));

		// PVPPrePage on the first page stays at 0.
		Play.Tap("PVPPrePage");
		Assert.Equal(0, GameDataManager.GetInstance.nCurrentpvpListPage);
		// Two NextPage taps stop at page 1, because the 12 entries fill 10 + 2.
		Play.Tap("PVPNextPage");
		Play.Tap("PVPNextPage");
		Assert.Equal(1, GameDataManager.GetInstance.nCurrentpvpListPage);
		Assert.Equal(2, GameObject.Find("pvpUIGrid").transform.childCount);
		// Player-4 costs 3 gems.
		Assert.Equal("3", Play.Text("player-4/pvpStartBtn/CostLabel"));
		// 30% and 10% of the gold above 500 (the float product may print with a tail, e.g. "450.00003").
		Assert.Equal(450, Convert.ToDouble(Play.Text("player-4/MaxReward")), 3);
		Assert.Equal(150, Convert.ToDouble(Play.Text("player-4/MinReward")), 3);
		// Player-4 (even) is unshielded and player-5 (odd) is shielded.
		Assert.Null(GameObject.Find("player-4/ShieldIcon"));
		Assert.NotNull(GameObject.Find("player-5/ShieldIcon"));
		Play.Tap("PVPPrePage");
		Assert.Equal(0, GameDataManager.GetInstance.nCurrentpvpListPage);

		Play.Tap("pvpCloseBtn");
		Assert.False(Play.Open("pvpListCamera"));
	}

	[Fact]
	public void PvpAttack_AsksForGems_RefusesShields_ThenEntersTheBattle()
	{
		// Two players are seeded: player-0 is open and player-1 is shielded.
		Begin((state, me) => Players(state, 2));
		KeepSword();
		List<string> scenes = Scenes();
		string output = Play.Printed(() =>
		{
			Play.Tap("pvpBtn");
			// The player has a sword but no gems, so the attack is refused and the game offers
			// free gems.
			Play.Tap("player-0/pvpStartBtn");
			Assert.Equal("[message] Not enough Gems, Do you want get free gems?  [OK]  [Cancel]", Play.Box());
			Play.Tap("OK");
		});
		Assert.Contains("[tapjoy] offer wall", output);

		// Three gem points are awarded, enough to attack player-0.
		TapjoyPlugin.AwardTapPoints(3);
		Play.Tap("player-1/pvpStartBtn");
		// Player-1's shield stops the attack even though the player has enough gems.
		Assert.Equal("[message] The enemy is protected with Shield. \n We can't attack him.  [OK]", Play.Box());
		Play.Tap("OK");

		Play.Tap("player-0/pvpStartBtn");
		Assert.True(GameDataManager.GetInstance.bPVP);
		Assert.False(GameDataManager.GetInstance.bRevenge);
		Assert.Equal("player-0", GameDataManager.GetInstance.szCurrentPvpOpponent);
		Assert.Equal("player-0", GameDataManager.GetInstance.pvpHistory.szDefenderID);
		// The money at stake lies between 10% and 30% of player-0's 1500 gold above 500.
		Assert.InRange(GameDataManager.GetInstance.pvpHistory.nGameMoney, 150, 450);
		// The gem count still reads 3 after the attack has started.
		Assert.Equal(3, TapjoyPlugin.QueryTapPoints());
		Assert.Equal(new[] { "SwordUse" }, scenes);
	}

	[Fact]
	public void RevengeList_OpensAfterARaid_AndStartsTheRevenge()
	{
		// The raid record is seeded before the first load, so the revenge list opens with the
		// menu.
		Begin((state, me) => state.listRecord.Add(new PVPRecord { nID = 77, szAttackerID = "raider-1234", szDefenderID = me.user.szUDID, nGameMoney = 1000 }));
		Assert.True(Play.Open("PVPHistoryListCamera"));
		// The attacker's name is shown as its first five characters.
		Assert.Equal("Player name (raide) took 1000 golds from you", Play.Text("raider-1234/pvpTitle"));
		// The revenge reward of 700 is 70% of the 1000 gold taken.
		Assert.Equal("700", Play.Text("raider-1234/MaxReward"));
		Assert.Equal("77", Play.Text("raider-1234/ID"));
		// Revenge is free, so the label reads "Free" and no cost multiplier label is shown.
		Assert.Equal("Free", Play.Text("raider-1234/pvpHistoryStartBtn/CostLabel"));
		Assert.Null(GameObject.Find("raider-1234/pvpHistoryStartBtn/CostXLabel"));
		Play.Tap("pvpHistoryCloseBtn");
		Assert.False(Play.Open("PVPHistoryListCamera"));

		// The list opens again with the menu.
		Load();
		KeepSword();
		List<string> scenes = Scenes();
		Play.Tap("raider-1234/pvpHistoryStartBtn");
		Assert.Equal("[message] Revenge!!", Play.Box());
		// The scene changes only after the "Revenge!!" message, so the test runs 1.5 seconds
		// before checking.
		EngineHost.Run(1.5f);
		Assert.Equal(new[] { "SwordUse" }, scenes);
		Assert.True(GameDataManager.GetInstance.bRevenge);
		Assert.Equal("raider-1234", GameDataManager.GetInstance.szCurrentPvpOpponent);
		Assert.Equal(77, GameDataManager.GetInstance.pvpHistory.nID);
		// The history entry keeps the record's ID and carries the 700 reward as its money.
		Assert.Equal(700, GameDataManager.GetInstance.pvpHistory.nGameMoney);
	}

	[Fact]
	public void Coupon_ClaimIsConfirmed_AndRefusedForGoldLevelAndWeek()
	{
		Server server = Begin();
		// Coupon 100002 costs more than the 100 gold on hand.
		Play.Tap("100002");
		Assert.Equal("[message] Not enough gold  [OK]", Play.Box());
		Play.Tap("OK");
		Play.Tap("100001");
		Assert.Equal("[message] Want to get a $0.15 value coupon?  [OK]  [Cancel]", Play.Box());
		// Cancelling the confirmation leaves the gold at 100.
		Play.Tap("Cancel");
		Assert.Equal("100", Play.Text("UserGold/Label"));

		// Level 21 is refused. The next step shows that level 20 is still allowed.
		UserInfoManager.GetInstance.userInfo.nLevel = 21;
		Play.Tap("100001");
		Play.Tap("OK");
		Assert.Equal("[message] $0.15 coupon is only for player whose level is below 20  [OK]", Play.Box());
		Play.Tap("OK");
		// A refused claim saves no coupon on the server.
		Assert.Empty(Play.Me.listCoupon);

		UserInfoManager.GetInstance.userInfo.nLevel = 20;
		Play.Tap("100001");
		Play.Tap("OK");
		Assert.Equal("", Play.Box());
		// Coupon 100001 costs 50 gold: 100 − 50 = 50, both on screen and on the server.
		Assert.Equal("50", Play.Text("UserGold/Label"));
		Assert.Equal(50, Play.Me.user.nGold);
		Assert.Equal(100001, Assert.Single(Play.Me.listCoupon).CouponID);

		// A second claim in the same week is refused, and the account still holds one coupon.
		Play.Tap("100001");
		Play.Tap("OK");
		Assert.Equal("[message] You can get a coupon per a week. please wait few days  [OK]", Play.Box());
		Assert.Single(Play.Me.listCoupon);
	}

	[Fact]
	public void MyCoupons_ListsTheClaimedCoupons()
	{
		Begin((state, me) =>
		{
			// Each row is named CouponID_index: 100001_0 for the first coupon and 100005_1 for the
			// second.
			me.listCoupon.Add(new MyCoupon { CouponType = "amazon", CouponID = 100001, DollarValue = 0.15, couponNo = "AM-1" });
			me.listCoupon.Add(new MyCoupon { CouponType = "munhwa", CouponID = 100005, DollarValue = 5, couponNo = "MH-2" });
		});
		Play.Tap("MyCoupon");
		Assert.True(Play.Open("CouponListCamera"));
		Assert.Equal("$0.15", Play.Text("100001_0/UILabel"));
		Assert.Equal("AM-1", Play.Text("100001_0/CouponNumber"));
		// The 5-dollar coupon's value label shows 5000 rather than a dollar text.
		Assert.Equal("5000", Play.Text("100005_1/UILabel"));
		Assert.EndsWith("(GMT)", Play.Text("100005_1/Date"));
		Play.Tap("CloseBtn");
		Assert.False(Play.Open("CouponListCamera"));
	}

	[Fact]
	public void Purchases_FetchThePayload_AndAreNotPaid()
	{
		Server server = Begin();
		// The store answers "not paid", and that answer only shows up on stdout.
		string output = Play.Printed(() =>
		{
			Play.Tap("FreeGem");
			Play.Tap("30Gems");
			Play.Tap("Protect4");
		});
		// The shop tap fetches the payload from the server into UserInfoManager.
		Assert.Equal(Play.Me.szPayload, UserInfoManager.GetInstance.szPayload);
		Assert.Contains("purchase coupon_forge_300_gems_3dollar: not paid", output);
		Assert.Contains("purchase protect_4hours: not paid", output);
		// An unpaid purchase brings no message box, no gems and no extra protection.
		Assert.Equal("", Play.Box());
		Assert.Equal(0, TapjoyPlugin.QueryTapPoints());
		Assert.True(Play.Me.dtProtectEnd <= DateTime.UtcNow);
	}

	[Fact]
	public void Bankruptcy_RefillsOnce_ThenOpensThePopupShopWithin30Minutes()
	{
		// Starting at 40 gold brings the refill to 100 and sets the recharge time on the server.
		Server server = Begin((state, me) => me.user.nGold = 40);
		Assert.Equal("100", Play.Text("UserGold/Label"));
		Assert.Equal(100, Play.Me.user.nGold);
		Assert.NotEqual(DateTime.MinValue, Play.Me.dtRecharging);
		Assert.False(Play.Open("PopupShopCamera"));
		// On this refill the rating prompt shows instead of the popup shop.
		Assert.Equal("[message] Are you enjoying the game? \n Please rate us  [OK]  [Cancel]", Play.Box());
		List<string> urls = new List<string>();
		EngineHost.UrlOpened += urls.Add;
		Play.Tap("OK");
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.drarora.blacksmith" }, urls);

		// Back at 40 gold within the recharge period, there is no second refill; the popup shop
		// opens instead.
		Play.Me.user.nGold = 40;
		Load();
		Assert.Equal("40", Play.Text("UserGold/Label"));
		Assert.True(Play.Open("PopupShopCamera"));
		// the refill and the server's time in whole seconds: 30m:00s within the same second
		Assert.Matches("^(29m:|30m:00s)", Play.Text("RemainedTime"));
		Assert.Equal("", Play.Box());
		Play.Tap("popShopCloseBtn");
		Assert.False(Play.Open("PopupShopCamera"));
	}

	[Fact]
	public void Escape_AsksBeforeQuitting()
	{
		Begin();
		// Escape is held down and frames are run, so the menu notices the key.
		EngineHost.HoldKey(KeyCode.Escape);
		Program.Settle();
		Assert.Equal("[message] Are you sure to quit?  [OK]  [Cancel]", Play.Box());
		Play.Tap("Cancel");
		// Cancel closes the question without asking the engine to quit.
		Assert.False(EngineHost.QuitRequested);

		EngineHost.HoldKey(KeyCode.Escape);
		Program.Settle();
		Play.Tap("OK");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ComingBack_RefreshesTheAccountOnly_AndKeepsTheSoundSetting()
	{
		Server server = Begin();
		// The sound is muted before coming back, so the test can check that the setting survives
		// the reload.
		Play.Tap("SoundButton");
		// The server's gold is changed between loads, so the label's 300 shows the account was
		// read again.
		Play.Me.user.nGold = 300;
		Load();

		Assert.False(UserInfoManager.GetInstance.bFirst);
		Assert.Equal("300", Play.Text("UserGold/Label"));
		Assert.True(GameObject.Find("MainMusic(Clone)").GetComponent<AudioSource>().mute);
		Assert.Equal("mute_click", GameObject.Find("SoundButton/Background").GetComponent<UISprite>().spriteName);
		// A return to the menu skips the loading screen.
		Assert.Null(GameObject.Find("LoadingCamera"));
		// Reloading leaves exactly one TimeManager, not a second copy.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(TimeManager)));
	}

	[Fact]
	public void StartButton_GoesToTheForge()
	{
		Begin();
		List<string> scenes = Scenes();
		// The start button loads the forge scene.
		Play.Tap("StartButton");
		Assert.Equal(new[] { "MakeSwordScene" }, scenes);
	}
}
