// Stands in for the game engine (UnityEngine): application, time, screen, input, immediate GUI, debug log,
// resources, device info, layers, the Android Java bridge (a plain stand-in) and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { English, Japanese, Korean }

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Application
	{
		/// <summary>
		/// This is always LinuxPlayer, where the engine reports the platform the build runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// from LANG: ko → Korean, ja → Japanese, else English
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("ko")) return SystemLanguage.Korean;
				if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
				return SystemLanguage.English;
			}
		}

		// like the engine's "<game>_Data" install folder: the game keeps its own files in the sibling "../Data"
		public static string dataPath { get { return Folder("Game_Data"); } }
		public static string persistentDataPath { get { return Folder("Persistent"); } }
		static string Folder(string name)
		{
			string path = Path.Combine(EngineHost.DataFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// This is always true, while the engine gives false for an application altered after it
		/// was built.
		/// </summary>
		public static bool genuine { get { return true; } }
		public static bool runInBackground { get; set; }
		/// <summary>
		/// runInBackground and targetFrameRate are only stored. Frame pacing comes from the host
		/// calling EngineHost.Step, not from these values.
		/// </summary>
		public static int targetFrameRate { get; set; }

		public static void LoadLevel(string name) { EngineHost.LoadScene(name); }

		public static void OpenURL(string url)
		{
			Console.WriteLine("URL opened: " + url);
			EngineHost.RaiseUrlOpened(url);
		}

		public static void Quit()
		{
			// Nothing exits here. The first call only raises the flag the host reads through
			// EngineHost.QuitRequested and runs OnApplicationQuit on live objects; later calls do
			// nothing.
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			foreach (GameObject go in Engine.s_objects.ToArray())
				if (go.Live)
					foreach (Component c in go.m_components.ToArray()) Engine.Call(c, "OnApplicationQuit");
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.s_deltaTime; } }
		public static float time { get { return (float)Engine.s_time; } }
		public static float realtimeSinceStartup { get { return (float)Engine.s_realtime; } }
		public static float timeScale { get { return Engine.s_timeScale; } set { Engine.s_timeScale = value; } }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.s_keysNow.Contains(key); }
		// true on the frame the key goes down: held now, not in the frame before
		public static bool GetKeyDown(KeyCode key) { return Engine.s_keysNow.Contains(key) && !Engine.s_keysBefore.Contains(key); }
		/// <summary>
		/// Every axis reads 0, since no input device is read.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		// true when the host pressed a button with this text for this frame's OnGUI (the first such button takes it)
		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static void Label(Rect position, string text) { }
		internal static bool Pressed(string text) { return Engine.s_inOnGUI && Engine.s_guiNow.Remove(text); }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void Space(float pixels) { }
	}

	// one line each on stderr
	public static class Debug
	{
		/// <summary>
		/// This is always false, where the engine is true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		static void Write(string prefix, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(prefix + text.Replace("\r\n", " ").Replace('\n', ' '));
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Func<GameObject>> s_builders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, string> s_texts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string key = path + "|" + (type == null ? "" : type.FullName);
			if (s_loaded.TryGetValue(key, out Object done)) return done;
			Object found = Find(path, type);
			if (!(found is null)) s_loaded[key] = found;
			return found;
		}

		static Object Find(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (s_builders.TryGetValue(path, out Func<GameObject> build))
			{
				Object prefab;
				if (!s_loaded.TryGetValue(path + "|prefab", out prefab))
				{
					prefab = Engine.BuildAsset(build);
					s_loaded[path + "|prefab"] = prefab;
				}
				return Pick((GameObject)prefab, type);
			}
			if (type == null || type == typeof(TextAsset))
			{
				if (s_texts.TryGetValue(path, out string text)) return new TextAsset(name, Encoding.UTF8.GetBytes(text));
				foreach (string ext in new[] { ".xml", ".txt", ".bytes" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return new TextAsset(name, File.ReadAllBytes(file));
				}
				if (type != null) return null;
			}
			// art: a blank placeholder named after the last part of the path
			if (type != null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				Object o;
				try { o = (Object)Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); o.m_id = Engine.NextId(); }
				o.name = name;
				return o;
			}
			// A path with nothing registered and no file still yields an empty GameObject asset,
			// carrying the asked component if one was asked for. The engine's Resources.Load
			// returns null for such a path.
			GameObject go = Engine.BuildAsset(() => new GameObject(name));
			if (type != null && typeof(Component).IsAssignableFrom(type) && type != typeof(Transform)) Engine.BuildAsset(() => go.AddComponent(type));
			return Pick(go, type);
		}

		static Object Pick(GameObject go, Type type)
		{
			if (type == null || type.IsInstanceOfType(go)) return go;
			foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>
		/// Nothing is freed here; the engine unloads assets nothing refers to.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		internal static void Reset()
		{
			foreach (Object o in s_loaded.Values) if (o is GameObject go) Engine.DestroyNow(go); else if (o is Component c) Engine.DestroyNow(c.gameObject);
			s_loaded.Clear();
			s_builders.Clear();
			s_texts.Clear();
		}
	}

	public static class SystemInfo
	{
		static string s_id;
		// Stable on this machine: a hash of /etc/machine-id (else the machine name).
		// The environment variable ENGINE_DEVICE_ID overrides it (e.g. for a fresh account on the server).
		public static string deviceUniqueIdentifier
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("ENGINE_DEVICE_ID");
				if (!string.IsNullOrEmpty(env)) return env;
				if (s_id == null)
				{
					string seed = Environment.MachineName;
					try { if (File.Exists("/etc/machine-id")) seed = File.ReadAllText("/etc/machine-id").Trim(); } catch (IOException) { }
					s_id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return s_id;
			}
		}
	}

	public struct LayerMask
	{
		// the engine's built-in layers; 0 for other names
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				case "UI": return 5;
				// The engine returns -1 for a name that is no layer; this stub gives 0 instead.
				default: return 0;
			}
		}
	}

	// The Android Java bridge: nothing runs; calls do nothing and return defaults.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void CallStatic(string methodName, params object[] args) { }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;
		public string name { get { return m_name; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { m_name = EngineHost.CurrentScene }; }
		public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }
	}
}
