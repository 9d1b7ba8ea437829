// The start: plays the engine's part for the game's scripts. It builds each scene the scripts load,
// runs the frames, and takes a player's commands from stdin (see README).
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	static string szLastBox = "";

	public static int Main(string[] args)
	{
		string szServer = null;
		string szData = Path.Combine(Path.GetTempPath(), "blacksmith-start-" + Environment.ProcessId);
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server") szServer = args[++i];
			else if (args[i] == "--data") szData = args[++i];
		}
		GameServer.Server server = null;
		if (szServer == null)
		{
			server = GameServer.Server.Start(0);
			szServer = server.BaseUrl;
			Console.WriteLine("server stand-in at " + szServer);
		}

		EngineHost.DataFolder = szData;
		UserInfoManager.GetInstance.serverIP = szServer;
		StartSetup.RegisterAll();
		EngineHost.SceneLoaded += name => Console.WriteLine("scene: " + name);
		EngineHost.LoadScene("MenuScene");
		Settle();

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			int nSpace = line.IndexOf(' ');
			string szCmd = nSpace < 0 ? line : line.Substring(0, nSpace);
			string szArg = nSpace < 0 ? "" : line.Substring(nSpace + 1).Trim();
			if (szCmd == "quit") break;
			Console.WriteLine("> " + line);
			switch (szCmd)
			{
			case "tap":
				string szRefused = Tap(szArg);
				if (szRefused != null) { Console.WriteLine(szRefused); continue; }
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(szArg, true, out key)) { Console.WriteLine("unknown key " + szArg); continue; }
				EngineHost.HoldKey(key);
				break;
			case "gui":
				EngineHost.PressGui(szArg);
				break;
			case "wait":
				float fSeconds;
				if (!float.TryParse(szArg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fSeconds)) { Console.WriteLine("wait SECONDS"); continue; }
				EngineHost.Run(fSeconds);
				break;
			case "show":
				Console.Write(Show(szArg));
				continue;
			default:
				Console.WriteLine("commands: tap NAME, key NAME, gui TEXT, wait SECONDS, show NAME, quit");
				continue;
			}
			Settle();
		}
		if (EngineHost.QuitRequested) Console.WriteLine("game quit");
		if (server != null) server.Stop();
		return 0;
	}

	/// <summary>Runs frames until no request is pending and half a second has passed quietly, then reports the message box.
	/// While a request is pending the frames wait for it, as the phone's would, up to a minute.</summary>
	public static void Settle()
	{
		int nQuiet = 0;
		DateTime dtGiveUp = DateTime.UtcNow.AddMinutes(1);
		while (nQuiet < 15 && !EngineHost.QuitRequested && DateTime.UtcNow < dtGiveUp)
		{
			EngineHost.Run(EngineHost.FrameStep);
			nQuiet = EngineHost.PendingRequests > 0 ? 0 : nQuiet + 1;
		}
		string szBox = MessageBoxText();
		if (szBox != szLastBox && szBox != "") Console.WriteLine(szBox);
		szLastBox = szBox;
	}

	/// <summary>A touch, as the UI plug-in's camera sends it: OnClick to the object when the nearest UI camera above it
	/// (or none) is on. Otherwise nothing is sent, and the answer says why.</summary>
	public static string Tap(string szName)
	{
		GameObject go = GameObject.Find(szName);
		if (go == null) return "no active object " + szName;
		UICamera camera = null;
		for (Transform tf = go.transform; tf != null && camera == null; tf = tf.parent) camera = tf.GetComponent<UICamera>();
		if (camera != null && !camera.enabled) return szName + " can't be touched now: its window is closed";
		go.SendMessage("OnClick");
		return null;
	}

	/// <summary>The open message box's text and buttons, or "" when none is open.</summary>
	public static string MessageBoxText()
	{
		GameObject box = GameObject.Find("MessageBoxManager/MessageBox");
		if (box == null) return "";
		StringBuilder sb = new StringBuilder("[message] ");
		Transform label = box.transform.FindChild("MessageLabel");
		if (label) sb.Append(label.GetComponent<UILabel>().text);
		foreach (string szButton in new string[] { "OK", "Cancel" })
		{
			Transform button = box.transform.FindChild(szButton);
			if (button && button.gameObject.activeSelf) sb.Append("  [" + szButton + "]");
		}
		return sb.ToString();
	}

	/// <summary>Whether the object is active, then every label's text and sprite's name under it.</summary>
	public static string Show(string szName)
	{
		GameObject go = GameObject.Find(szName);
		if (go == null) return szName + ": not active or not found\n";
		StringBuilder sb = new StringBuilder();
		Describe(go.transform, "", sb);
		return sb.ToString();
	}

	static void Describe(Transform tf, string szPath, StringBuilder sb)
	{
		szPath = szPath.Length == 0 ? tf.name : szPath + "/" + tf.name;
		StringBuilder line = new StringBuilder();
		UILabel label = tf.GetComponent<UILabel>();
		if (label != null) line.Append(" text=\"" + label.text + "\"");
		UISprite sprite = tf.GetComponent<UISprite>();
		if (sprite != null) line.Append(" sprite=" + sprite.spriteName);
		UnityEngine.Camera camera = tf.GetComponent<UnityEngine.Camera>();
		if (camera != null) line.Append(camera.enabled ? " camera on" : " camera off");
		AudioSource audio = tf.GetComponent<AudioSource>();
		if (audio != null) line.Append((audio.isPlaying ? " sound playing" : " sound stopped") + (audio.mute ? ", muted" : ""));
		if (!tf.gameObject.activeSelf) line.Append(" (inactive)");
		if (line.Length > 0 || szPath.IndexOf('/') < 0) sb.Append(szPath + ":" + line + "\n");
		if (!tf.gameObject.activeSelf) return;
		for (int i = 0; i < tf.childCount; i++) Describe(tf.GetChild(i), szPath, sb);
	}
}
