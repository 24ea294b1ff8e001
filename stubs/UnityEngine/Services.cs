// Stand-in for the Unity engine's static services: Time (a fixed step of 1/targetFrameRate a
// frame, so runs repeat), Input (keys held by the start program), Application (scenes by name,
// a desktop platform, the save folder), Resources (files under Resources/ and registered
// prefabs), Debug, Screen and WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { deltaTime = 0f; time = 0f; frameCount = 0; }
	}

	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
	}

	/// <summary>Keys are held and let go by the start program (or a test) between frames.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

		public static void Press(KeyCode key) { if (_held.Add(key)) _down.Add(key); }
		public static void Release(KeyCode key) { _held.Remove(key); }
		internal static void EndFrame() { _down.Clear(); }
		internal static void Reset() { _held.Clear(); EndFrame(); }
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
	}

	public static class Application
	{
		public static int targetFrameRate = 30;
		public static string loadedLevelName = "";
		/// <summary>A desktop platform that is neither iPhone, Android nor Windows.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		/// <summary>The folder named by the GAME_DATA_PATH environment variable, else ./SaveData.</summary>
		public static string persistentDataPath
		{
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>Switches scene at the end of the frame; an unknown name logs an error and stays.</summary>
		public static void LoadLevel(string name)
		{
			if (!Engine.HasScene(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Engine.pendingScene = name;
		}
		public static void OpenURL(string url) { Engine.output("OpenURL: " + url); }
		public static void Quit() { Engine.output("Application.Quit"); Engine.quitRequested = true; }
	}

	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>A registered prefab, or the file Resources/path.* as a TextAsset or AudioClip.</summary>
		public static Object Load(string path, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject))) {
				GameObject prefab = Engine.LoadPrefab(path);
				if (prefab != null || type == typeof(GameObject)) return prefab;
			}
			string file = FindFile(path);
			if (file == null) return null;
			return Asset(file, path, type);
		}

		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(root, path);
			if (Directory.Exists(dir)) {
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files) {
					Object asset = Asset(file, path + "/" + Path.GetFileNameWithoutExtension(file), type);
					if (asset != null) list.Add(asset);
				}
			}
			return list.ToArray();
		}

		static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(root, path));
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(file) == name) return file;
			return null;
		}

		static Object Asset(string file, string path, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(AudioClip) || (type == typeof(Object) && path.StartsWith("Audios/")))
				return new AudioClip { name = name };
			if (type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(name, File.ReadAllBytes(file));
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.output(Convert.ToString(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.output("Warning: " + message); }
		public static void LogError(object message) { Engine.output("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 320;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public class WWW
	{
		/// <summary>Escapes for a query string, a space as '+'.</summary>
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}
}
