// Builds the Menu scene's objects the scripts look up, and the resource prefabs the menu's scripts load
// (several are reused by the forge and battle scenes).
using UnityEngine;

public static class MenuSceneBuilder
{
	public static void RegisterPrefabs()
	{
		EngineHost.RegisterPrefab("Prefab/TimeManager", () => Kit.Add<TimeManager>("TimeManager").gameObject);
		EngineHost.RegisterPrefab("Prefab/AndroidManager", () =>
		{
			GameObject go = Kit.Obj("AndroidManager");
			go.AddComponent<AndroidManager>();
			go.AddComponent<AndroidGoogleAdsExample>();
			return go;
		});
		// The offer wall's manager and the list windows below hold the game's preserve script: made once by the menu, kept
		// across scene loads for the forge's and the battle's list buttons and FreeGems.
		EngineHost.RegisterPrefab("Prefab/TapjoyManager", () =>
		{
			GameObject go = Kit.Add<TapjoyManager>("TapjoyManager").gameObject;
			go.AddComponent<preserve>();
			return go;
		});
		// The music plays on awake, as its source is set in the engine.
		EngineHost.RegisterPrefab("Sound/SoundPrefab/MainMusic", () =>
		{
			AudioSource music = Kit.Add<AudioSource>("MainMusic");
			music.clip = Kit.Clip("MainMusic");
			return music.gameObject;
		});
		EngineHost.RegisterPrefab("contents", BuildTutorial);

		// The three list windows: root / camera / anchor, the anchor holding the scroll view with its grid
		// and the window's buttons (MainMenuSystem scales GetChild(0).GetChild(0) of each root).
		EngineHost.RegisterPrefab("Prefab/DungeonListRoot", () =>
		{
			GameObject anchor;
			GameObject root = ListRoot("DungeonListRoot", "DungeonListCamera", "AnchorDungeonList", "DungeonUIPanelScrollView", "DungeonUIGrid", true, out anchor);
			Kit.Button<MainMenuEventReceiver>("NextPage", anchor);
			Kit.Button<MainMenuEventReceiver>("PrePage", anchor);
			Kit.Button<MainMenuEventReceiver>("DungeonCloseBtn", anchor);
			Kit.Label("CurrentPage", anchor, "1").gameObject.AddComponent<CurrentPage>();
			return root;
		});
		EngineHost.RegisterPrefab("Prefab/PVPListRoot", () =>
		{
			GameObject anchor;
			GameObject root = ListRoot("PVPListRoot", "pvpListCamera", "AnchorpvpList", "pvpPanelScrollView", "pvpUIGrid", true, out anchor);
			Kit.Button<MainMenuEventReceiver>("PVPNextPage", anchor);
			Kit.Button<MainMenuEventReceiver>("PVPPrePage", anchor);
			Kit.Button<MainMenuEventReceiver>("pvpCloseBtn", anchor);
			return root;
		});
		EngineHost.RegisterPrefab("Prefab/PVPHistoryListRoot", () =>
		{
			GameObject anchor;
			GameObject root = ListRoot("PVPHistoryListRoot", "PVPHistoryListCamera", "AnchorpvpHistoryList", "pvpHistoryPanelScrollView", "pvpHistoryUIGrid", false, out anchor);
			Kit.Button<MainMenuEventReceiver>("pvpHistoryCloseBtn", anchor);
			return root;
		});

		// List rows; MainMenuSystem fills their labels, and their buttons hold the receiver that reads them.
		EngineHost.RegisterPrefab("Prefab/Dungeonlist", () =>
		{
			GameObject row = Row("Dungeonlist", "dungeonTitle", "Level", "MaxReward", "MinReward");
			Kit.Label("CostLabel", Kit.Button<MainMenuEventReceiver>("StartBtn", row));
			return row;
		});
		EngineHost.RegisterPrefab("Prefab/LockList", () => Row("LockList", "LevelLimit", "MaxReward", "MinReward"));
		EngineHost.RegisterPrefab("Prefab/pvplist", () =>
		{
			GameObject row = Row("pvplist", "pvpTitle", "MaxReward", "MinReward");
			Kit.Label("CostLabel", Kit.Button<MainMenuEventReceiver>("pvpStartBtn", row));
			Kit.Sprite("ShieldIcon", row, "shield");
			return row;
		});
		EngineHost.RegisterPrefab("Prefab/pvpHistorylist", () =>
		{
			GameObject row = Row("pvpHistorylist", "pvpTitle", "MaxReward", "ID");
			GameObject button = Kit.Button<MainMenuEventReceiver>("pvpHistoryStartBtn", row);
			Kit.Label("CostLabel", button);
			Kit.Label("CostXLabel", button, "x");
			Kit.Sprite("CostIcon", button, "Icon_Gem");
			return row;
		});
		foreach (string szCoupon in new string[] { "Item", "GooglePlay", "MunHwaItem" })
		{
			EngineHost.RegisterPrefab("Prefab/" + szCoupon, () =>
			{
				GameObject row = Row(szCoupon, "UILabelGold", "UILabelDollar");
				row.AddComponent<MainMenuEventReceiver>();
				return row;
			});
		}
		EngineHost.RegisterPrefab("Prefab/MyCoupon", () => Row("MyCoupon", "UILabel", "CouponNumber", "Date"));
		EngineHost.RegisterPrefab("Prefab/MyCouponMunhwa", () => Row("MyCouponMunhwa", "UILabel", "CouponNumber", "Date"));
	}

	public static void Build()
	{
		// Loading screen: its camera is switched off by UserInfoNetwork.HideLogo once loading ends.
		GameObject loadingCamera = Kit.Obj("LoadingCamera");
		loadingCamera.AddComponent<Camera>();
		GameObject loadingBG = Kit.Sprite("LoadingBG", loadingCamera, "loading").gameObject;
		loadingBG.AddComponent<UserInfoNetwork>();
		GameObject loadingLabel = Kit.Label("LoadingLabel", loadingBG, "LOADING 0%").gameObject;

		GameObject bottom = Kit.Obj("AnchorBottom");
		GameObject center = Kit.Obj("AnchorCenter");
		GameObject topLeft = Kit.Obj("AnchorTopLeft");
		GameObject topRight = Kit.Obj("AnchorTopRight");

		foreach (string szButton in new string[] { "StartButton", "DungeonListBtn", "pvpBtn", "MyCoupon" })
			Kit.Button<MainMenuEventReceiver>(szButton, bottom);

		Kit.Label("SwordNameLabel", center);
		Kit.Obj("Cube", center);
		// The coupons to claim: a clipped scroll view whose grid MainMenuSystem fills with coupon rows.
		GameObject scroll = Kit.Add<UIPanel>("UIPanelScrollView", center).gameObject;
		scroll.AddComponent<UIDraggablePanel>();
		Kit.Add<UIGrid>("CouponListGrid", scroll);

		Kit.Label("Label", Kit.Obj("UserGold", topLeft), "0");
		Kit.Label("Label", Kit.Obj("UserGem", topLeft), "0");
		Kit.Button<MainMenuEventReceiver>("FreeGem", topLeft);

		GameObject sound = Kit.Button<MainMenuEventReceiver>("SoundButton", topRight);
		Kit.Add<UISlicedSprite>("Background", sound).spriteName = "mute2";
		Kit.Button<MainMenuEventReceiver>("FBButton", topRight);
		Kit.Button<MainMenuEventReceiver>("touchtouch", topRight);
		GameObject protectedIcon = Kit.Sprite("ProtectedIcon", topRight, "shield").gameObject;
		Kit.Label("Label", protectedIcon);

		// The shop and the free-refill popup shop, shown by enabling their cameras.
		Kit.Button<MainMenuEventReceiver>("Bonus30Gems", Shop(null));
		GameObject popupShop = Kit.Camera("PopupShopCamera");
		foreach (string szButton in new string[] { "PopupCloseBtn", "popShopCloseBtn", "BuyBtn" })
			Kit.Button<MainMenuEventReceiver>(szButton, popupShop);
		Kit.Label("RemainedTime", popupShop).gameObject.AddComponent<RemainedTime>();

		// My coupons window.
		GameObject couponAnchor = Kit.Obj("AnchorCouponList", Kit.Camera("CouponListCamera"));
		Kit.Add<UIGrid>("MyCouponUIGrid", couponAnchor);
		Kit.Button<MainMenuEventReceiver>("CloseBtn", couponAnchor);

		// UserInfoNetwork's refusal boxes call back "ExitGame" on UIManager; the menu's receiver of it is MainMenuEventReceiver.
		Kit.Button<MainMenuEventReceiver>("UIManager", null);
		Kit.Add<RatingManager>("RatingManager");

		MainMenuSystem system = Kit.Add<MainMenuSystem>("System");
		system.goLoadingLabel = loadingLabel;
		system.goProtectedIcon = protectedIcon;
	}

	/// <summary>The shop window of the menu and the forge: its buttons are the menu's receiver.</summary>
	public static GameObject Shop(GameObject parent)
	{
		GameObject shop = Kit.Camera("ShopCamera", parent);
		foreach (string szButton in new string[] { "ShopCloseBtn", "FreeGems", "10Gems", "30Gems", "84Gems", "150Gems", "2000Gems",
			"Protect1", "Protect4", "Protect8", "Protect12", "Protect24" })
			Kit.Button<MainMenuEventReceiver>(szButton, shop);
		return shop;
	}

	/// <summary>A list window prefab: root (kept across loads) / camera / anchor / scroll view / grid.</summary>
	static GameObject ListRoot(string szRoot, string szCamera, string szAnchor, string szScroll, string szGrid, bool bSpring, out GameObject anchor)
	{
		GameObject root = Kit.Obj(szRoot);
		root.AddComponent<preserve>();
		anchor = Kit.Obj(szAnchor, Kit.Camera(szCamera, root));
		GameObject scroll = Kit.Add<UIPanel>(szScroll, anchor).gameObject;
		scroll.AddComponent<UIDraggablePanel>();
		// The page buttons read the scroll view's spring, idle until the panel is dragged.
		if (bSpring) scroll.AddComponent<SpringPanel>().enabled = false;
		Kit.Add<UIGrid>(szGrid, scroll);
		return root;
	}

	/// <summary>A row object holding a label for each name.</summary>
	static GameObject Row(string szName, params string[] labels)
	{
		GameObject row = Kit.Obj(szName);
		foreach (string szLabel in labels) Kit.Label(szLabel, row);
		return row;
	}

	/// <summary>The tutorial hint: a rotating spot and its message.</summary>
	static GameObject BuildTutorial()
	{
		GameObject go = Kit.Add<TutorialManager>("contents").gameObject;
		Kit.Sprite("Spot", go, "spot");
		Kit.Label("Label", go);
		return go;
	}
}
