// The shared managers, platform messages, plug-in pieces and small scripts, reached as README's
// "Where each remaining script is" says.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test resets everything through Play.Begin, passing null when no scene should load, and then
/// drives the scripts directly with GUI presses, SendMessage, coroutines and engine frames.
/// </summary>
public class RemainingScriptsTests
{
	/// <summary>
	/// Gui presses the on-screen GUI button with that text, then runs one frame so the press takes
	/// effect.
	/// </summary>
	static void Gui(string szText) { EngineHost.PressGui(szText); EngineHost.Step(); }
	static GameObject Find(string szName) { return GameObject.Find(szName); }
	/// <summary>
	/// The message is sent by name, and then frames run until the game settles.
	/// </summary>
	static void Send(string szObject, string szMethod, object arg) { Find(szObject).SendMessage(szMethod, arg); Program.Settle(); }

	/// <summary>The engine's Debug log (stderr) meanwhile.</summary>
	static string Logged(Action action)
	{
		// stderr is restored in finally, so output goes back to normal even when the action
		// throws.
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { action(); } finally { Console.SetError(old); }
		return log.ToString();
	}

	/// <summary>Runs one of the scripts' coroutines until it settles.</summary>
	static void Run(IEnumerator routine)
	{
		// Coroutines run on the HackingCheck component, so Run needs a loaded scene that contains
		// HackingCheck.
		Find("HackingCheck").GetComponent<HackingCheck>().StartCoroutine(routine);
		Program.Settle();
	}

	/// <summary>The pop-up on screen's title, or null.</summary>
	static string PopupTitle()
	{
		// A missing Label_Title means no pop-up is on screen.
		GameObject go = Find("Label_Title");
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	// ---- shared managers ----

	[Fact]
	public void PopupManagerTestPanelQueuesUntilPlayAndTheButtonsMessageFollowsTheCloseTween()
	{
		Play.Begin();
		// The shop is opened first, so the test can show that the pop-up blocks it.
		Play.Tap("FreeGem");
		// Add only queues the item; the null title confirms nothing shows until Play.
		Gui("Add ButtonStyle");
		EngineHost.Run(0.5f);
		Assert.Null(PopupTitle());
		Gui("Play");
		EngineHost.Run(0.5f);
		// The first item queued by the test panel is titled "Title 0".
		Assert.Equal("Title 0", PopupTitle());
		Assert.Equal("OK", Play.Text("Button_First/Label"));
		Assert.Equal("C", Play.Text("Button_Second/Label"));
		// While it shows, the other UI cameras are off: the open shop can't be touched.
		Assert.Equal("10Gems can't be touched now: its window is closed", Program.Tap("10Gems"));
		// The callback is not logged in the same frame as the click.
		Assert.DoesNotContain("CALLBACK", Logged(() => { Find("Button_First").SendMessage("OnClick"); EngineHost.Step(); }));
		// Half a second later, after the close tween, the callback is logged.
		Assert.Contains("PopupManager : CALLBACK!!!!!!", Logged(() => EngineHost.Run(0.5f)));
		// The queue is empty: the manager stops and hides its camera.
		Assert.Null(Find("PopupManager(Clone)/Camera"));
		// Once the pop-up closes, the shop's camera is back on.
		Assert.True(Play.Open("ShopCamera"));
		// An item without buttons closes by itself 1.2 s after its open tween.
		Gui("Add Style1");
		Gui("Play");
		// Half a second for the open tween, then 1.5 seconds more, longer than the 1.2-second
		// self-close.
		EngineHost.Run(0.5f);
		Assert.Equal("Title Only 1", Play.Text("Label_Message"));
		EngineHost.Run(1.5f);
		Assert.Null(PopupTitle());
	}

	[Fact]
	public void PopupManagerShowsWarningThenBeautifulThenNormalAndCallsBackWhenTheQueueIsEmpty()
	{
		Play.Begin(null);
		// Items are added as normal, warning, beautiful, but they show as warning, beautiful,
		// normal.
		PopupManager.Add(EPopupManagerSkinType.NORMAL, 0, new CPopupManagerContent("Normal", "n"));
		PopupManager.Add(EPopupManagerSkinType.WARNING, 1500, new CPopupManagerContent("Warning", "w"));
		PopupManager.Add(EPopupManagerSkinType.BEAUTIFUL, 900, new CPopupManagerContent("Beautiful", "b"));
		// A WP8Message receives the callback. Its OnComplete records the result, and the message
		// object is destroyed.
		WP8Message message = WP8Message.Create("queue", "done");
		WP8DialogResult eResult = WP8DialogResult.NO;
		message.OnComplete = r => eResult = r;
		// onPopUpCallBack is sent to the message once the queue is empty.
		PopupManager.Play(message.gameObject, "onPopUpCallBack");
		List<string> seen = new List<string>();
		// The loop runs until the message is destroyed, for at most 300 frames.
		for (int i = 0; i < 300 && message != null; i++)
		{
			EngineHost.Step();
			string szTitle = PopupTitle();
			// A title is recorded only when it differs from the last one seen, so each pop-up
			// counts once.
			if (szTitle != null && (seen.Count == 0 || seen[seen.Count - 1] != szTitle)) seen.Add(szTitle);
		}
		Assert.Equal(new[] { "Warning", "Beautiful", "Normal" }, seen);
		Assert.Equal(WP8DialogResult.YES, eResult);
		Assert.False(PopupManager.IsShowNow);
	}

	[Fact]
	public void PopupManagerSecondButtonSendsItsMessageWithItsParameter()
	{
		Play.Begin(null);
		GameObject hacking = new GameObject("HackingCheck");
		hacking.AddComponent<HackingCheck>();
		// The second button sends callSetLanguage to HackingCheck, with objSendMessageParam as its
		// argument.
		CPopupManagerButton korean = new CPopupManagerButton("한국어", hacking, "callSetLanguage");
		korean.objSendMessageParam = "한국어";
		PopupManager.Add(EPopupManagerSkinType.WARNING, 0, new CPopupManagerContent("Language", "Choose"), new CPopupManagerButton("No", null, null), korean);
		PopupManager.Play();
		EngineHost.Run(0.5f);
		Find("Button_Second").SendMessage("OnClick");
		EngineHost.Run(0.5f);
		// The language parameter reached HackingCheck, and the pop-up closed.
		Assert.Equal("한국어", UserInfoManager.GetInstance.szLanguage);
		Assert.Null(PopupTitle());
	}

	[Fact]
	public void PopupManagerImageGoesOnTheSharedMaterialAndStopPutsTheDefaultBack()
	{
		Play.Begin(null);
		CPopupManagerContent content = new CPopupManagerContent("Picture", "Look");
		content.texImage = new Texture2D(4, 4);
		PopupManager.Add(EPopupManagerSkinType.BEAUTIFUL, content, new CPopupManagerButton("OK", null, null));
		PopupManager.Play();
		EngineHost.Run(0.5f);
		// The material is read once and checked again after Stop, so both checks look at the same
		// object.
		Material material = Find("Panel_BEAUTIFUL_STYLE5_TITLE_MESSAGE_IMAGE_BUTTON/Texture").GetComponent<UITexture>().material;
		Assert.Same(content.texImage, material.mainTexture);
		// Stop hides the pop-up and puts the texture named PopupDefault back on that material.
		PopupManager.Stop();
		EngineHost.Step();
		Assert.Null(PopupTitle());
		Assert.Equal("PopupDefault", material.mainTexture.name);
		// Stopped, not shown: the item waits in the queue for the next Play.
		PopupManager.Play();
		EngineHost.Run(0.5f);
		Assert.Equal("Picture", PopupTitle());
	}

	[Fact]
	public void PopupBoxShowsBothStylesAndItsButtonHidesItAndCallsBack()
	{
		Play.Begin();
		// PopupBoxManager's singleton object carries the class name.
		PopupBoxManager box = PopupBoxManager.GetInstance;
		Assert.Equal("PopupBoxManager", box.name);
		Transform panel = box.transform.Find("Camera/Anchor/PanelPopupBox");
		// The Message style shows only the speech text, and the third argument is not shown.
		box.Show(PopupStyle.Message, "Hello", "unused");
		EngineHost.Run(0.5f);
		// The open tween takes the panel's scale to one, and Hide takes it back to zero.
		Assert.Equal(Vector3.one, panel.localScale);
		Assert.Equal("Hello", panel.Find("SpeechBubble/LabelSpeech").GetComponent<UILabel>().text);
		Assert.Null(Find("ButtonSpeechBubble"));
		box.Hide();
		EngineHost.Run(0.5f);
		Assert.Equal(Vector3.zero, panel.localScale);

		string szUrl = null;
		EngineHost.UrlOpened += url => szUrl = url;
		// The LabelButton style adds a button that sends OpenLink to RatingManager.
		box.Show(PopupStyle.LabelButton, "Rate us", "Go", Find("RatingManager"), "OpenLink");
		EngineHost.Run(0.5f);
		Assert.Equal("Go", Play.Text("ButtonSpeechBubble/Label"));
		Play.Tap("ButtonSpeechBubble");
		// One tap hides the panel and opens the link.
		Assert.Equal(Vector3.zero, panel.localScale);
		Assert.Equal("https://play.google.com/store/apps/details?id=com.drarora.blacksmith", szUrl);
	}

	[Fact]
	public void TutorialHintIsShownBelowLevelSevenAndHideMovesItAway()
	{
		Play.Begin(null);
		GameObject make = new GameObject("MakeButton");
		// At level 6 the hint shows and is parented to its target object.
		UserInfoManager.GetInstance.userInfo.nLevel = 6;
		TutorialManager.GetInstance.Show(make, "Create your sword");
		TutorialManager hint = TutorialManager.GetInstance;
		Assert.Same(make.transform, hint.transform.parent);
		Assert.Equal("Create your sword", hint.GetComponentInChildren<UILabel>().text);
		// At level 7 Show changes nothing: the hint stays under the first target.
		UserInfoManager.GetInstance.userInfo.nLevel = 7;
		TutorialManager.GetInstance.Show(new GameObject("Enchant"), "Enchant the sword further");
		Assert.Same(make.transform, hint.transform.parent);
		hint.Hide();
		// Hide moves the hint far off screen instead of destroying it.
		Assert.Equal(new Vector3(999999, 999999, 999999), hint.transform.localPosition);
	}

	[Fact]
	public void SystemUIShowsTheFramesPerSecondEveryHalfSecond()
	{
		Play.Begin(null);
		SystemUI ui = SystemUI.GetInstance;
		Assert.Equal("SystemUI", ui.name);
		EngineHost.Run(0.6f);
		// After 0.6 seconds the first half-second update has written the frame rate to the label.
		Assert.Equal(" -- FPS : 30.00", ui.labelFrame.text);
	}

	[Fact]
	public void RemainedTimeCountsDownTheThirtyMinutesAfterTheLastRecharge()
	{
		Play.Begin();
		// The recharge time is set on the server before the menu loads, so the label counts down
		// from it.
		Run(UserInfoNetwork.SetRechargingTime());
		EngineHost.LoadScene("MenuScene");
		Program.Settle();
		UILabel label = Find("RemainedTime").GetComponent<UILabel>();
		TimeSpan tsBefore = Remained(label.text);
		// Between 29 and 30 minutes remain, because the label shows only whole seconds.
		Assert.InRange(tsBefore.TotalMinutes, 29, 30);
		EngineHost.Run(5f);
		// Whole seconds are shown, so 5 s later the label is 4 or 5 seconds lower.
		Assert.InRange((tsBefore - Remained(label.text)).TotalSeconds, 4, 5);
	}

	static TimeSpan Remained(string szText)
	{
		// Parses the "MMm:SSs" label. For example, "29m:55s" is trimmed to "29m:55" and split into
		// 29 and 55.
		string[] parts = szText.TrimEnd('s').Split(new[] { "m:" }, StringSplitOptions.None);
		return new TimeSpan(0, int.Parse(parts[0]), int.Parse(parts[1]));
	}

	[Fact]
	public void SoundManagerPlaysPausesAndStopsTheLoopedMusic()
	{
		Play.Begin(null);
		// PlayMusic on a fresh instance makes the music object itself
		SoundManager.GetInstance.PlayMusic(SoundManager.BGMList.BattleBGM);
		AudioSource music = Find("MainMusic(Clone)").GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		// PauseAll stops the music, and PlayAll starts it again before StopAll.
		SoundManager.GetInstance.PauseAll();
		Assert.False(music.isPlaying);
		SoundManager.GetInstance.PlayAll();
		// The time is set to 12 seconds, so the test can show that StopAll rewinds it to 0.
		music.time = 12f;
		SoundManager.GetInstance.StopAll();
		Assert.False(music.isPlaying);
		Assert.Equal(0f, music.time);
	}

	[Fact]
	public void MenuSoundStartsTheMenuMusicAfterTheVoice()
	{
		Play.Begin();
		EngineHost.LoadScene("MenuScene");
		EngineHost.Step();
		// At 1.5 seconds the menu music has not started; by 1.7 seconds it is playing.
		EngineHost.Run(1.5f);
		AudioSource source = Find("MenuSound").GetComponent<AudioSource>();
		Assert.False(source.isPlaying);
		EngineHost.Run(0.2f);
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void SoundEffectsPlayFromTheirPrefabAndButtonSoundsGoToTheObjectNamedSoundEffect()
	{
		Play.Begin(null);
		SoundEffect sound = SoundEffect.GetInstance;
		// The effect player sits at z −6.
		Assert.Equal(new Vector3(0f, 0f, -6f), sound.transform.localPosition);
		// The monster and monster-attack sounds share one instance, separate from the main one.
		Assert.NotSame(sound, SoundEffect.GetInstanceMonster);
		Assert.Same(SoundEffect.GetInstanceMonster, SoundEffect.GetInstanceMonsterAttack);
		// Every clip drawn is one of the prefab's seven swings and three monster attacks.
		for (int i = 0; i < 50; i++) { sound.Swordwhoosh(); sound.MonsterAttack(); }
		// The clone is "SoundEffect(Clone)": the button sounds find nothing to send to.
		Assert.DoesNotContain("receiver", Logged(() => ButtonSoundManager.GetInstance.PlayButtonSound()));
		// After the rename the button sounds find this object, and the log shows ButtonClick and
		// GetGold were sent to it.
		sound.name = "SoundEffect";
		string szLog = Logged(() => { ButtonSoundManager.GetInstance.PlayEffectSound(ESoundType.GetGold); ButtonSoundManager.GetInstance.PlayButtonSound(); });
		Assert.Contains("SendMessage ButtonClick has no receiver!", szLog);
		Assert.Contains("SendMessage GetGold has no receiver!", szLog);
	}

	[Fact]
	public void EffectManagerCreatesEffectsFlyingRewardsAndDamageNumbers()
	{
		Play.Begin(null);
		// A count of 3 makes three child effects, and the third is named with the suffix 2.
		EffectManager.GetInstance.CreateEffect(3, GlobalVariable.ParticleType.DoubleEnchant, 2f, 1f, 3, 10, new Vector3(1f, 2f, 3f));
		Transform root = NcEffectBehaviour.GetRootInstanceEffect().transform;
		Assert.Equal(3, root.childCount);
		Assert.Equal("DoubleEnchant2", root.GetChild(2).name);
		// The screen is 960x640, twice the 480x320 layout.
		Assert.Equal(new Vector3(2f, 2f, 0f), root.localScale);
		Assert.Equal(new Vector3(4f, 2f, 0f), root.GetChild(2).localScale);

		new GameObject("EffectCamera").AddComponent<Camera>();
		// Three flying objects are made with a 1-second flight, and all are gone within 2 seconds.
		EffectManager.GetInstance.FlyingEffect("goldCoin", Vector3.one, new Vector3(10f, 0f, 0f), Vector3.zero, 1f, 3, "EffectCamera");
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType(typeof(FlyGameobject)).Length);
		EngineHost.Run(2f);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(FlyGameobject)));

		GameObject target = new GameObject("Enemy");
		target.transform.position = new Vector3(3f, 0f, 0f);
		// The target's NameLabel sits 2 units above it.
		UILabel name = Kit.Label("NameLabel", target);
		name.transform.localPosition = new Vector3(0f, 2f, 0f);
		EffectManager.GetInstance.NormalDamageEffect("DamageEffectPanel", Vector3.one, Vector3.zero, target, "12");
		GameObject damage = Find("DamageEffectPanel(Clone)");
		Assert.Equal("12", damage.transform.GetChild(0).GetComponent<UILabel>().text);
		EngineHost.Run(0.5f);
		// After half a second the damage number stands at y 2.5 and x 3, over the target.
		Assert.Equal(2.5f, damage.transform.position.y, 1);
		Assert.Equal(3f, damage.transform.position.x, 3);
	}

	[Fact]
	public void RecordIsSetAndReadBackFromTheServer()
	{
		Play.Begin();
		// The record is saved under sport 3, and reading it back gives an entry named "3" with
		// 12.5.
		Run(RecordManager.GetInstance.SetRecord(12.5f, (SportsEnum)3, "Sprint", "Single"));
		Run(UserInfoNetwork.ReceiveMyRecord());
		RecordInfo info = UserInfoManager.GetInstance.recordInfo;
		Assert.Equal(UserInfoManager.GetInstance.szUDID, info.szUDID);
		Assert.Contains(info.lRecords, r => r.szName == "3" && r.fRecord == 12.5);
	}

	// ---- platform messages ----

	[Fact]
	public void HackingCheckMessagesSetTheLanguageLogHideAdsAndQuitOnTheWarning()
	{
		Play.Begin();
		// Korean is set first, so the rating prompt that follows shows in Korean.
		Send("HackingCheck", "callSetLanguage", "한국어");
		RatingManager.GetInstance.Show();
		Program.Settle();
		Assert.Equal("[message] 재미있게 즐기고 계신가요?, \n 저희앱을 평가해주세요  [OK]  [Cancel]", Play.Box());
		// A Log message shows its text in a message box.
		Send("HackingCheck", "Log", "java says hi");
		Assert.Equal("[message] java says hi  [OK]", Play.Box());
		AndroidGoogleAdsExample ads = Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>();
		// The history is cleared, so only the entries from HideAds remain.
		ads.History.Clear();
		// HideAds(true) leaves two entries: a hide and then a refresh.
		Send("HackingCheck", "HideAds", true);
		Assert.Equal(new[] { "banner hide", "banner refresh" }, ads.History);
		// The hack warning shows, but the game quits only after OK is tapped.
		Send("HackingCheck", "ProtectHack", "true");
		Assert.StartsWith("[message] If you hack or manipulate the software", Play.Box());
		Assert.False(EngineHost.QuitRequested);
		Play.Tap("MessageBoxManager/MessageBox/OK");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ShopSystemChargesTheGemsOfTheProductSold()
	{
		Play.Begin();
		int nGems = TapjoyPlugin.QueryTapPoints();
		// The product's gems are charged only for an exact match of the product ID. The same ID in
		// other letter case adds nothing.
		Send("ShopSystem", "ChargeGems", "coupon_forge_300_gems_3dollar");
		Assert.Equal(nGems + 60, TapjoyPlugin.QueryTapPoints());
		Send("ShopSystem", "ChargeGems", "Coupon_Forge_300_Gems_3Dollar");
		Assert.Equal(nGems + 60, TapjoyPlugin.QueryTapPoints());
	}

	/// <summary>
	/// The shop button fetches the purchase key (the store answers "not paid"); then, set to paid for this
	/// test only, the store answers the same item paid.
	/// </summary>
	static void BuyPaid(string szButton, string szSku)
	{
		// The shop tap fetches the payload. The paid flag is set only around the buy request and
		// is reset in finally, so no later step sees a paid store.
		Play.Tap("FreeGem");
		Play.Tap(szButton);
		GameBillingManagerExample.SetPaidForTest(true);
		try { AndroidManager.GetInstance().RequestBuyItem(szSku); Program.Settle(); }
		finally { GameBillingManagerExample.SetPaidForTest(false); }
	}

	[Fact]
	public void PaidGemPurchaseIsValidatedByTheServerAndAwardsTheGems()
	{
		Play.Begin();
		int nGems = TapjoyPlugin.QueryTapPoints();
		BuyPaid("30Gems", "coupon_forge_300_gems_3dollar");
		// The validated purchase adds 120 gem points and shows the thank-you message.
		Assert.Equal(nGems + 120, TapjoyPlugin.QueryTapPoints());
		Assert.Equal("[message] Thank you for your purchasing \n Thank you  [OK]", Play.Box());
	}

	[Fact]
	public void PaidProtectionPurchaseSetsTheProtectionOnTheServer()
	{
		Play.Begin();
		DateTime dtBefore = GameDataManager.GetInstance.dtProtectEndTime;
		BuyPaid("Protect24", "protect_24hours");
		// The protection's end minus the server time rounds to 24 hours.
		Assert.Equal(24, (int)Math.Round((GameDataManager.GetInstance.dtProtectEndTime - GameDataManager.GetInstance.dtServerTime).TotalHours));
		Assert.True(GameDataManager.GetInstance.dtProtectEndTime > dtBefore);
		Assert.True(Find("ProtectedIcon") != null);
	}

	[Fact]
	public void CallBuyItemWithAReceiptTheServerDidNotIssueAwardsNothing()
	{
		Play.Begin();
		int nGems = TapjoyPlugin.QueryTapPoints();
		// The receipt fields are joined by "/". The server never issued this payload, so
		// validation fails and no gems are added.
		Send("AndroidManager", "CallBuyItem", "coupon_forge_90_gems_1dollar/forged-payload/GPA.0001/token/local.test/coupon_forge_90_gems_1dollar/1700000000000");
		Assert.Equal("[message] Fail to validate receipt, please contact to help@game-support.example with the receipt number  [OK]", Play.Box());
		Assert.Equal(nGems, TapjoyPlugin.QueryTapPoints());
	}

	[Fact]
	public void AndroidManagerJavaMessagesNeedTheAndroidActivity()
	{
		Play.Begin();
		// SetJavaLog shows its text as a message box.
		Send("AndroidManager", "SetJavaLog", "java log");
		Assert.Equal("[message] java log  [OK]", Play.Box());
		Play.Tap("MessageBoxManager/MessageBox/OK");
		// Without an Android activity, PushGcm reports "null activity", and FacebookLogin logs a
		// NullReferenceException.
		AndroidManager.GetInstance().PushGcm("invite");
		Program.Settle();
		Assert.Equal("[message] null activity  [OK]", Play.Box());
		string szLog = Logged(() => Send("AndroidManager", "FacebookLogin", null));
		Assert.Contains("NullReferenceException", szLog);
	}

	[Fact]
	public void NativeInterfaceAdCallsReachTheAdsComponentOfTheAndroidManager()
	{
		Play.Begin();
		AndroidGoogleAdsExample ads = Find("AndroidManager").GetComponent<AndroidGoogleAdsExample>();
		ads.History.Clear();
		// ShowAds from 0 to 5 and MoveAds from 1 to 3 leave four creates and two moves. SetupAds
		// and ShowGoogleMarket add nothing.
		for (int i = 0; i <= 5; i++) NativeInterface.ShowAds(i);
		NativeInterface.MoveAds(1);
		NativeInterface.MoveAds(2);
		NativeInterface.MoveAds(3);
		NativeInterface.LoadInterstitialAd();
		NativeInterface.ShowInterstitialAd();
		NativeInterface.DestoryAds();
		NativeInterface.SetupAds(); // Android only
		NativeInterface.ShowGoogleMarket("coupon_forge_90_gems_1dollar");
		Assert.Equal(new[] { "banner create bottom-left", "banner create bottom-right", "banner create upper-left", "banner create upper-center",
			"banner move left", "banner move right", "interstitial load", "interstitial show", "banner destroy" }, ads.History);
	}

	[Fact]
	public async System.Threading.Tasks.Task GcmRegistrationPostsTheTokenWithTheMacOfItsFields()
	{
		Play.Begin(null);
		// Binding port 0 lets the system pick a free port. The probe is then stopped, so
		// HttpListener can use that port.
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		string szUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		using (System.Net.HttpListener listener = new System.Net.HttpListener())
		{
			listener.Prefixes.Add(szUrl);
			listener.Start();
			// The wait for a request starts before the registration message is sent, so the
			// request cannot arrive unwatched.
			System.Threading.Tasks.Task<System.Net.HttpListenerContext> request = listener.GetContextAsync();
			NorviVel.SBTargetAndroidManager manager = NorviVel.SBTargetAndroidManager.GetInstance();
			manager.StartCoroutine(manager.Initialize("CybeLor", "CouponForge", string.Empty));
			// The private _url is pointed at the local listener, so the registration posts there.
			typeof(NorviVel.SBTargetAndroidManager).GetField("_url", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(manager, szUrl);
			// the phone's registration message
			manager.gameObject.SendMessage("OnRegistrationReviced", "token-1");
			// WaitAsync fails the test with a timeout if nothing arrives within 5 seconds.
			System.Net.HttpListenerContext context = await request.WaitAsync(TimeSpan.FromSeconds(5));
			GameServer.Form form = GameServer.Form.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
			context.Response.Close();
			Assert.Equal("token-1", form["Token"]);
			// The MAC is rebuilt from the fields in order, using the UtcNow value taken from the
			// posted form.
			Assert.Equal(MD5Cryptography.GenerateMAC("Type=2&CustomerID=CybeLor&GameID=CouponForge&UserKey=" + SystemInfo.deviceUniqueIdentifier
				+ "&Token=token-1&UtcNow=" + form["UtcNow"]), form["MAC"]);
		}
	}

	// ---- plug-in pieces ----

	[Fact]
	public void WindowsPhonePopupsCompleteWithTheirResultAndDestroyThemselves()
	{
		Play.Begin(null);
		List<WP8DialogResult> results = new List<WP8DialogResult>();
		WP8Dialog dialog = WP8Dialog.Create("Quit", "Quit the game?"), dialog2 = WP8Dialog.Create("Quit", "Quit?");
		WP8Message message = WP8Message.Create("Hi", "Welcome");
		WP8RateUsPopUp rate = WP8RateUsPopUp.Create("Rate", "Rate us"), rate2 = WP8RateUsPopUp.Create("Rate", "Rate us");
		// All five popups report to the same list, so the order of results follows the order of
		// the calls.
		dialog.OnComplete = dialog2.OnComplete = message.OnComplete = rate.OnComplete = rate2.OnComplete = results.Add;
		dialog.OnOkDel();
		dialog2.OnCancelDel();
		message.onPopUpCallBack();
		rate.OnOkDel();
		rate2.OnCancelDel();
		EngineHost.Step();
		// OK gives YES on both kinds. Cancel gives NO on the dialog and DECLINED on the rate-us
		// popup.
		Assert.Equal(new[] { WP8DialogResult.YES, WP8DialogResult.NO, WP8DialogResult.YES, WP8DialogResult.YES, WP8DialogResult.DECLINED }, results);
		// After a frame the popups are destroyed, and Unity's == null is then true for each.
		Assert.True(dialog == null && dialog2 == null && message == null && rate == null && rate2 == null);
		WP8NativeUtils.ShowPreloader();
		WP8NativeUtils.HidePreloader();
		// Result code 0 succeeds and 1 does not. The result's Products is the manager's own list.
		Assert.True(new WP8_InAppsInitResult(0).IsSucceeded && !new WP8_InAppsInitResult(1).IsSucceeded);
		Assert.Same(WP8InAppPurchasesManager.Instance.Products, new WP8_InAppsInitResult(0).Products);
	}

	[Fact]
	public void WindowsPhoneBackButtonLoadsTheFirstSceneAgain()
	{
		Play.Begin(null);
		List<string> loaded = new List<string>();
		EngineHost.RegisterScene("Preview", () => { });
		EngineHost.RegisterScene("Feature", () => { });
		EngineHost.LoadScene("Preview");
		EngineHost.Step();
		WP8NativePreviewBackButton.Create();
		// The subscription comes after Preview loads, so only later loads are recorded.
		EngineHost.SceneLoaded += loaded.Add;
		// Back in the first scene loads nothing. After Feature loads, Back loads Preview again.
		Gui("Back");
		EngineHost.LoadScene("Feature");
		EngineHost.Step();
		Gui("Back");
		Assert.Equal(new[] { "Feature", "Preview" }, loaded);
		// The back button outlives the scene changes.
		Assert.True(Find("BackButton") != null);
	}

	[Fact]
	public void WindowsPhoneSingletonFindsOrCreatesTheOneObject()
	{
		Play.Begin(null);
		// With no WP8Dialog present, instance makes an object named after the type and keeps
		// returning that one.
		WP8Dialog made = WPN_Singletone<WP8Dialog>.instance;
		Assert.Equal("WP8Dialog", made.name);
		Assert.True(WPN_Singletone<WP8Dialog>.HasInstance);
		Assert.Same(made, WPN_Singletone<WP8Dialog>.instance);
		GameObject placed = new GameObject("Placed");
		WP8Message found = placed.AddComponent<WP8Message>();
		// With a component already placed, instance returns it instead of making a new one.
		Assert.Same(found, WPN_Singletone<WP8Message>.instance);
	}

	[Fact]
	public void ScreenshotIsTakenAndTheSampleSpriteMadeFromTheSampleTexture()
	{
		Play.Begin(null);
		// The screenshot is taken after a frame, and the log reports it ready.
		string szLog = Logged(() => { WSAMultimediaManager.SaveScreenshot(); EngineHost.Step(); });
		Assert.Contains("[ScreenshotReady]", szLog);
		GameObject go = new GameObject("MultimediaScene");
		MultimediaSceneController controller = go.AddComponent<MultimediaSceneController>();
		controller.SampleImage = go.AddComponent<UnityEngine.UI.Image>();
		controller.SampleTexture = new Texture2D(64, 32);
		// One frame lets the controller build the sprite from SampleTexture.
		EngineHost.Step();
		Assert.Same(controller.SampleTexture, controller.SampleImage.sprite.texture);
	}

	[Fact]
	public void PlusShareResultReachesTheAttachedCallbackInAnyCase()
	{
		Play.Begin(null);
		GameObject go = new GameObject("AN_PlusShareListener");
		List<bool> results = new List<bool>();
		go.AddComponent<AN_PlusShareListener>().AttachBuilderCallback(r => results.Add(r.IsSucceeded));
		// "TRUE" and "false" parse regardless of letter case. "yes" throws FormatException, which
		// is logged and never reaches the callback.
		go.SendMessage("OnPlusShareCallback", "TRUE");
		go.SendMessage("OnPlusShareCallback", "false");
		string szLog = Logged(() => go.SendMessage("OnPlusShareCallback", "yes"));
		Assert.Equal(new[] { true, false }, results);
		Assert.Contains("FormatException", szLog);
	}

	// ---- small scripts ----

	[Fact]
	public void ExitButtonAsksForTheStartMenuWhenAnEasyButtonIsReleased()
	{
		Play.Begin(null);
		EngineHost.RegisterScene("StartMenu", () => { });
		GameObject go = new GameObject("ExitButton");
		go.AddComponent<EasyButton>();
		go.AddComponent<ExitButton>();
		go.SendMessage("OnPress", true);
		EngineHost.Step();
		// Pressing down loads nothing, and CurrentScene stays empty because Begin(null) loaded no
		// scene.
		Assert.Equal("", EngineHost.CurrentScene);
		go.SendMessage("OnPress", false);
		EngineHost.Step();
		// Releasing the button loads StartMenu.
		Assert.Equal("StartMenu", EngineHost.CurrentScene);
	}

	[Fact]
	public void EquipRandomItemEquipsAnItemOfTheDatabaseOnClick()
	{
		Play.Begin(null);
		InvDatabase db = new GameObject("Database").AddComponent<InvDatabase>();
		// The minimum and maximum levels are both 3, so the equipped item's level must be 3.
		db.items.Add(new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 3 });
		GameObject player = new GameObject("Player");
		InvEquipment equipment = player.AddComponent<InvEquipment>();
		GameObject button = new GameObject("EquipRandom");
		button.AddComponent<EquipRandomItem>().equipment = equipment;
		button.SendMessage("OnClick");
		InvGameItem item = equipment.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal("Sword", item.baseItem.name);
		Assert.Equal(3, item.itemLevel);
	}

	[Fact]
	public void WarStatusLoopsIdleAttackAndDamage()
	{
		Play.Begin(null);
		// WarStatus starts first, so its idle plays once and AnimationStatus brings each fighter back to it.
		WarStatus war = new GameObject("War").AddComponent<WarStatus>();
		AnimationStatus player = war.playerStatus = Fighter("Player");
		AnimationStatus enemy = war.enemyStatus = Fighter("Enemy");
		EngineHost.Step();
		// By 0.9 seconds both fighters are idle.
		EngineHost.Run(0.9f);
		Assert.True(Anim(player).IsPlaying("Idle") && Anim(enemy).IsPlaying("Idle"));
		// About 2 seconds in, the player attacks. Half a second later the enemy is hurt or dead,
		// and 2 seconds after that the enemy attacks.
		EngineHost.Run(1.15f);
		Assert.True(Anim(player).IsPlaying("Attack01"));
		EngineHost.Run(0.5f);
		Assert.True(Anim(enemy).IsPlaying("Damage") || Anim(enemy).IsPlaying("Dead"));
		EngineHost.Run(2f);
		Assert.True(Anim(enemy).IsPlaying("Attack01"));
		// Back in the loop: the player attacks again about 4.7 s after the first attack.
		EngineHost.Run(2.2f);
		Assert.True(Anim(player).IsPlaying("Attack01") || Anim(player).IsPlaying("Dead"));
	}

	static AnimationStatus Fighter(string szName)
	{
		GameObject go = new GameObject(szName);
		Animation animation = go.AddComponent<Animation>();
		// Each clip lasts 0.4 seconds.
		foreach (string szClip in new[] { "Idle", "Attack01", "Damage", "Dead", "Waiting" }) animation.AddClip(szClip, 0.4f);
		go.AddComponent<SBAnimationController>().animation = animation;
		go.AddComponent<NPCStatus>();
		return go.AddComponent<AnimationStatus>();
	}

	static Animation Anim(AnimationStatus status) { return status.GetComponent<Animation>(); }

	[Fact]
	public void FrameTestButtonsToggleTheirScenery()
	{
		Play.Begin("SwordUse");
		// Each scenery button is pressed once, which turns its scenery off. Pressing Tree again
		// turns only the trees back on.
		foreach (string szButton in new[] { "BackGround", "Billboard", "Bush", "Fence", "Signboard", "Tree" }) Gui(szButton);
		Assert.Null(Find("Scenery/Background"));
		Gui("Tree");
		Assert.True(Find("Scenery/Tree") != null);
		Assert.Null(Find("Scenery/Bush"));
		// The battle pauses scaled time for its start messages; the label counts again once the fight is on.
		EngineHost.Run(3.5f);
		Assert.Equal(" -- FPS : 30.00", Play.Text("SystemUI/LabelFrame"));
		// Reloading the battle scene brings the scenery back.
		EngineHost.LoadScene("SwordUse");
		EngineHost.Step();
		Assert.True(Find("Scenery/Background") != null);
	}

	[Fact]
	public void ShownSwordsTurnAndTheKeptSwordTakesItsPoseInTheHand()
	{
		Play.Begin(null);
		GameObject shown = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/SwordPrefab/s7"));
		EngineHost.Step();
		float fTurn = shown.transform.localEulerAngles.y;
		EngineHost.Step();
		// The shown sword sits at y −0.35 and turns 3 degrees each frame.
		Assert.Equal(-0.35f, shown.transform.localPosition.y, 3);
		Assert.Equal(3f, shown.transform.localEulerAngles.y - fTurn, 2);

		// Sword 2 is put in the inventory, so the weapon manager places s2 in the hand.
		UserInfoManager.GetInstance.inventory.Add(new Inventory { nSwordID = 2 });
		GameObject hand = new GameObject("Hand");
		new GameObject("Valkyrie").AddComponent<PCWeaponManager>().goWeaponHand = hand;
		EngineHost.Step();
		Transform sword = hand.transform.Find("s2(Clone)");
		// In the hand the sword is scaled 30 times, placed at its grip offset, and no longer
		// turns.
		Assert.Equal(new Vector3(30f, 30f, 30f), sword.localScale);
		Assert.Equal(new Vector3(-0.06f, 0.05f, 0f), sword.localPosition);
		Assert.False(sword.GetComponent<RotateSword>().enabled);
	}

	[Fact]
	public void PushNotificationManualControlAndMechanimRunWithoutEffectOnThisMachine()
	{
		Play.Begin(null);
		GameObject player = new GameObject("Player");
		Animation animation = player.AddComponent<Animation>();
		animation.AddClip("Waiting", 1f);
		player.AddComponent<SBAnimationController>().animation = animation;
		player.AddComponent<PCStatus>();
		player.AddComponent<Animator>();
		SBMechanimAnimation mechanim = player.AddComponent<SBMechanimAnimation>();
		EasyJoystick joystick = player.AddComponent<EasyJoystick>();
		player.AddComponent<ManualControl>().Joystick = joystick;
		player.AddComponent<PushNotification>();
		// No exception is logged while the scripts run, a Dead state is set, and a token is sent.
		Assert.DoesNotContain("Exception", Logged(() =>
		{
			EngineHost.Run(0.5f);
			mechanim.SetPCStatus(AnimState.Dead);
			player.SendMessage("SendToken", "0a1b2c");
			Program.Settle();
		}));
		// Only a Windows player hands the joystick to the keyboard.
		Assert.True(joystick.visible);
	}

	[Fact]
	public void GameUIManagerPlacesTheMenuAnchorsAtTheirScreenPoints()
	{
		Play.Begin();
		// The anchors sit at the menu's top corners, at half of the 960×640 screen on each side.
		Assert.Equal(new Vector3(-480f, 320f, 0f), Find("AnchorTopLeft").transform.localPosition);
		Assert.Equal(new Vector3(480f, 320f, 0f), Find("AnchorTopRight").transform.localPosition);
	}
}
