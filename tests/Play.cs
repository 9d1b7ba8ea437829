// Test helper: a fresh server stand-in, engine and game state, then the start's own scenes and commands.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Play
{
	static GameServer.Server server;

	/// <summary>Fresh engine, data folder, server and game singletons; then loads the scene the way the start does.</summary>
	public static GameServer.Server Begin(string scene = "MenuScene")
	{
		EngineHost.Reset();
		EngineHost.DataFolder = Path.Combine(Path.GetTempPath(), "blacksmith-test-" + Guid.NewGuid().ToString("N"));
		foreach (Type t in typeof(UserInfoManager).Assembly.GetTypes())
		{
			FieldInfo fi = t.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (fi != null && !fi.IsInitOnly && !t.IsGenericTypeDefinition) fi.SetValue(null, null);
		}
		if (server != null) server.Stop();
		server = GameServer.Server.Start(0);
		UserInfoManager.GetInstance.serverIP = server.BaseUrl;
		StartSetup.RegisterAll();
		if (scene != null)
		{
			EngineHost.LoadScene(scene);
			Program.Settle();
		}
		return server;
	}

	/// <summary>The server stand-in's data and accounts, to seed or inspect them.</summary>
	public static GameServer.State State
	{
		get { return (GameServer.State)typeof(GameServer.Server).GetField("state", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server); }
	}

	/// <summary>The player's account on the server (made on first use).</summary>
	public static GameServer.Account Me
	{
		get { return State.GetAccount(UserInfoManager.GetInstance.szUDID); }
	}

	/// <summary>A tap as the start sends it (refused under a UI camera that is off), then frames until the game settles.</summary>
	public static void Tap(string name)
	{
		string szRefused = Program.Tap(name);
		if (szRefused != null) throw new InvalidOperationException(szRefused);
		Program.Settle();
	}

	/// <summary>The open message box's text and buttons ("" when none).</summary>
	public static string Box()
	{
		return Program.MessageBoxText();
	}

	/// <summary>Whether the window of that camera is open: its camera and the UI plug-in's camera both on.</summary>
	public static bool Open(string szCamera)
	{
		GameObject go = GameObject.Find(szCamera);
		return go.GetComponent<Camera>().enabled && go.GetComponent<UICamera>().enabled;
	}

	/// <summary>What the action printed on stdout (the stand-ins print what they were asked).</summary>
	public static string Printed(Action action)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>The label text of the object at that name or path.</summary>
	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}
}
