// The game's rules that need no scene: sword making, levels, the local files, the inventory example and the message box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// Has no members of its own; Drive adds it to a throwaway GameObject only so there is a component
/// to start coroutines on.
/// </summary>
public class GameRulesRunner : MonoBehaviour { }

public class GameRulesTests
{
	/// <summary>Runs a coroutine on a host object until it ends (local file reads finish in the background).</summary>
	static void Drive(IEnumerator routine)
	{
		// Each call makes a new host and destroys it at the end, so no coroutine outlives the
		// routine it was made for.
		GameRulesRunner runner = new GameObject("Runner").AddComponent<GameRulesRunner>();
		bool bDone = false;
		// The wrapper is started rather than the routine itself, so bDone flips only once the
		// routine has run to its end.
		runner.StartCoroutine(Wrap(runner, routine, () => bDone = true));
		// Frames are stepped by hand until bDone is set or 5000 ms pass; on timeout the assertion
		// below fails the test instead of looping forever.
		Stopwatch sw = Stopwatch.StartNew();
		while (!bDone && sw.ElapsedMilliseconds < 5000) EngineHost.Step();
		Assert.True(bDone);
		UnityEngine.Object.Destroy(runner.gameObject);
	}

	/// <summary>
	/// Yielding the coroutine that StartCoroutine returns suspends Wrap until routine ends, so done
	/// runs after the routine's last step and never earlier.
	/// </summary>
	static IEnumerator Wrap(MonoBehaviour runner, IEnumerator routine, Action done)
	{
		yield return runner.StartCoroutine(routine);
		done();
	}

	/// <summary>Fresh engine and data folder, the touched singletons cleared, the message box prefab registered.</summary>
	static void Fresh()
	{
		EngineHost.Reset();
		// Each test gets a new folder name built from a Guid, so files written by one test are
		// never read by another.
		EngineHost.DataFolder = Path.Combine(Path.GetTempPath(), "blacksmith-rules-" + Guid.NewGuid().ToString("N"));
		// Each listed type keeps its object in a private static field named instance; setting it
		// to null makes the next GetInstance build a new one. A listed type without such a field
		// makes GetField return null and SetValue throw.
		foreach (Type t in new[] { typeof(UserInfoManager), typeof(GameDataManager), typeof(IngredientManager), typeof(FileManager), typeof(MessageBoxManager) })
			t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		// MessageBoxPrefab.Build is registered under the name MessageBoxManager, for the message
		// box that the quit test opens.
		EngineHost.RegisterPrefab("MessageBoxManager", MessageBoxPrefab.Build);
	}

	static T ReadXml<T>(string szPath)
	{
		// The whole file is read as one T, and the using block closes the stream even when
		// deserializing throws.
		using (FileStream fs = File.OpenRead(szPath)) return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
	}

	/// <summary>UserInfoManager's folder on this platform: dataPath/../Data.</summary>
	static string DataDir { get { return Path.GetFullPath(Path.Combine(Application.dataPath, "..", "Data")); } }

	/// <summary>One sword for each level 1..40, then the five failure results f5, f4, f3, f2, f1 (level 0) at the end.</summary>
	static void SeedSwords()
	{
		// The 40 leveled swords take indices 0 to 39, each with dProbability 0.5.
		List<Sword> list = GameDataManager.GetInstance.ListAllSword;
		for (int i = 1; i <= 40; i++) list.Add(new Sword { nSwordID = i, szSwordName = "L" + i, nSwordLevel = i, dProbability = 0.5 });
		// Counting down places f5 at Count-5 and f1 at Count-1, the positions in which the enchant
		// test states its failure table; these swords keep the default level 0.
		for (int i = 5; i >= 1; i--) list.Add(new Sword { nSwordID = 5000 + i, szSwordName = "f" + i });
	}

	/// <summary>
	/// The ingredient levels added below are 10, 1 and 40, and they are picked by the 1-based
	/// ingredient numbers 1, 2 and 3.
	/// </summary>
	[Fact]
	public void CreateSwordDrawsAnySwordOfALevelWithinThreeOfTheIngredientCappedAt40()
	{
		Fresh();
		SeedSwords();
		// This sword is added after the failure swords, so the draw must find level-40 swords
		// anywhere in the list, not only in the leveled block.
		GameDataManager.GetInstance.ListAllSword.Add(new Sword { nSwordID = 41, szSwordName = "L40b", nSwordLevel = 40 });
		foreach (int nLevel in new int[] { 10, 1, 40 })
			GameDataManager.GetInstance.ListAllIngredient.Add(new Ingredient { nIngredientLevel = nLevel });

		// With 400 draws, every eligible sword is very likely to show up; the distinct names are
		// sorted as strings, so L10 comes before L7.
		Func<int, string[]> names = nIngredient => Enumerable.Range(0, 400)
			.Select(i => IngredientManager.GetInstance.CreateSword(nIngredient).szSwordName).Distinct().OrderBy(s => s).ToArray();
		// Ingredient 1 has level 10, so swords of levels 7 to 13 are expected.
		Assert.Equal(new string[] { "L10", "L11", "L12", "L13", "L7", "L8", "L9" }, names(1));
		// Ingredient 2 has level 1: the expected levels are 1 to 4, and the level-0 failure swords
		// are never drawn.
		Assert.Equal(new string[] { "L1", "L2", "L3", "L4" }, names(2));
		// both swords of level 40 come out
		Assert.Equal(new string[] { "L37", "L38", "L39", "L40", "L40b" }, names(3));
	}

	[Fact]
	public void EnchantingSucceedsToTheNextLevelOrFailsByTheSelectedIngredientsTable()
	{
		Fresh();
		SeedSwords();
		List<Sword> all = GameDataManager.GetInstance.ListAllSword;
		UserInfoManager.GetInstance.userInfo.nLevel = 1;
		// the success bonus is read from the scene's CraftSystem (its Awake finds no other scene objects here)
		new GameObject("CraftSystem").AddComponent<CraftSystem>().fAddSuccessRate = 0f;

		// Index 13 held L14, so L13b now sits just after L13, and the list grows to 46 entries.
		all.Insert(13, new Sword { nSwordID = 13, szSwordName = "L13b", nSwordLevel = 13 });
		// The test expects a dProbability of 2.0 to succeed on every try, and the -1.0 below to
		// fail on every try.
		Sword sure = new Sword { nSwordLevel = 12, dProbability = 2.0 };
		Assert.Equal(new[] { "L13", "L13b" }, Enumerable.Range(0, 200)
			.Select(i => IngredientManager.GetInstance.CreateSwordFromSword(sure).szSwordName).Distinct().OrderBy(s => s));
		sure.nSwordLevel = 40;   // nothing one level higher: the sixth entry from the end
		// With 46 entries, Count-6 is index 40, which is L40; Assert.Same requires that exact
		// object, not an equal copy.
		Assert.Same(all[all.Count - 6], IngredientManager.GetInstance.CreateSwordFromSword(sure));

		Sword doomed = new Sword { nSwordLevel = 12, dProbability = -1.0 };
		Func<int, Dictionary<string, double>> shares = nIngredient =>
		{
			// The ingredient is chosen through nCurrentIngredient before the draws, because the
			// failure table depends on it.
			IngredientManager.GetInstance.nCurrentIngredient = nIngredient;
			// With 4000 draws, a 50% share has a standard error of about 0.008, so the 0.045
			// margin used below spans more than five of those.
			const int N = 4000;
			return Enumerable.Range(0, N).Select(i => IngredientManager.GetInstance.CreateSwordFromSword(doomed).szSwordName)
				.GroupBy(s => s).ToDictionary(g => g.Key, g => g.Count() / (double)N);
		};
		// A failure sword that was never drawn counts as a share of 0 instead of a missing key.
		Func<Dictionary<string, double>, string, double> share = (d, s) => d.ContainsKey(s) ? d[s] : 0.0;

		// up to ingredient 17: Count-5 65%, Count-1 30%, Count-2 2%, Count-3 2%, Count-4 1%
		Dictionary<string, double> cheap = shares(17);
		// Every draw of the doomed sword must land on a failure sword, and the names of all of
		// those start with f.
		Assert.All(cheap.Keys, s => Assert.StartsWith("f", s));
		double[] expectCheap = { 0.65, 0.30, 0.02, 0.02, 0.01 };
		double[] expectDear = { 0.50, 0.10, 0.25, 0.10, 0.05 };
		// The names follow the order of the expected tables: f5 is Count-5, f1 Count-1, f2
		// Count-2, f3 Count-3 and f4 Count-4.
		string[] names = { "f5", "f1", "f2", "f3", "f4" };
		// Each share must lie within 0.045 of its expected value; for f5 that is 0.605 to 0.695.
		for (int i = 0; i < 5; i++) Assert.InRange(share(cheap, names[i]), expectCheap[i] - 0.045, expectCheap[i] + 0.045);
		// from ingredient 18: Count-5 50%, Count-1 10%, Count-2 25%, Count-3 10%, Count-4 5%
		Dictionary<string, double> dear = shares(18);
		for (int i = 0; i < 5; i++) Assert.InRange(share(dear, names[i]), expectDear[i] - 0.045, expectDear[i] + 0.045);
	}

	[Fact]
	public void GetLevelIsTheFirstThresholdAboveTheExpAnd150BeyondTheTableForGood()
	{
		Fresh();
		// With thresholds 0, 100, 300 and 600, the level is the index of the first threshold
		// strictly above the exp: 99 gives index 1, 100 gives 2 (300), 599 gives 3, and 600 has
		// none above it, so it gives 150.
		foreach (int nExp in new int[] { 0, 100, 300, 600 }) GameDataManager.GetInstance.ListExp.Add(new ExpTable { nExp = nExp });
		GameObject go = new GameObject("Idle");
		go.SetActive(false);   // no Awake: GetLevel needs only the tables
		CraftSystem craft = go.AddComponent<CraftSystem>();
		User user = UserInfoManager.GetInstance.userInfo;

		foreach (int[] pair in new int[][] { new[] { 0, 1 }, new[] { 99, 1 }, new[] { 100, 2 }, new[] { 599, 3 }, new[] { 600, 150 } })
		{
			user.nExp = pair[0];
			Assert.Equal(pair[1], craft.GetLevel());
			// GetLevel also writes the level into the user, and this is checked for every pair.
			Assert.Equal(pair[1], user.nLevel);
		}
		user.nExp = 0;   // at 150 the level is never recomputed
		Assert.Equal(150, craft.GetLevel());
	}

	[Fact]
	public void FirstRunWritesAHundredGoldAndLevelOneAndTheNextReadLoadsWhatWasSaved()
	{
		Fresh();
		SeedSwords();
		// the menu's dungeon read makes the folder first
		Drive(UserInfoManager.GetInstance.ReadDungeonClear());
		// With no profile file yet, the read writes a first-run profile: 100 gold, level 1, and
		// the sword L1.
		Drive(UserInfoManager.GetInstance.ReadUserInformation());
		User saved = ReadXml<User>(Path.Combine(DataDir, "UserInformation.xml"));
		Assert.Equal(100, saved.nGold);
		Assert.Equal(1, saved.nLevel);
		Assert.Equal("L1", saved.MySword.szSwordName);

		UserInfoManager.GetInstance.userInfo.nGold = 555;
		UserInfoManager.GetInstance.userInfo.nLevel = 7;
		Drive(UserInfoManager.GetInstance.SaveUserInformation());
		// A blank User means the values checked next can only have come from the file.
		UserInfoManager.GetInstance.userInfo = new User();
		Drive(UserInfoManager.GetInstance.ReadUserInformation());
		Assert.Equal(555, UserInfoManager.GetInstance.userInfo.nGold);
		Assert.Equal(7, UserInfoManager.GetInstance.userInfo.nLevel);

		// a save with no profile file in the folder writes a first run's profile
		File.Delete(Path.Combine(DataDir, "UserInformation.xml"));
		// The in-memory user still has 555 gold, yet the file written holds the first-run 100.
		Drive(UserInfoManager.GetInstance.SaveUserInformation());
		Assert.Equal(100, ReadXml<User>(Path.Combine(DataDir, "UserInformation.xml")).nGold);
	}

	[Fact]
	public void ANewPlayerStartsAtDungeonOneAndSavingKeepsTheFartherDungeon()
	{
		Fresh();
		SeedSwords();
		GameDataManager data = GameDataManager.GetInstance;
		// the profile read makes the folder first
		Drive(UserInfoManager.GetInstance.ReadUserInformation());
		// With no dungeon file, the farthest cleared dungeon starts at 1.
		Drive(UserInfoManager.GetInstance.ReadDungeonClear());
		Assert.Equal(1, data.nFarestClearDungeon);
		// a save with no dungeon file writes the progress
		File.Delete(Path.Combine(DataDir, "Dungeon.xml"));
		// The value 3 is written even though this test has not set nRequestDungeonID.
		data.nFarestClearDungeon = 3;
		Drive(UserInfoManager.GetInstance.SaveDungeonClear());
		Assert.Equal(3, ReadXml<int>(Path.Combine(DataDir, "Dungeon.xml")));

		data.nFarestClearDungeon = 5;
		// The requested 3 is below the saved 5, so the read back still gives 5.
		data.nRequestDungeonID = 3;
		Drive(UserInfoManager.GetInstance.SaveDungeonClear());
		Drive(UserInfoManager.GetInstance.ReadDungeonClear());
		Assert.Equal(5, data.nFarestClearDungeon);

		// A request of 7 is greater than the stored 5, and it is written.
		data.nRequestDungeonID = 7;
		Drive(UserInfoManager.GetInstance.SaveDungeonClear());
		Assert.Equal(7, ReadXml<int>(Path.Combine(DataDir, "Dungeon.xml")));
	}

	[Fact]
	public void MakeSwordXMLListWritesFiveSwords()
	{
		Fresh();
		// The folder is fresh, so the list file does not exist yet and gets written.
		Drive(UserInfoManager.GetInstance.MakeSwordXMLList());
		List<Sword> swords = ReadXml<List<Sword>>(Path.Combine(DataDir, "ALLSword.xml"));
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, swords.Select(s => s.nSwordID));
		// Each price is 100 times the sword's ID.
		Assert.Equal(new[] { 100, 200, 300, 400, 500 }, swords.Select(s => s.nPrice));
		Assert.Equal("no1.Sword", swords[0].szSwordName);
		// The last argument is a precision of 5 decimal places for the double comparison.
		Assert.Equal(0.5, swords[4].dProbability, 5);

		// a list already there is kept
		File.WriteAllText(Path.Combine(DataDir, "ALLSword.xml"), "<ArrayOfSword />");
		Drive(UserInfoManager.GetInstance.MakeSwordXMLList());
		// The hand-written empty list survives the second call, so an existing file is not
		// overwritten.
		Assert.Empty(ReadXml<List<Sword>>(Path.Combine(DataDir, "ALLSword.xml")));
	}

	[Fact]
	public void FileManagerWritersWriteListsThatReadBack()
	{
		Fresh();
		// These files go straight into dataPath, and each writer takes a full path.
		string szDir = Application.dataPath;
		FileManager files = FileManager.GetInstance;
		files.WirteLevelXML(Path.Combine(szDir, "Level.xml"), new List<Experience> { new Experience { Level = 3, Exp = 250f, coin5 = 7f } });
		// Single throws unless exactly one entry reads back.
		Experience level = ReadXml<List<Experience>>(Path.Combine(szDir, "Level.xml")).Single();
		Assert.Equal(3, level.Level);
		Assert.Equal(250f, level.Exp);
		Assert.Equal(7f, level.coin5);

		files.WriteTutorialInfo(Path.Combine(szDir, "Tutorial.xml"), new List<TutorialInfo> { new TutorialInfo(), new TutorialInfo() });
		// Two default entries go in and two must come out, so the count alone checks the round
		// trip.
		Assert.Equal(2, ReadXml<List<TutorialInfo>>(Path.Combine(szDir, "Tutorial.xml")).Count);
		files.WriteQuestDetailWrite(Path.Combine(szDir, "Detail.xml"), new List<QuestDetail> { new QuestDetail() });
		Assert.Single(ReadXml<List<QuestDetail>>(Path.Combine(szDir, "Detail.xml")));
	}

	[Fact]
	public void ReadQuestInfoLoadsWhatWriteQuestInfoWrote()
	{
		Fresh();
		// XMLFiles is created here before the quest file is written into it.
		Directory.CreateDirectory(Path.Combine(Application.dataPath, "XMLFiles"));
		FileManager.GetInstance.WriteQuestInfo(Path.Combine(Application.dataPath, "XMLFiles", "Quest.xml"),
			new List<QuestInfo> { new QuestInfo(), new QuestInfo(), new QuestInfo() });
		// The list is cleared first, so the count below can only come from this read.
		UserInfoManager.GetInstance.listQuestInfo = null;
		// Only the bare name Quest is passed, and the test expects the read to find
		// XMLFiles/Quest.xml under dataPath.
		FileManager.GetInstance.ReadQuestInfo("Quest");
		Assert.Equal(3, UserInfoManager.GetInstance.listQuestInfo.Count);
	}

	[Fact]
	public void EquipItemsEquipsItsIDsAndAnEquipmentSlotTakesOnlyItsOwnSlot()
	{
		Fresh();
		InvDatabase db = new GameObject("Items").AddComponent<InvDatabase>();
		db.databaseID = 1;
		db.items.Add(new InvBaseItem { id = 1, name = "Blade", slot = InvBaseItem.Slot.Weapon, minItemLevel = 4, maxItemLevel = 9 });
		db.items.Add(new InvBaseItem { id = 2, name = "Buckler", slot = InvBaseItem.Slot.Shield });
		GameObject hero = new GameObject("Hero");
		// Each ID packs the database ID into the upper 16 bits and the item ID into the lower
		// ones: (1 << 16) | 1 is 65537, which means database 1, item 1. Item 99 is not in the
		// database, and only the two known items are checked.
		hero.AddComponent<EquipItems>().itemIDs = new int[] { (1 << 16) | 1, (1 << 16) | 2, (1 << 16) | 99 };
		// One frame lets the new component run before its results are checked.
		EngineHost.Step();

		InvEquipment equipment = hero.GetComponent<InvEquipment>();
		InvGameItem blade = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Blade", blade.baseItem.name);
		// The item level is expected to fall between the base item's minItemLevel and
		// maxItemLevel.
		Assert.InRange(blade.itemLevel, 4, 9);
		Assert.Equal("Buckler", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		// The comparison goes through UnityEngine.Object's == operator, under which a destroyed
		// component equals null, so this checks that EquipItems removed itself.
		Assert.True(hero.GetComponent<EquipItems>() == null);

		Func<string, InvBaseItem.Slot, GameObject> slot = (name, eSlot) =>
		{
			// Each slot is wired to the hero's equipment and to a single slot type.
			UIEquipmentSlot s = new GameObject(name).AddComponent<UIEquipmentSlot>();
			s.equipment = equipment;
			s.slot = eSlot;
			return s.gameObject;
		};
		GameObject weaponSlot = slot("WeaponSlot", InvBaseItem.Slot.Weapon);
		GameObject shieldSlot = slot("ShieldSlot", InvBaseItem.Slot.Shield);
		weaponSlot.SendMessage("OnClick");   // picks the blade up
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		shieldSlot.SendMessage("OnClick");   // a weapon does not go into the shield slot
		Assert.Equal("Buckler", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		weaponSlot.SendMessage("OnClick");   // puts it back
		// Assert.Same checks that the very item picked up comes back, not a copy.
		Assert.Same(blade, equipment.GetItem(InvBaseItem.Slot.Weapon));
	}

	[Fact]
	public void QuitPromptCancelAnswersFalseAndHidesOkAnswersTrue()
	{
		Fresh();
		// A MainMenuEventReceiver on an object named UIManager handles the Escape key here.
		new GameObject("UIManager").AddComponent<MainMenuEventReceiver>();
		EngineHost.HoldKey(KeyCode.Escape);
		// One frame with Escape held opens the quit prompt.
		EngineHost.Step();
		// Either of the two listed prompt texts passes.
		Assert.Contains(Play.Box(), new[] { "[message] Are you sure to quit?  [OK]  [Cancel]", "[message] 정말 게임을 종료하시겠습니까?  [OK]  [Cancel]" });

		// The buttons are found by their path under the MessageBoxManager object.
		GameObject.Find("MessageBoxManager/MessageBox/Cancel").SendMessage("OnClick");
		Assert.Equal("", Play.Box());
		// Cancel closes the box without asking the engine to quit.
		Assert.False(EngineHost.QuitRequested);

		EngineHost.Step();   // the key is let go
		// Escape is held again for a second prompt, which is answered with OK this time.
		EngineHost.HoldKey(KeyCode.Escape);
		EngineHost.Step();
		GameObject.Find("MessageBoxManager/MessageBox/OK").SendMessage("OnClick");
		Assert.Equal("", Play.Box());
		Assert.True(EngineHost.QuitRequested);
	}
}
