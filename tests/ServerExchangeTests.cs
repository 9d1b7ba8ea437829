// The client's exchanges with the server stand-in: the scripts' own UserInfoNetwork coroutines, run
// frame by frame on the engine stand-in against a fresh server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// An empty MonoBehaviour. Its only job is to host StartCoroutine. Run finds or creates one scene
/// object that carries it.
/// </summary>
public class ExchangeRunner : MonoBehaviour
{
}

/// <summary>
/// Each test builds a fresh engine and server through Begin or SignIn, drives UserInfoNetwork
/// coroutines through Run, then checks the singletons Me and Data. Dispose clears the device id
/// that As sets, so a test that switches accounts does not hand its identity to the next test.
/// </summary>
public class ServerExchangeTests : IDisposable
{
	/// <summary>
	/// Both properties call GetInstance on every access instead of caching, so they return whatever
	/// instances exist after Begin has rebuilt the singletons.
	/// </summary>
	static UserInfoManager Me { get { return UserInfoManager.GetInstance; } }
	static GameDataManager Data { get { return GameDataManager.GetInstance; } }

	GameServer.Server server;

	public void Dispose()
	{
		// Passing null deletes the variable for the process, so later tests do not inherit the
		// account chosen by As.
		Environment.SetEnvironmentVariable("ENGINE_DEVICE_ID", null);
	}

	/// <summary>
	/// Fresh engine, game singletons and server; the scripts' server address points at it.
	/// </summary>
	void Begin()
	{
		// Each call replaces the server kept in the field with the one Play.Begin returns.
		server = Play.Begin(null);
	}

	/// <summary>
	/// Runs one of the scripts' coroutines on a scene object until it ends.
	/// </summary>
	static void Run(IEnumerator routine)
	{
		// The object is looked up by name first, so repeated Run calls reuse one host instead of
		// adding a new object each time.
		GameObject go = GameObject.Find("ExchangeRunner");
		if (go == null)
		{
			go = new GameObject("ExchangeRunner");
			go.AddComponent<ExchangeRunner>();
		}
		ExchangeRunner runner = go.GetComponent<ExchangeRunner>();
		// The lambda captures bDone. Until sets it only after the inner coroutine has ended, which
		// is how the synchronous loop below learns that the exchange is over.
		bool bDone = false;
		// The routine is wrapped in Until instead of being started directly. Yielding a started
		// coroutine makes the outer one wait through all of the inner one's frames before it calls
		// end.
		runner.StartCoroutine(Until(runner, routine, () => bDone = true));
		Stopwatch watch = Stopwatch.StartNew();
		// Frames advance only through EngineHost.Step, one per pass. The 1 ms sleep yields the
		// thread between frames.
		while (!bDone)
		{
			// The check runs before every step, so a coroutine that never finishes fails the test
			// after 20 real seconds instead of hanging it.
			Assert.True(watch.Elapsed.TotalSeconds < 20, "the coroutine did not end");
			EngineHost.Step();
			Thread.Sleep(1);
		}
	}

	static IEnumerator Until(MonoBehaviour runner, IEnumerator routine, Action end)
	{
		yield return runner.StartCoroutine(routine);
		end();
	}

	/// <summary>
	/// The PvP test uses this to switch accounts between exchanges. Requests made after the call
	/// act as the given device id, as Me.szUDID shows after the next account fetch.
	/// </summary>
	static void As(string szUDID)
	{
		Environment.SetEnvironmentVariable("ENGINE_DEVICE_ID", szUDID);
	}

	/// <summary>
	/// Fresh engine and server; the session keys, the tables the requests below use, the account.
	/// </summary>
	void SignIn()
	{
		Begin();
		// The key steps run before every other request. The sword tables come before
		// ReceiveAccountInfo, and the menu test checks that the account's sword is the very
		// ListAllSword[0] object.
		Run(UserInfoNetwork.GetMomAndPop());
		Run(UserInfoNetwork.ConvertMomAndPop());
		Run(UserInfoNetwork.ReceiveAllCouponList());
		Run(UserInfoNetwork.ReceiveAllSword());
		Run(UserInfoNetwork.ReceiveGameSword());
		Run(UserInfoNetwork.ReceiveAccountInfo());
	}

	static void AssertBox(string szEnglish, string szKorean)
	{
		GameObject label = GameObject.Find("MessageBoxManager/MessageBox/MessageLabel");
		// When no box exists, the text "(no message box)" makes the assertion below fail with a
		// readable message.
		string szBox = label == null ? "(no message box)" : label.GetComponent<UILabel>().text;
		// Either language passes, whichever one the scripts show. The box text is the failure
		// message, so a mismatch shows what was actually displayed.
		Assert.True(szBox.Contains(szEnglish) || szBox.Contains(szKorean), szBox);
	}

	[Fact]
	public void MenuLoadingFillsGameDataAndANewAccount()
	{
		Begin();
		// The menu's first-entry sequence (MainMenuSystem.Start), in its order.
		foreach (IEnumerator step in new IEnumerator[] {
			UserInfoNetwork.GetMomAndPop(), UserInfoNetwork.ConvertMomAndPop(), UserInfoNetwork.ReceiveMyCouponList(),
			UserInfoNetwork.ReceiveAllCouponList(), UserInfoNetwork.ReceiveAllSword(), UserInfoNetwork.ReceiveAllIngredient(),
			UserInfoNetwork.ReceiveExpTable(), UserInfoNetwork.ReceiveAccountInfo(), UserInfoNetwork.ReceiveGameSword(),
			UserInfoNetwork.ReceivePurchasableCharacters(), UserInfoNetwork.ReceiveUserCharacter(), UserInfoNetwork.ReceiveAllNPCList(),
			UserInfoNetwork.ReceiveAllDungeonList(), UserInfoNetwork.GetPVPHistory(), UserInfoNetwork.GetPVPList(),
			UserInfoNetwork.GetInventoryWeapon(), UserInfoNetwork.SetTapjoyGems(), UserInfoNetwork.ReceiveAccountInfoAfterPVP(),
			UserInfoNetwork.GetServerTime(), UserInfoNetwork.GetProtectionStatus(), UserInfoNetwork.GetRechargingTime() })
		{
			// Each step runs to its end before the next starts, so the requests never overlap and
			// each one sees the tables the earlier ones filled.
			Run(step);
		}

		// The entry is counted from the end, so the check does not depend on how many swords come
		// before it.
		Assert.Equal(9999, Data.ListAllSword[Data.ListAllSword.Count - 5].nSwordID);
		Assert.NotEmpty(Data.ListAllIngredient);
		// The first experience entry needs 0, which matches the new account's level 1 and 0 exp
		// checked below.
		Assert.Equal(0, Data.ListExp[0].nExp);
		Assert.Contains(Data.ListCoupon, c => c.CouponType == "munhwa");
		Assert.NotEmpty(Data.ListGameSword);
		Assert.NotEmpty(Data.ListPurchasableCharacters);
		// Assert.Single returns the only element. So the new account owns exactly one character,
		// and it is the first purchasable one.
		Assert.Equal(Data.ListPurchasableCharacters[0].nCharID, Assert.Single(Data.ListUserCharacters).nCharID);
		Assert.NotEmpty(Data.ListAllNPC);
		Assert.Equal(12, Data.ListAllDungeon.Count);
		Assert.NotEmpty(Data.ListAllPVP);
		Assert.Empty(Data.ListMycoupon);
		Assert.Empty(Data.listWhoAttackMe);
		Assert.Empty(Me.inventory);

		// A new account starts with 100 gold. Later tests compare against this 100 to show that a
		// refused request changed nothing.
		Assert.Equal(100, Me.userInfo.nGold);
		Assert.Equal(1, Me.userInfo.nLevel);
		Assert.Equal(0, Me.userInfo.nExp);
		// Assert.Same checks reference identity, so MySword is the table entry itself, not an
		// equal copy.
		Assert.Same(Data.ListAllSword[0], Me.userInfo.MySword);

		// The server time lies within a minute of the local UTC clock.
		Assert.InRange((Data.dtServerTime - DateTime.UtcNow).TotalMinutes, -1, 1);
		// The protection end is not after the server time, so a new account is unprotected.
		Assert.True(Data.dtProtectEndTime <= Data.dtServerTime);
		Assert.Equal(Data.dtServerTime.AddDays(-1), Me.dtRechargingTime);   // "NoTime": never recharged
	}

	[Fact]
	public void UpdateUserInfoSavesGold()
	{
		SignIn();
		Me.userInfo.nGold = 777;
		// Gold is zeroed locally after the save, so the 777 read back can only have come from the
		// server.
		Run(UserInfoNetwork.UpdateUserInfo());
		Me.userInfo.nGold = 0;

		Run(UserInfoNetwork.ReceiveAccountInfo());

		Assert.Equal(777, Me.userInfo.nGold);
	}

	[Fact]
	public void KeptSwordComesBackFromTheInventory()
	{
		SignIn();
		Me.userInfo.MySword = Data.ListAllSword[2];
		Run(UserInfoNetwork.SetInventory());
		Me.userInfo.MySword = Data.ListAllSword[3];
		Run(UserInfoNetwork.SetInventory());   // a second keep replaces the armed sword
		// Emptying the local list means the checks below rest only on what GetInventoryWeapon
		// fills in.
		Me.inventory = new List<Inventory>();

		Run(UserInfoNetwork.GetInventoryWeapon());

		Inventory kept = Assert.Single(Me.inventory);
		Assert.Equal(Data.ListAllSword[3].nSwordID, kept.nSwordID);
		// A kept sword starts at the full nDuration of its ListGameSword entry.
		Assert.Equal(Data.ListGameSword.Find(g => g.nSwordID == kept.nSwordID).nDuration, kept.nSwordDuration);
	}

	[Fact]
	public void ErodeSwordLowersDurability()
	{
		SignIn();
		// Keeping the default sword creates inventory[0]. SetInventory fills Me.inventory locally,
		// because the next line reads it without a fetch.
		Run(UserInfoNetwork.SetInventory());
		int nFull = Me.inventory[0].nSwordDuration;

		// The durability drops by the given amount, for example from 50 to 47.
		Run(UserInfoNetwork.ErodeSword(3));
		Me.inventory = new List<Inventory>();
		Run(UserInfoNetwork.GetInventoryWeapon());

		Assert.Equal(nFull - 3, Me.inventory[0].nSwordDuration);
	}

	[Fact]
	public void CouponTakesGoldAndOnlyOneAWeek()
	{
		SignIn();
		Run(UserInfoNetwork.SetCoupon("100001"));   // $0.15 for 50 gold
		// The charge shows locally as soon as the request ends: 100 − 50 = 50.
		Assert.Equal(50, Me.userInfo.nGold);
		Run(UserInfoNetwork.ReceiveMyCouponList());
		MyCoupon mine = Assert.Single(Data.ListMycoupon);
		Assert.Equal(100001, mine.CouponID);
		Assert.False(string.IsNullOrEmpty(mine.couponNo));

		// A second use within the week is refused.
		Run(UserInfoNetwork.SetCoupon("100001"));

		AssertBox("You can get a coupon per a week", "일주일에 한번만");
		Run(UserInfoNetwork.ReceiveAccountInfo());
		// A fresh fetch still shows 50, so the refused second use charged nothing on the server.
		Assert.Equal(50, Me.userInfo.nGold);
	}

	[Fact]
	public void DepletedCouponIsRefused()
	{
		SignIn();
		Run(UserInfoNetwork.SetCoupon("100006"));   // none left in stock

		AssertBox("Coupon is depleted", "준비된 쿠폰이 소진");
		Run(UserInfoNetwork.ReceiveAccountInfo());
		// Gold stays at the starting 100.
		Assert.Equal(100, Me.userInfo.nGold);
	}

	[Fact]
	public void PvpWinMovesGoldAndTheDefenderCanTakeRevenge()
	{
		As("defender-0001");
		// The defender signs in first, so its account exists on the server with the 1000 gold
		// saved below.
		SignIn();
		Me.userInfo.nGold = 1000;
		Run(UserInfoNetwork.UpdateUserInfo());

		As("attacker-0001");
		// The attacker is a new account, so it starts with 100 gold.
		Run(UserInfoNetwork.ReceiveAccountInfo());
		// Filled as MainMenuEventReceiver does for a raid, sent as BattleManager.SetPvpResult does.
		PVPRecord pvp = Data.pvpHistory;
		pvp.nID = 1;
		pvp.nGameMoney = 300;
		pvp.dtBattleTime = DateTime.Now;
		pvp.szAttackerID = Me.szUDID;
		pvp.szDefenderID = "defender-0001";
		pvp.dtAppliedTime = DateTime.MinValue;
		pvp.nLevel = Me.userInfo.nLevel;
		// The record is sent as XML text. The attacker goes from 100 to 400 and the defender from
		// 1000 to 700.
		Run(UserInfoNetwork.SetPVPHistory(xmlMaker.GetXML<PVPRecord>(pvp)));
		// The defender's 700 is read from ListAllPVP right after the request, so SetPVPHistory
		// also refreshes that list.
		Assert.Equal(700, Data.ListAllPVP.Find(p => p.szUDID == "defender-0001").nGold);
		Run(UserInfoNetwork.ReceiveAccountInfo());
		Assert.Equal(400, Me.userInfo.nGold);

		As("defender-0001");
		Run(UserInfoNetwork.GetPVPHistory());
		PVPRecord record = Assert.Single(Data.listWhoAttackMe);
		Assert.Equal("attacker-0001", record.szAttackerID);
		Assert.Equal(300, record.nGameMoney);

		// SetRevengeTrue takes the record id from Data.pvpHistory, so the id is copied there
		// first.
		Data.pvpHistory.nID = record.nID;
		Run(UserInfoNetwork.SetRevengeTrue());
		Run(UserInfoNetwork.GetPVPHistory());
		// A record marked as revenged no longer appears in the defender's history.
		Assert.Empty(Data.listWhoAttackMe);
	}

	[Fact]
	public void WrongMacIsRefusedWithTheSecurityMessage()
	{
		SignIn();
		// The real bytes are kept so they can be restored before the final fetch.
		byte[] btPop = Me.btpop;
		Me.btpop = new byte[16];   // the MAC (and the fields) now encrypted under another IV
		Me.userInfo.nGold = 9999;

		Run(UserInfoNetwork.UpdateUserInfo());

		AssertBox("Fail to Connect to Server as security reason", "보안상의 이유로");
		Me.btpop = btPop;
		// With btpop restored the fetch succeeds. Gold is still 100, so the refused update did not
		// save 9999.
		Run(UserInfoNetwork.ReceiveAccountInfo());
		Assert.Equal(100, Me.userInfo.nGold);
	}

	[Fact]
	public void ProtectionItemAddsItsHours()
	{
		SignIn();
		// The server time is fetched first, so dtServerTime is the base the four hours are
		// measured from.
		Run(UserInfoNetwork.GetServerTime());
		Data.szRecentBuyItem = "protect_4hours";

		Run(UserInfoNetwork.SetProtectItem());
		// The local value is cleared, so the check reads only what GetProtectionStatus fetched.
		Data.dtProtectEndTime = DateTime.MinValue;
		Run(UserInfoNetwork.GetProtectionStatus());

		// A margin of 0.1 hours allows for the time between the server-time fetch and the
		// purchase.
		Assert.InRange((Data.dtProtectEndTime - Data.dtServerTime).TotalHours, 3.9, 4.1);
	}

	[Fact]
	public void IssuedPayloadPassesTheCheck()
	{
		SignIn();
		Run(UserInfoNetwork.ReceivePayload());
		// A value other than "NULL" shows that a payload was received.
		Assert.NotEqual("NULL", Me.szPayload);

		Run(UserInfoNetwork.ComparePayload(Me.szPayload));

		// ComparePayload reports its result through bInappOK.
		Assert.True(Me.bInappOK);
	}
}
