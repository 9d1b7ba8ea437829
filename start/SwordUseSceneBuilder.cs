// Builds the SwordUse (battle) scene's objects the scripts look up, and the prefabs only the battle loads: the three
// monsters, the sound effects, the damage number, the flying coin and gem, and the swords put in the player's hand.
// The fight runs along x: the player starts at x = -5 and walks right; NPCGenerator places monsters at x = 1, 6, 11, ...
// Colliders are boxes sized so that the player's ray (from the feet, rising slightly) passes under every hand and
// reaches the nearest monster's body, the monsters' weapons (re-made each frame by weaponControl) reach the player
// where they stop, and the sword reaches a monster at 2 units, where a monster stops walking.
using UnityEngine;

public static class SwordUseSceneBuilder
{
	/// <summary>The weapons weaponControl picks by index: Axe01 = 0 ... Dagger04 = 15.</summary>
	static readonly string[] aszWeapons = { "Axe01", "Axe02", "Sword01", "Hammer01", "Staff01", "Staff02", "Staff03", "Staff04",
		"Blunt01", "Blunt02", "Blunt03", "Blunt04", "Dagger01", "Dagger02", "Dagger03", "Dagger04" };

	public static void RegisterPrefabs()
	{
		EngineHost.RegisterPrefab("Prefab/NPC/mon_orcWarrior", () => Monster("mon_orcWarrior"));
		EngineHost.RegisterPrefab("Prefab/NPC/mon_goblinWizard", () => Monster("mon_goblinWizard"));
		EngineHost.RegisterPrefab("Prefab/NPC/mon_orgeHitter", () => Monster("mon_orgeHitter"));
		EngineHost.RegisterPrefab("Prefab/SoundEffect", SoundEffectPrefab);
		EngineHost.RegisterPrefab("DamagePrefabs/DamageEffectPanel", DamagePanel);
		EngineHost.RegisterPrefab("FlyingPrefabs/goldCoin", () => Kit.Add<FlyGameobject>("goldCoin").gameObject);
		EngineHost.RegisterPrefab("FlyingPrefabs/Diamond", () => Kit.Add<FlyGameobject>("Diamond").gameObject);
		// PCWeaponManager puts "Prefab/SwordPrefab/s" + the kept sword's ID in the hand (poses for s1..s40) and
		// switches off its RotateSword; SwordManager shows the same prefabs in the menu and the forge.
		for (int nID = 1; nID <= 40; nID++)
		{
			int n = nID;
			EngineHost.RegisterPrefab("Prefab/SwordPrefab/s" + n, () => Sword(n));
		}
	}

	public static void Build()
	{
		// BattleManager comes first: each frame it swings before the player's PCStatus plays the swing and
		// PCSatusManager turns back to Ready2Fight.
		GameObject goBattleManager = Kit.Obj("BattleManager");
		BattleManager battleManager = goBattleManager.AddComponent<BattleManager>();

		GameObject goTopCamera = Kit.Camera("TopUICamera");
		GameObject root = Kit.Obj("UI Root", goTopCamera);

		// HudManager: gold, gems, level and exp bar, hidden while the account is fetched.
		GameObject topLeft = Kit.Obj("AnchorTopLeft", root);
		GameObject topRight = Kit.Obj("AnchorTopright", root);
		Kit.Label("Label", Kit.Obj("UserLevel", topLeft), "Level: 1");
		Kit.Add<UISlider>("Slider", Kit.Obj("ExpBar", topLeft));
		Kit.Label("Label", Kit.Obj("UserGold", topRight), "0");
		Kit.Label("Label", Kit.Obj("UserGem", topRight), "0");
		// The shop camera HudManager switches off.
		Kit.Camera("ShopCamera");
		Kit.Add<HudManager>("HudManager");

		// The player's health bar, the heal and skill buttons (free while their cool-down sprite is empty,
		// then for the gems on their price label, shown by CooltimeGem while the cool-down runs).
		GameObject bottom = Kit.Obj("AnchorBottom", root);
		UISprite spritePlayerHP = Kit.Sprite("Foreground", Kit.Obj("PlayerHP", bottom), "hp");
		CoolButton("HPButton", "HPGemlabel", "1", bottom);
		CoolButton("SkillButton", "SkillGemlabel", "2", bottom);

		// The repair button, shown by BattleManager.Start and ErodeSword when the sword's durability drops below 5.
		GameObject goDurability = Kit.Button<BattleButtonEventReceiver>("DurabilityBtn", bottom);
		Kit.Label("Cost", goDurability);
		goDurability.SetActive(false);

		// goBattleMsg: 0 start message and 1 "fight" (each tween tells BattleManager when it ends), 2 win, 3 lose.
		GameObject center = Kit.Obj("AnchorCenter", root);
		GameObject goStart = Message("StartMsg", center, goBattleManager, "ShowFight");
		GameObject goFight = Message("FightMsg", center, goBattleManager, "GameStart");

		GameObject goWin = Kit.Obj("WinPanel", center);
		Kit.Sprite("RewardIcon", goWin);
		Kit.Label("Label", goWin);
		Kit.Button<BattleButtonEventReceiver>("ExitBtnWin", goWin);
		Kit.Button<BattleButtonEventReceiver>("ListBtnWin", goWin);
		goWin.SetActive(false);

		GameObject goLose = Kit.Obj("LosePanel", center);
		Kit.Sprite("RewardIcon", goLose);
		Kit.Label("Label", goLose);
		Kit.Label("ReviveCost", Kit.Button<BattleButtonEventReceiver>("ReviveBtnFail", goLose));
		Kit.Button<BattleButtonEventReceiver>("ExitBtnFail", goLose);
		goLose.SetActive(false);

		battleManager.goBattleMsg = new GameObject[] { goStart, goFight, goWin, goLose };
		battleManager.goDurability = goDurability;

		// The object the network scripts send ExitGame to.
		Kit.Button<BattleButtonEventReceiver>("UIManager", root);

		// The player: PCStatus before PCSatusManager, so a swing plays before the manager turns back to Ready2Fight.
		GameObject goPlayer = Kit.Obj("Valkyrie");
		goPlayer.transform.position = new Vector3(-5f, 0f, 0f);
		PCStatus pcStatus = goPlayer.AddComponent<PCStatus>();
		pcStatus.fPCSpeed = 1f;
		PCSatusManager pcStatusManager = goPlayer.AddComponent<PCSatusManager>();
		pcStatusManager.goBattleManager = goBattleManager;
		pcStatusManager.UISpriteForeground = spritePlayerHP;
		pcStatusManager.nMaxPlayerHP = 100;
		// The states PCStatus plays; a swing lasts a second (Attack02) or 0.8 s (Attack05).
		Animated(goPlayer, new float[] { 1f, 1f, 1f, 1f, 1.5f, 1f, 0.8f },
			AnimState.Idle, AnimState.Waiting, AnimState.Ready2Fight, AnimState.Run, AnimState.Dead, AnimState.Attack02, AnimState.Attack05);
		// The body stands on the ground from y = 0.1, so the ray from the feet leaves it without hitting it.
		Box(goPlayer, new Vector3(0f, 1.1f, 0f), new Vector3(1f, 2f, 1f));
		AudioSource playerDeath = goPlayer.AddComponent<AudioSource>();
		playerDeath.clip = Kit.Clip("PlayerDeath");
		playerDeath.playOnAwake = false;
		Kit.Label("NameLabel", goPlayer).transform.localPosition = new Vector3(0f, 2.3f, 0f);
		GameObject goHand = Kit.Obj("Hand", goPlayer);
		goHand.transform.localPosition = new Vector3(0.5f, 1.2f, 0f);
		goPlayer.AddComponent<PCWeaponManager>().goWeaponHand = goHand;

		Kit.Add<NPCGenerator>("NPCGenerator");

		// The monsters' weapons, kept out of the way below the ground.
		WeaponGroup weaponGroup = Kit.Add<WeaponGroup>("WeaponGroup");
		weaponGroup.weapons = new Transform[aszWeapons.Length];
		for (int i = 0; i < aszWeapons.Length; i++)
		{
			GameObject goWeapon = Kit.Obj(aszWeapons[i], weaponGroup.gameObject);
			// Reaches 1 unit in front of the hand (and 1 behind); held at 1.0 to 1.4 above the ground.
			Box(goWeapon, Vector3.zero, new Vector3(2f, 0.4f, 0.4f));
			weaponGroup.weapons[i] = goWeapon.transform;
		}
		weaponGroup.transform.position = new Vector3(0f, -100f, 0f);
	}

	/// <summary>A monster facing left (NPCGenerator turns it 270 degrees): body, name and health bar, a hand holding its weapon.</summary>
	static GameObject Monster(string szName)
	{
		GameObject go = Kit.Obj(szName);
		go.AddComponent<NPCStatus>().fNPCSpeed = 1f;
		NPCStatusChanger changer = go.AddComponent<NPCStatusChanger>();
		Animated(go, new float[] { 1f, 1f, 0.8f, 0.8f, 1.5f }, AnimState.Idle, AnimState.Run, AnimState.Attack01, AnimState.Attack02, AnimState.Dead);
		Box(go, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
		AudioSource monsterDeath = go.AddComponent<AudioSource>();
		monsterDeath.clip = Kit.Clip("MonsterDeath");
		monsterDeath.playOnAwake = false;
		go.AddComponent<DeadDestroyer>();
		Kit.Label("NameLabel", go).transform.localPosition = new Vector3(0f, 2.3f, 0f);
		changer.goForegroundUISprite = Kit.Sprite("Foreground", Kit.Obj("HPBar", go), "hp");
		GameObject goBody = Kit.Obj("Bip01", go);
		GameObject goHand = Kit.Obj("Hand", goBody);
		// Local z is the way the monster faces: 0.5 in front of it once turned.
		goHand.transform.localPosition = new Vector3(0f, 1.2f, 0.5f);
		goBody.AddComponent<weaponControl>().weaponHand = goHand.transform;
		return go;
	}

	/// <summary>
	/// A sword: RotateSword (turned off in the hand) and a box about 2.1 units wide, 1.2 high, in world units once
	/// PCWeaponManager has scaled it for the hand; its name starts with "s", the hit NPCStatusChanger looks for.
	/// </summary>
	static GameObject Sword(int nID)
	{
		GameObject go = Kit.Obj("s" + nID);
		go.AddComponent<RotateSword>();
		float fScale = nID == 1 ? 0.2f : nID == 2 || nID == 3 ? 30f
			: nID == 4 || nID == 5 || nID == 7 || nID == 8 || nID == 15 || nID == 17 || (nID >= 28 && nID <= 32) || nID == 34 || nID == 37 ? 1f : 0.8f;
		Box(go, Vector3.zero, new Vector3(2.14f, 1.2f, 1f) / fScale);
		return go;
	}

	static GameObject SoundEffectPrefab()
	{
		GameObject go = Kit.Obj("SoundEffect");
		go.AddComponent<AudioSource>();
		SoundEffect sound = go.AddComponent<SoundEffect>();
		sound.acSwordwhoosh = new AudioClip[7];
		for (int i = 0; i < sound.acSwordwhoosh.Length; i++) sound.acSwordwhoosh[i] = Kit.Clip("Swordwhoosh" + (i + 1));
		sound.acMonsterAttack = new AudioClip[3];
		for (int i = 0; i < sound.acMonsterAttack.Length; i++) sound.acMonsterAttack[i] = Kit.Clip("MonsterAttack" + (i + 1));
		sound.acMonsterDeath = Kit.Clip("MonsterDeath");
		return go;
	}

	/// <summary>The damage number: its first child's label, rising by its TweenPosition, gone after a second.</summary>
	static GameObject DamagePanel()
	{
		GameObject go = Kit.Obj("DamageEffectPanel");
		Kit.Label("DamageLabel", go);
		go.AddComponent<TweenPosition>().duration = 1f;
		go.AddComponent<Destroyer>().timer = 1f;
		return go;
	}

	static void CoolButton(string szButton, string szPrice, string szGems, GameObject parent)
	{
		GameObject goButton = Kit.Button<BattleButtonEventReceiver>(szButton, parent);
		UISprite sprite = Kit.Sprite("Foreground", goButton, "cooltime");
		sprite.fillAmount = 0f;
		sprite.gameObject.AddComponent<cooltime>();
		CooltimeGem gem = goButton.AddComponent<CooltimeGem>();
		gem.uiSprite = sprite;
		gem.goGemPrice = Kit.Label(szPrice, goButton, szGems).gameObject;
		gem.goGemPrice.SetActive(false);
	}

	/// <summary>A battle message, hidden until shown; its tween sends the message to BattleManager when it has run.</summary>
	static GameObject Message(string szName, GameObject parent, GameObject goReceiver, string szCall)
	{
		GameObject go = Kit.Label(szName, parent, szName == "StartMsg" ? "Ready" : "Fight!").gameObject;
		TweenScale tween = go.AddComponent<TweenScale>();
		tween.from = Vector3.zero;
		tween.duration = 1f;
		tween.eventReceiver = goReceiver;
		tween.callWhenFinished = szCall;
		go.SetActive(false);
		return go;
	}

	/// <summary>An Animation with the clips (name = AnimState, length in seconds) and the controller that plays them.</summary>
	static void Animated(GameObject go, float[] afLength, params AnimState[] aeClip)
	{
		Animation animation = go.AddComponent<Animation>();
		for (int i = 0; i < aeClip.Length; i++) animation.AddClip(aeClip[i].ToString(), afLength[i]);
		SBAnimationController controller = go.AddComponent<SBAnimationController>();
		controller.animation = animation;
		controller.animCharacter = go;
	}

	static void Box(GameObject go, Vector3 vCenter, Vector3 vSize)
	{
		Collider collider = go.AddComponent<Collider>();
		collider.center = vCenter;
		collider.size = vSize;
	}
}
