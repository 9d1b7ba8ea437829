// The forge's jobs, played from the menu's StartButton through the start's MakeSwordScene against the server stand-in,
// and the rules they rest on.
using System;
using System.Collections;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

public class MakeSwordSceneTests
{
	/// <summary>
	/// This is the client's in-memory user, while Play.Me.user is the server's account; several
	/// tests compare the two to see that a save reached the server.
	/// </summary>
	static User Player { get { return UserInfoManager.GetInstance.userInfo; } }

	/// <summary>
	/// The object is looked up by name on each use, so it is the CraftSystem of whichever scene is
	/// loaded now.
	/// </summary>
	static CraftSystem Craft { get { return GameObject.Find("CraftSystem").GetComponent<CraftSystem>(); } }

	static Sword SwordOf(int nSwordID)
	{
		// Find returns null when no sword in the loaded list has this ID.
		return GameDataManager.GetInstance.ListAllSword.Find(s => s.nSwordID == nSwordID);
	}

	/// <summary>A fresh server (the account prepared by seed), the menu loaded, then StartButton into the forge.</summary>
	static Server Forge(Action<Account> seed = null)
	{
		// seed runs on the server's account before the menu scene loads, so the menu starts from
		// the seeded values.
		Server server = Play.Begin(null);
		if (seed != null) seed(Play.Me);
		EngineHost.LoadScene("MenuScene");
		Program.Settle();
		Play.Tap("StartButton");
		// The tap on StartButton must have switched to the forge scene.
		Assert.Equal("MakeSwordScene", EngineHost.CurrentScene);
		return server;
	}

	/// <summary>A tap on a forge button, then frames until the forging or enchanting it started is over.</summary>
	static void Hit(string szButton)
	{
		Play.Tap(szButton);
		// Frames run while bEnchanting is set, up to 600 of them (30 * 20).
		for (int i = 0; i < 30 * 20 && Craft.bEnchanting; i++) EngineHost.Step();
		Program.Settle();
	}

	static void Round(string szButton = "Enchant")
	{
		// Three hits make one full enchantment; the enchant test shows this by the sword's level
		// rising after the third hit.
		for (int i = 0; i < 3; i++) Hit(szButton);
	}

	/// <summary>The server's roll for the sword the player holds comes out as given (2: success, -1: failure).</summary>
	static void ServerRoll(Server server, double dProbability)
	{
		// This sets dProbability on the server's copy of the held sword, so the server's roll
		// follows it.
		Play.State.FindSword(Player.MySword.nSwordID).dProbability = dProbability;
	}

	static string Rate(Sword sword)
	{
		// The shown rate is (dProbability + level * 0.0005) * 100, cut to its first four
		// characters. For example, level 2 and 0.5 give about 50.1, shown as 50.1%. The level term
		// is computed in float before it is added to the double.
		return ((sword.dProbability + Player.nLevel * 0.001f * 0.5f) * 100).ToString().Substring(0, 4) + "%";
	}

	[Fact]
	public void Ingredient_UpAndDownWrap_ShowingCostBonusAndShortage()
	{
		Forge();
		// Ingredients are numbered from 1, so the last one has number nLast and sits at index
		// nLast - 1.
		int nLast = GameDataManager.GetInstance.ListAllIngredient.Count;
		Ingredient last = GameDataManager.GetInstance.ListAllIngredient[nLast - 1];
		Assert.Equal("Cost:10 Golds", Play.Text("Cost"));
		Assert.Equal("Bonus\n 0%", Play.Text("MaterialBonusLabel"));

		// Down from ingredient 1 wraps round to the last one.
		Play.Tap("DownButton");
		Assert.Equal(nLast, IngredientManager.GetInstance.nCurrentIngredient);
		Assert.Equal(last.szIngredientName, Play.Text("CurrentIngredient"));
		// The sprite name is Gem-0 followed by the ingredient's ID.
		Assert.Equal("Gem-0" + last.nIngredientID, GameObject.Find("CurrentIngredient").GetComponent<UISprite>().spriteName);
		// The last ingredient costs more than the player's gold, so the cost line warns and turns
		// red.
		Assert.Equal("Cost:" + last.nPrice + " Golds\n insufficient gold", Play.Text("Cost"));
		Assert.Equal(Color.red, GameObject.Find("Cost").GetComponent<UILabel>().color);
		// The bonus is 0.9 * ln(ingredient number); for ingredient 1, ln 1 is 0, which is the 0%
		// checked above.
		Assert.Equal("Bonus\n " + (0.9f * Mathf.Log(nLast)).ToString() + "%", Play.Text("MaterialBonusLabel"));

		// Up from the last ingredient wraps back to 1.
		Play.Tap("UpButton");
		Assert.Equal(1, IngredientManager.GetInstance.nCurrentIngredient);
		Assert.Equal("Cost:10 Golds", Play.Text("Cost"));
		Assert.Equal(Color.white, GameObject.Find("Cost").GetComponent<UILabel>().color);
		Assert.Equal("Create your sword", Play.Text("MakeButton/TutorialContents/Label"));
	}

	[Fact]
	public void Make_ChecksGold_ThenForgesTakesGoldAndExpSavesAndLevelsUp()
	{
		// The account starts with 2 exp, so the one exp that forging gives reaches level 2.
		Server server = Forge(me => me.user.nExp = 2);
		Play.Tap("DownButton");
		// The selected ingredient is still the last one, which is too dear, so nothing is forged.
		Play.Tap("MakeButton");
		Assert.Equal("[message] Insufficient Gold  [OK]", Play.Box());
		Play.Tap("OK");
		Play.Tap("UpButton");

		Play.Tap("MakeButton");
		Assert.StartsWith("Enchanting(", Play.Text("ProgressBar/Label"));
		// While working, the bar sits at this exact local position.
		Assert.Equal(new Vector3(-244.7452f, -60.38351f, -5f), GameObject.Find("ProgressBar").transform.localPosition);
		// Up to 150 frames are allowed for the forging to finish.
		for (int i = 0; i < 30 * 5 && Craft.bEnchanting; i++) EngineHost.Step();
		Program.Settle();

		Sword made = Player.MySword;
		// Ingredient 1 forges swords of levels 1 to 4.
		Assert.True(made.nSwordLevel >= 1 && made.nSwordLevel <= 4);
		Assert.NotNull(GameObject.Find("s" + made.nSwordID + "(Clone)"));
		Assert.Equal(made.szSwordName, Play.Text("SwordName"));
		Assert.Equal(made.nPrice + " Golds", Play.Text("SellPrice"));
		Assert.Equal(Rate(made), Play.Text("NextProbNum"));
		Assert.Equal("90", Play.Text("UserGold/Label"));
		// On the server: 100 - 10 = 90 gold, 2 + 1 = 3 exp, and level 2.
		Assert.Equal(new[] { 90, 3, 2 }, new[] { Play.Me.user.nGold, Play.Me.user.nExp, Play.Me.user.nLevel });
		Assert.Equal(made.nSwordID, Play.Me.user.MySword.nSwordID);
		Assert.Equal("Level: 2", Play.Text("UserLevel"));
		// Reaching a new level opens this message.
		Assert.Equal("[message] Level UP!! \n Enchant success rate increased  [OK]", Play.Box());
	}

	[Fact]
	public void Enchant_ThreeHitsWithTheBar_ThenShowsTheServersSwordPriceAndRate()
	{
		Server server = Forge();
		// The test forges first, so there is a sword to enchant.
		Hit("MakeButton");
		Sword made = Player.MySword;
		// From here on, every enchantment of the held sword succeeds on the server.
		ServerRoll(server, 2);

		// The first hit costs 1 gold (90 to 89) and adds to the success bonus without finishing
		// the enchantment.
		Hit("Enchant");
		Assert.Equal("89", Play.Text("UserGold/Label"));
		// fPreAddSuccessRate holds the bonus from before this hit, so the difference is this hit's
		// gain, which is expected to be between 0.1 and 2.3.
		float fGain = Craft.fAddSuccessRate - Craft.fPreAddSuccessRate;
		Assert.InRange(fGain, 0.1f, 2.3f);
		// The gain is shown cut to four characters, so 1.2345 appears as +1.23%.
		Assert.Equal("+" + fGain.ToString().Substring(0, 4) + "%\n Success rate increased!!", Play.Text("ProgressBar/Label"));
		// NextProb now shows the base rate together with the bonus gathered so far.
		Assert.Equal("Success rate:" + Rate(made) + " +" + Craft.fAddSuccessRate.ToString().Substring(0, 4) + "%", Play.Text("NextProb"));
		Hit("Enchant");
		Hit("Enchant");

		Sword now = Player.MySword;
		// After the third hit, the server's success moves the player to a higher-level sword.
		Assert.True(now.nSwordLevel > made.nSwordLevel);
		Assert.Equal(now.szSwordName, Play.Text("SwordName"));
		Assert.Equal(now.nPrice.ToString(), Play.Text("priceLabel/goPriceLabel"));
		Assert.Equal("Sell\n (" + now.nPrice + " Golds)", Play.Text("Sell/Label"));
		Assert.Equal("Success rate:" + Rate(now), Play.Text("NextProb"));
		Assert.NotNull(GameObject.Find("s" + now.nSwordID + "(Clone)"));
		Assert.Equal(now.nSwordID, Play.Me.user.MySword.nSwordID);
		// Three hits at 1 gold each leave 90 - 3 = 87 on the server.
		Assert.Equal(87, Play.Me.user.nGold);
		// The hit counter is back at 0, ready for the next enchantment.
		Assert.Equal(0, Craft.nHit);
		Assert.Equal("Earn money \n by selling your sword", Play.Text("Sell/TutorialContents/Label"));
	}

	[Fact]
	public void Enchant_RefusesCostAboveGold()
	{
		Forge();
		Hit("MakeButton");
		// With no gold, the next hit's cost of 1 can't be paid.
		Player.nGold = 0;
		Play.Tap("Enchant");
		Assert.Equal("[message] It is 1 golds to enchant further   [OK]", Play.Box());
		// The refused tap does not count as a hit.
		Assert.Equal(0, Craft.nHit);
	}

	[Fact]
	public void SpecialEnchant_RaisesTheSwordAtLeastOneLevel_AndSaves()
	{
		Server server = Forge();
		Hit("MakeButton");
		Sword made = Player.MySword;
		// SpecialEnchant is private, so it is found and run through reflection with the argument
		// false; if its name or visibility changes, GetMethod returns null and Invoke throws.
		MethodInfo special = typeof(CraftSystem).GetMethod("SpecialEnchant", BindingFlags.Instance | BindingFlags.NonPublic);
		Craft.StartCoroutine((IEnumerator)special.Invoke(Craft, new object[] { false }));
		// The engine runs on so the started coroutine can play out before the results are read.
		EngineHost.Run(10);
		Program.Settle();

		Assert.True(Player.MySword.nSwordLevel > made.nSwordLevel);
		Assert.Equal(Player.MySword.nSwordID, Play.Me.user.MySword.nSwordID);
		// An object named DoubleEnchant0 must exist afterwards.
		Assert.NotNull(GameObject.Find("DoubleEnchant0"));
		// The special enchant leaves no success bonus behind.
		Assert.Equal(0f, Craft.fAddSuccessRate);
	}

	[Fact]
	public void BetterEnchant_OffersFreeGemsWhenShort_ElseSpendsAGemForABiggerGain()
	{
		Forge();
		Hit("MakeButton");
		// With no gems, BetterEnchant asks whether to get free gems instead.
		Play.Tap("BetterEnchant");
		Assert.Equal("[message] Not enough Gems, Do you want get free gems?  [OK]  [Cancel]", Play.Box());
		// OK prints the offer-wall line and closes the box.
		Assert.Contains("[tapjoy] offer wall", Play.Printed(() => Play.Tap("OK")));
		Assert.Equal("", Play.Box());

		// Three tap points serve as gems, and one hit spends one.
		TapjoyPlugin.AwardTapPoints(3);
		Hit("BetterEnchant");
		Assert.Equal(2, TapjoyPlugin.QueryTapPoints());
		// The gem hit costs no gold, so the gold is still 90 after forging.
		Assert.Equal("90", Play.Text("UserGold/Label"));
		// Its gain of 1.0 to 9.5 is larger than a plain hit's 0.1 to 2.3.
		Assert.InRange(Craft.fAddSuccessRate - Craft.fPreAddSuccessRate, 1.0f, 9.5f);
	}

	[Fact]
	public void SafeEnchant_RaisesRefineCostAndShowsTheRate()
	{
		Forge();
		Hit("MakeButton");
		Sword made = Player.MySword;
		Play.Tap("SafeEnchant");

		// In C#, ^ is XOR, not a power: for level 3, 3 ^ 5 is 6, so the cost lies between 2 + 18 =
		// 20 and 2 + 90 = 92.
		int nLeast = 2 + (int)((made.nSwordLevel ^ 5) * 6 * 0.5f);
		Assert.InRange(Craft.nRefineCost, nLeast, 2 + (int)((made.nSwordLevel ^ 5) * 6 * 2.5f));
		// The safe enchant's bonus lies between 0.2 and 2.0.
		Assert.InRange(Craft.fAddSuccessRate, 0.2f, 2.0f);
		Assert.Equal("Success rate:" + Rate(made) + " +" + Craft.fAddSuccessRate.ToString().Substring(0, 4) + "%", Play.Text("NextProb"));
		// The bonus is added after the base rate is scaled to a percent, and then the sum is cut
		// to four characters.
		Assert.Equal(((made.dProbability + Player.nLevel * 0.001f * 0.5f) * 100 + Craft.fAddSuccessRate).ToString().Substring(0, 4) + "%", Play.Text("NextProbNum"));
	}

	[Fact]
	public void StoneAndFailureIds_StonesFrom5000AreRefused_9999ShowsTheFailure()
	{
		Forge();
		Hit("MakeButton");
		// Sword 5001 counts as a stone, which can be neither enchanted nor kept.
		Player.MySword = SwordOf(5001);
		Play.Tap("Enchant");
		Assert.Equal("[message] Sorry, I can't enchant the stone  [OK]", Play.Box());
		Play.Tap("OK");
		Play.Tap("Keep");
		Assert.Equal("[message] You can't save stones  [OK]", Play.Box());
		Play.Tap("OK");

		// 5000 itself is a stone too.
		Player.MySword = new Sword { nSwordID = 5000, szSwordName = "Stone" };
		Play.Tap("SafeEnchant");
		// For a stone the refine cost is 1 rather than the level formula, which for level 0 would
		// give at least 17 (0 ^ 5 is 5, and 5 * 6 * 0.5 is 15).
		Assert.Equal(1, Craft.nRefineCost);
		Play.Tap("Keep");
		Assert.Equal("[message] You can't save stones  [OK]", Play.Box());
		Play.Tap("OK");
		Play.Tap("BetterEnchant");
		Assert.Equal("[message] Sorry, I can't enchant the stone  [OK]", Play.Box());
		Play.Tap("OK");

		// ID 9999 marks a failure; the labels are refreshed by calling UpdateCraftInfo directly.
		Player.MySword = SwordOf(9999);
		Craft.UpdateCraftInfo();
		Assert.Equal("Sorry, I failed", Play.Text("NextProb"));
		Assert.Equal("", Play.Text("NextProbNum"));
		Assert.Equal("Not Available", Play.Text("priceLabel/goNextPriceLabel"));
	}

	[Fact]
	public void Keep_SavesInventoryAndUser_ThenReadyToFightOpensTheDungeonList()
	{
		Server server = Forge();
		Hit("MakeButton");
		Sword made = Player.MySword;
		Play.Tap("Keep");

		Assert.Equal("[message] Are you ready to fight?  [OK]", Play.Box());
		// The kept sword is first in the inventory, both on the server and on the client.
		Assert.Equal(made.nSwordID, Play.Me.listInventory[0].nSwordID);
		Assert.Equal(made.nSwordID, UserInfoManager.GetInstance.inventory[0].nSwordID);
		// Keeping costs nothing: the server still has 90 gold after the forging.
		Assert.Equal(90, Play.Me.user.nGold);
		Assert.Null(GameObject.Find("Enchanting"));
		// The sword's model, a clone named s plus its ID, is gone.
		Assert.Null(GameObject.Find("s" + made.nSwordID + "(Clone)"));
		Assert.Equal("Guess what you will get", Play.Text("SwordName"));
		Play.Tap("OK");
		// OK opens the dungeon list's camera.
		Assert.True(Play.Open("DungeonListCamera"));
		// The menu's list, kept across the load, holds the dungeons; its rows start the battle from here.
		Assert.Equal("Goblin Cave", Play.Text("DungeonUIGrid/1/dungeonTitle"));
		// Tapping row 1's start button loads the battle scene.
		Play.Tap("1/StartBtn");
		Assert.Equal("SwordUse", EngineHost.CurrentScene);
		// Exactly one CurrentPage exists after the load.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(CurrentPage)));
	}

	[Fact]
	public void Sell_AddsThePriceSaves_AndHintsBankruptcyBelow100()
	{
		Server server = Forge();
		Hit("MakeButton");
		Player.MySword = SwordOf(3);   // a sword worth less than 100
		int nPrice = Player.MySword.nPrice;
		// Starting from 0 gold, the gold after the sale equals the price, which is below 100.
		Player.nGold = 0;
		Play.Tap("Sell");

		Assert.Equal("[message] You earned " + nPrice + "Golds  [OK]", Play.Box());
		Assert.Equal(nPrice, Player.nGold);
		Assert.Equal(nPrice, Play.Me.user.nGold);
		Assert.Equal(nPrice.ToString(), Play.Text("UserGold/Label"));
		Assert.Null(GameObject.Find("Enchanting"));
		Assert.Equal("Make another sword \n to earn money", Play.Text("MakeButton/TutorialContents/Label"));
		Play.Tap("OK");
		// Closing the sale message with gold under 100 brings up the bankruptcy hint.
		Assert.Equal("[message] You went bankruptcy , \n Go back to landing page to get 100 golds  [OK]", Play.Box());
	}

	[Fact]
	public void Interstitial_OnlyPast20SwordsUnder20GemsAboveLevel7_HalfTheTime()
	{
		Forge();
		Hit("MakeButton");
		AndroidGoogleAdsExample ads = GameObject.Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>();
		// The count is past 20, but the level is not yet above 7, so no interstitial may show.
		UserInfoManager.GetInstance.nSwordCount = 100;
		Round();
		// The round adds one to the count: 100 becomes 101.
		Assert.Equal(101, UserInfoManager.GetInstance.nSwordCount);
		Assert.DoesNotContain("interstitial show", ads.History);

		// Forging again leaves the count unchanged, and the next round brings it to 102.
		Hit("MakeButton");
		// With 120 exp the level rises above 7, as checked next.
		Player.nExp = 120;
		Round();
		Assert.True(Player.nLevel > 7);
		bool bShown = ads.History.Contains("interstitial show");
		// The ad shows at random: when it does, the count restarts at 0; otherwise it reaches 102.
		Assert.Equal(bShown ? 0 : 102, UserInfoManager.GetInstance.nSwordCount);
	}

	[Fact]
	public void Restore_OfferedOnceUntilASale_ThePopupShopSellsItThroughBillingThatAnswersNotPaid()
	{
		Server server = Forge();
		Hit("MakeButton");
		// The recent sword is set to sword 11 before the failing round.
		GameDataManager.GetInstance.swordRecent = SwordOf(11);
		// From here on, every enchantment fails on the server.
		ServerRoll(server, -1);
		Round();

		// Failure swords have IDs of 1000 or more.
		Assert.True(Player.MySword.nSwordID >= 1000);
		Assert.NotNull(GameObject.Find("RestoreBtn"));
		// Only the paid restore is offered here, and the video restore is hidden.
		Assert.Null(GameObject.Find("AdsRestoreBtn"));
		Play.Tap("RestoreBtn");
		Assert.True(Play.Open("PopupShopCamera"));
		// Billing answers not paid, so the purchase leaves the broken sword in place.
		Assert.Contains("[billing] purchase restore_40gems_popup: not paid", Play.Printed(() => Play.Tap("Bonus30Gems")));
		Assert.True(Player.MySword.nSwordID >= 1000);
		Play.Tap("popShopCloseBtn");
		// Closing the shop hides its camera.
		Assert.False(Play.Open("PopupShopCamera"));

		// A second failure before a sale offers nothing more; after the sale the restore is offered again.
		Hit("MakeButton");
		ServerRoll(server, -1);
		Round();
		// bPopUsed stays set after the first offer, so this failure brings no restore offer.
		Assert.True(GameDataManager.GetInstance.bPopUsed);
		Assert.Null(GameObject.Find("AdsRestoreBtn"));
		Play.Tap("Sell");
		Play.Tap("OK");
		// A sale clears bPopUsed and hides both restore buttons.
		Assert.False(GameDataManager.GetInstance.bPopUsed);
		Assert.False(Craft.goRestoreBtn.activeSelf || Craft.goAdsRestoreBtn.activeSelf);

		Hit("MakeButton");
		ServerRoll(server, -1);
		Round();
		// After the sale, the restore is offered again on the next failure.
		Assert.NotNull(GameObject.Find("RestoreBtn"));
	}

	[Fact]
	public void AdsRestore_WatchedVideoRestoresTheSwordThatBrokeThroughTheServer()
	{
		Server server = Forge();
		Hit("MakeButton");
		// The sword held before the failing round is the one the video brings back.
		Sword recent = Player.MySword;
		ServerRoll(server, -1);
		Round();
		Assert.NotNull(GameObject.Find("AdsRestoreBtn"));

		// The video plays to the end, and the held sword, its name label and its model all return
		// to the sword from before the failure.
		Assert.Contains("[video] show rewardedVideo: finished", Play.Printed(() => Play.Tap("AdsRestoreBtn")));
		Assert.Equal(recent.nSwordID, Player.MySword.nSwordID);
		Assert.Equal(recent.szSwordName, Play.Text("SwordName"));
		Assert.NotNull(GameObject.Find("s" + recent.nSwordID + "(Clone)"));
		// Once used, the video restore button is hidden, and the shop does not open.
		Assert.Null(GameObject.Find("AdsRestoreBtn"));
		Assert.False(Play.Open("PopupShopCamera"));
	}

	[Fact]
	public void BackBtnAndEscape_ReturnToTheMenu()
	{
		Forge();
		// BackBtn returns straight to the menu.
		Play.Tap("BackBtn");
		Assert.Equal("MenuScene", EngineHost.CurrentScene);

		Play.Tap("StartButton");
		// Coming back to the forge starts again from ingredient 1 at 10 gold.
		Assert.Equal("Cost:10 Golds", Play.Text("Cost"));
		// Holding Escape in the forge also leads back to the menu.
		EngineHost.HoldKey(KeyCode.Escape);
		Program.Settle();
		Assert.Equal("MenuScene", EngineHost.CurrentScene);
	}

	[Fact]
	public void FreeGem_OpensTheShop_WithTheMenusButtons()
	{
		Forge();
		// The shop's camera stays closed until FreeGem is tapped.
		Assert.False(Play.Open("ShopCamera"));
		Play.Tap("FreeGem");
		Assert.True(Play.Open("ShopCamera"));
		// The shop's buttons print their purchase lines: billing answers not paid, and FreeGems
		// opens the offer wall.
		Assert.Contains("[billing] purchase coupon_forge_90_gems_1dollar: not paid", Play.Printed(() => Play.Tap("10Gems")));
		Assert.Contains("[tapjoy] offer wall", Play.Printed(() => Play.Tap("FreeGems")));
	}

	[Fact]
	public void Level_ComesFromTheExpTable_AndStaysAt150()
	{
		Forge();
		Hit("MakeButton");
		Player.nExp = 7;
		// With the scene's experience table, 7 exp gives level 2.
		Assert.Equal(2, Craft.GetLevel());
		// The last threshold has none above it, so this exp gives level 150.
		Player.nExp = GameDataManager.GetInstance.ListExp[GameDataManager.GetInstance.ListExp.Count - 1].nExp;
		Assert.Equal(150, Craft.GetLevel());
		Player.nExp = 0;
		// Once at 150, the level is kept even when the exp drops to 0.
		Assert.Equal(150, Craft.GetLevel());
		Craft.UpdateCraftInfo();
		// At level 150 the experience bar is full.
		Assert.Equal(1f, GameObject.Find("ExpBar").GetComponent<UISlider>().sliderValue);
		Assert.Equal("Level: 150", Play.Text("UserLevel"));
	}
}
