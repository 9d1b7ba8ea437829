// Stands in for the game engine (UnityEngine): the host-facing side that start/ and tests/ use to build scenes and run frames.
using System;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static string s_dataFolder;

		// Application.dataPath = DataFolder/"Game_Data", persistentDataPath = DataFolder/"Persistent" (created on demand)
		public static string DataFolder
		{
			get { return s_dataFolder ?? Path.Combine(Path.GetTempPath(), "engine-standin-data"); }
			set { s_dataFolder = value; }
		}

		public static float FrameStep = 1f / 30f;     // game seconds per frame before timeScale

		// Screen.width / Screen.height
		public static int ScreenWidth = 960;
		public static int ScreenHeight = 640;

		// build() creates the scene's objects; their Awake/OnEnable run after build() returns, Start on the next frame
		public static void RegisterScene(string name, Action build) { Engine.s_scenes[name] = build; }

		// Resources.Load(path) → built once, lazily; objects made inside build() are assets (not in the scene, no messages, not found by Find)
		public static void RegisterPrefab(string path, Func<GameObject> build) { Resources.s_builders[path] = build; }

		// Resources.Load(path) as TextAsset
		public static void RegisterText(string path, string text) { Resources.s_texts[path] = text; }

		// same as Application.LoadLevel: happens at the end of the next Step()
		public static void LoadScene(string name) { Engine.s_sceneToLoad = name; }

		// one frame: time, Start, triggers, Update, Invoke, coroutines, OnGUI, destroys, scene load
		public static void Step() { Engine.Step(); }

		// Steps until that much unscaled time has passed; while a request is pending each frame waits a moment for it,
		// as the phone's frames take real time while the server answers
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < frames; i++)
			{
				if (PendingRequests > 0) System.Threading.Thread.Sleep(2);
				Step();
			}
		}

		// Input.GetKey(key) true during the next Step
		public static void HoldKey(KeyCode key) { Engine.s_keysNext.Add(key); }

		// GUI.Button/GUILayout.Button with that text return true during the next Step's OnGUI
		public static void PressGui(string text) { Engine.s_guiNext.Add(text); }

		public static bool QuitRequested { get; internal set; }

		// WWW objects created and not done
		public static int PendingRequests { get { lock (WWW.s_pending) return WWW.s_pending.Count; } }

		public static string CurrentScene { get { return Engine.s_currentScene; } }

		public static event Action<string> SceneLoaded;   // after a scene builder ran
		public static event Action<string> UrlOpened;     // Application.OpenURL

		internal static void RaiseSceneLoaded(string name) { SceneLoaded?.Invoke(name); }
		internal static void RaiseUrlOpened(string url) { UrlOpened?.Invoke(url); }

		// for tests: destroy all objects (incl. DontDestroyOnLoad) and assets, clear registrations (also the two events),
		// coroutines, held keys; time back to 0, timeScale 1, FrameStep 1/30, screen 960x640, QuitRequested false
		public static void Reset()
		{
			Engine.Reset();
			Resources.Reset();
			lock (WWW.s_pending) WWW.s_pending.Clear();
			SceneLoaded = null;
			UrlOpened = null;
			QuitRequested = false;
			FrameStep = 1f / 30f;
			ScreenWidth = 960;
			ScreenHeight = 640;
			GUI.color = Color.white;
		}
	}
}
