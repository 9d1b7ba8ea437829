// Builds the MakeSword scene's objects the scripts look up: CraftSystem and its labels, the buttons CraftEventReceiver
// knows, the progress bar, anchors, cameras; and the prefabs only the forge loads (BonusGem, the effect prefabs).
using System;
using UnityEngine;

public static class MakeSwordSceneBuilder
{
	public static void RegisterPrefabs()
	{
		// SwordManager.HideSword may drop a bonus gem; no script looks inside it.
		EngineHost.RegisterPrefab("Prefab/BonusGem", () => new GameObject("BonusGem"));
		// EffectManager.CreateEffect loads "EffectPrefabs/" + the particle type and casts it to GameObject.
		foreach (GlobalVariable.ParticleType eType in Enum.GetValues(typeof(GlobalVariable.ParticleType)))
		{
			string szName = eType.ToString();
			EngineHost.RegisterPrefab("EffectPrefabs/" + szName, () => new GameObject(szName));
		}
	}

	public static void Build()
	{
		GameObject root = Kit.Obj("UI Root");

		// CraftSystem.Awake finds every anchor and Start scales them.
		GameObject topLeft = Kit.Obj("AnchorTopLeft", root);
		GameObject topRight = Kit.Obj("AnchorTopright", root);
		GameObject uiBottomLeft = Kit.Obj("AnchorUIBottomLeft", root);
		GameObject uiCenter = Kit.Obj("AnchorUICenter", root);
		GameObject uiRight = Kit.Obj("AnchorUIRight", root);
		Kit.Obj("AnchorUIBottom", root);
		Kit.Obj("AnchorBottom", root);
		GameObject center = Kit.Obj("AnchorCenter", root);

		// The player's assets: gold and gems are read through their "Label" child, level and exp bar in children.
		Kit.Label("Label", Kit.Obj("UserGold", topLeft));
		Kit.Label("Label", Kit.Obj("UserGem", topLeft));
		Kit.Label("UserLevel", topLeft);
		Kit.Add<UISlider>("ExpBar", topLeft);
		Kit.Button<CraftEventReceiver>("FreeGem", topLeft);
		Kit.Button<CraftEventReceiver>("BackBtn", topRight);

		// Choosing the ingredient (IngredientManager) and making the sword.
		GameObject ingredient = Kit.Obj("CurrentIngredient", uiBottomLeft);
		ingredient.AddComponent<UISprite>();
		ingredient.AddComponent<UILabel>();
		Kit.Button<CraftEventReceiver>("UpButton", uiBottomLeft);
		Kit.Button<CraftEventReceiver>("DownButton", uiBottomLeft);
		Kit.Label("Cost", uiBottomLeft);
		Kit.Label("MaterialBonusLabel", uiBottomLeft);
		Kit.Label("IngredientB", uiBottomLeft);
		Kit.Button<CraftEventReceiver>("MakeButton", uiBottomLeft);

		// The sword's name and rate stay on screen; their texts change only while the enchant window is open.
		Kit.Label("SwordName", uiCenter);
		Kit.Label("NextProb", uiCenter);
		Kit.Label("NextProbNum", uiCenter);

		// The enchant window ("Enchanting"): closed by CraftSystem.Start, opened by making a sword. The sell price lives in
		// it, so UpdateCraftInfo leaves priceLabel alone once the window is closed.
		GameObject enchanting = Kit.Obj("Enchanting", uiCenter);
		Kit.Label("SellPrice", enchanting);
		GameObject priceLabel = Kit.Obj("priceLabel", enchanting);
		Kit.Label("goPriceLabel", priceLabel);
		Kit.Label("goNextPriceLabel", priceLabel);
		foreach (string szButton in new string[] { "Enchant", "BetterEnchant", "SafeEnchant", "Keep", "Sell" })
			Kit.Label("Label", Kit.Button<CraftEventReceiver>(szButton, enchanting), szButton);
		GameObject restore = Kit.Button<CraftEventReceiver>("RestoreBtn", enchanting);
		Kit.Label("Label", restore, "Restore");
		restore.SetActive(false);
		GameObject adsRestore = Kit.Button<CraftEventReceiver>("AdsRestoreBtn", enchanting);
		Kit.Label("Label", adsRestore, "Watch a video to restore");
		adsRestore.SetActive(false);

		// The enchanting progress bar hides itself by moving away from its show position.
		GameObject bar = Kit.Add<ProgressBarManager>("ProgressBar", center).gameObject;
		bar.AddComponent<UISlider>();
		Kit.Label("Label", bar);
		bar.transform.localPosition = new Vector3(1000, 1000, 1000);
		Kit.Obj("goSwordPosition", center);

		// The shop (FreeGem) and the popup shop selling the restore (RestoreBtn); the popup shop's camera starts switched
		// off. Their buttons are the menu's receiver. The dungeon and PvP lists ("ready to fight?") are the menu's, kept.
		MenuSceneBuilder.Shop(root);
		GameObject popupShop = Kit.Camera("PopupShopCamera", root);
		Kit.Button<MainMenuEventReceiver>("Bonus30Gems", popupShop);
		Kit.Button<MainMenuEventReceiver>("popShopCloseBtn", popupShop);
		popupShop.GetComponent<Camera>().enabled = false;
		popupShop.GetComponent<UICamera>().enabled = false;

		// The object the network scripts send ExitGame to.
		Kit.Button<MainMenuEventReceiver>("UIManager", root);

		CraftSystem craft = Kit.Add<CraftSystem>("CraftSystem", uiRight);
		craft.goRestoreBtn = restore;
		craft.goAdsRestoreBtn = adsRestore;
	}
}
