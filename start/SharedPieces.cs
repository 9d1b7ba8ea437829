// The shared managers, platform receivers, GUI test panels and small scripts that a scene holds beside
// its own helper's objects, and the resource prefabs of the shared managers (PopupManager, PopupBoxManager,
// SystemUI).
using UnityEngine;

public static class SharedPieces
{
	public static void RegisterPrefabs()
	{
		EngineHost.RegisterPrefab("PopupManager", BuildPopupManager);
		EngineHost.RegisterPrefab("PopupBoxManager", BuildPopupBoxManager);
		EngineHost.RegisterPrefab("SystemUI", BuildSystemUI);
	}

	public static void AddTo(string scene)
	{
		// The phone sends its hacking and language messages to this name, whatever scene is open.
		Kit.Add<HackingCheck>("HackingCheck");

		if (scene == "SwordUse")
		{
			// The frame-rate test panel toggles the battle ground's scenery; the FPS label shows the effect.
			GameObject goScenery = Kit.Obj("Scenery");
			FrameTest frameTest = Kit.Add<FrameTest>("FrameTest");
			frameTest.goBackground = Kit.Obj("Background", goScenery);
			frameTest.goBillboard = Kit.Obj("Billboard", goScenery);
			frameTest.goBush = Kit.Obj("Bush", goScenery);
			frameTest.goFence = Kit.Obj("Fence", goScenery);
			frameTest.goSignboard = Kit.Obj("Signboard", goScenery);
			frameTest.goTree = Kit.Obj("Tree", goScenery);
			BuildSystemUI();
			return;
		}

		// The menu and the forge sell gems: the store's "gems sold" answer goes to this name.
		Kit.Add<ShopSystem>("ShopSystem");
		// Their anchors are placed on the screen by GameUIManager (run by MainMenuSystem and CraftSystem) from their GameUI.
		Anchor("AnchorTopLeft", EUIAnchorType.TopLeft);
		Anchor("AnchorTopRight", EUIAnchorType.TopRight);
		Anchor("AnchorTopright", EUIAnchorType.TopRight);
		Anchor("AnchorBottom", EUIAnchorType.Bottom);
		Anchor("AnchorCenter", EUIAnchorType.Center);

		if (scene == "MenuScene")
		{
			Kit.Add<PopupManager_Test>("PopupManager_Test");
			// The menu's voice, then its music from 1.6 s (MenuSound starts it).
			GameObject goMenuSound = Kit.Obj("MenuSound");
			AudioSource menuMusic = goMenuSound.AddComponent<AudioSource>();
			menuMusic.clip = Kit.Clip("MenuBGM");
			menuMusic.playOnAwake = false;
			goMenuSound.AddComponent<MenuSound>().g_acVoice = Kit.Clip("MenuVoice");
		}
	}

	static void Anchor(string szName, EUIAnchorType eType)
	{
		GameObject go = GameObject.Find(szName);
		if (go == null || go.GetComponent<GameUI>() != null) return;
		go.AddComponent<GameUI>().eAnchorType = eType;
	}

	// ---- PopupManager: one panel per skin and style, each with its open and close tweens ----

	static GameObject BuildPopupManager()
	{
		GameObject root = Kit.Obj("PopupManager");
		PopupManager manager = root.AddComponent<PopupManager>();
		// The prefab's manager starts switched off: Play switches it on.
		manager.enabled = false;
		GameObject camera = Kit.Camera("Camera", root);
		manager._goUICameraPopupManager = camera;
		manager._DefaultTexture = new Texture2D(2, 2);
		manager._DefaultTexture.name = "PopupDefault";
		manager._DefaultMaterial = new Material();
		manager._DefaultMaterial.mainTexture = manager._DefaultTexture;
		manager._goArrUIPanel_NORMAL = Panels(camera, root, "NORMAL", manager._DefaultMaterial);
		manager._goArrUIPanel_WARNING = Panels(camera, root, "WARNING", manager._DefaultMaterial);
		manager._goArrUIPanel_BEAUTIFUL = Panels(camera, root, "BEAUTIFUL", manager._DefaultMaterial);
		return root;
	}

	/// <summary>Six panels in EPopupManagerStyle order: styles 1-3 without an image, 4-6 with one; 0, 1 or 2 buttons.</summary>
	static GameObject[] Panels(GameObject parent, GameObject receiver, string szSkin, Material material)
	{
		GameObject[] panels = new GameObject[6];
		for (int i = 0; i < panels.Length; i++)
		{
			int nButtons = i % 3;
			GameObject panel = Kit.Obj("Panel_" + szSkin + "_" + ((EPopupManagerStyle)i).ToString(), parent);
			// Index 0 of each kind is the open tween, index 1 the close tween; only the position tweens report their end.
			TweenPosition open = Tween<TweenPosition>(panel);
			open.from = new Vector3(0f, -640f, 0f);
			open.to = Vector3.zero;
			open.eventReceiver = receiver;
			open.callWhenFinished = nButtons == 0 ? "OnOpenTweenFinishedNoButton" : "OnOpenTweenFinished";
			TweenPosition close = Tween<TweenPosition>(panel);
			close.from = Vector3.zero;
			close.to = new Vector3(0f, 640f, 0f);
			close.eventReceiver = receiver;
			close.callWhenFinished = "OnCloseTweenFinished";
			TweenScale openScale = Tween<TweenScale>(panel);
			openScale.from = new Vector3(0.5f, 0.5f, 1f);
			TweenScale closeScale = Tween<TweenScale>(panel);
			closeScale.to = new Vector3(0.5f, 0.5f, 1f);
			Tween<TweenRotation>(panel);
			Tween<TweenRotation>(panel);

			Kit.Label(PopupManager.STR_OBJNAME_LABEL_TITLE, panel);
			Kit.Label(PopupManager.STR_OBJNAME_LABEL_MESSAGE, panel);
			if (i >= 3) Kit.Add<UITexture>(PopupManager.STR_OBJNAME_TEXTURE, panel).material = material;
			if (nButtons >= 1) PopupButton(PopupManager.STR_OBJNAME_BUTTON_FIRST, panel);
			if (nButtons == 2) PopupButton(PopupManager.STR_OBJNAME_BUTTON_SECOND, panel);
			panel.SetActive(false);
			panels[i] = panel;
		}
		return panels;
	}

	static T Tween<T>(GameObject panel) where T : UITweener
	{
		T tween = panel.AddComponent<T>();
		tween.duration = 0.3f;
		tween.enabled = false;
		return tween;
	}

	static void PopupButton(string szName, GameObject panel)
	{
		GameObject button = Kit.Button<PopupManager_ButtonReceiver>(szName, panel);
		button.AddComponent<UIButtonTween>().tweenTarget = panel;
		Kit.Label("Label", button);
	}

	// ---- PopupBoxManager: Camera/Anchor/PanelPopupBox/SpeechBubble ----

	static GameObject BuildPopupBoxManager()
	{
		GameObject root = Kit.Obj("PopupBoxManager");
		root.AddComponent<PopupBoxManager>();
		GameObject anchor = Kit.Obj("Anchor", Kit.Camera("Camera", root));
		GameObject panel = Kit.Obj("PanelPopupBox", anchor);
		TweenScale tween = panel.AddComponent<TweenScale>();
		tween.from = Vector3.zero;
		tween.to = Vector3.one;
		tween.duration = 0.3f;
		GameObject bubble = Kit.Obj("SpeechBubble", panel);
		Kit.Label("LabelSpeech", bubble);
		Kit.Label("LabelSpeechJap", bubble);
		Kit.Label("Label", Kit.Button<PopupBoxEventReceiver>("ButtonSpeechBubble", bubble));
		return root;
	}

	// ---- SystemUI: the FPS label ----

	static GameObject BuildSystemUI()
	{
		GameObject root = Kit.Obj("SystemUI");
		root.AddComponent<SystemUI>().labelFrame = Kit.Label("LabelFrame", root);
		return root;
	}
}
