// Stand-in for the Unity engine: input, time, screen, application, player prefs, resources and the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode {
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	// Fed by Engine.KeyDown/KeyUp/SetAxis/MouseButton; key names as Unity's ("return", "up", "w", "`").
	public static class Input {
		internal static readonly HashSet<string> held = new(), released = new();
		internal static readonly Dictionary<string, float> axes = new();
		internal static readonly bool[] buttons = new bool[3], buttonsUp = new bool[3];
		internal static bool reset;

		// Held axis value plus keys held (w/up, s/down for Vertical; d/right, a/left for Horizontal), in -1..1.
		public static float GetAxis(string axisName) {
			if (reset) return 0;
			axes.TryGetValue(axisName, out float v);
			if (axisName == "Vertical") v += Held("w", "up") - Held("s", "down");
			if (axisName == "Horizontal") v += Held("d", "right") - Held("a", "left");
			return Math.Clamp(v, -1, 1);
		}
		static float Held(string a, string b) => held.Contains(a) || held.Contains(b) ? 1 : 0;
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);
		public static bool GetKeyUp(string name) => !reset && released.Contains(name);
		public static bool GetMouseButtonUp(int button) => !reset && button >= 0 && button < 3 && buttonsUp[button];
		public static bool anyKey => held.Count > 0 || buttons.Any(b => b);
		// For the rest of the frame axes read 0 and key-up / mouse-up read false; held keys and buttons are
		// forgotten, so their release gives no key-up.
		public static void ResetInputAxes() { reset = true; held.Clear(); Array.Clear(buttons); }

		internal static void EndFrame() { released.Clear(); Array.Clear(buttonsUp); reset = false; }
		internal static void Clear() { held.Clear(); axes.Clear(); Array.Clear(buttons); EndFrame(); }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public static class Screen {
		public static int width = 1920, height = 1080;
		public static bool lockCursor, showCursor = true;
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		// Loads at the end of the frame; an unknown level logs an error and loads nothing.
		public static void LoadLevel(string name) => Engine.RequestLoad(Engine.SceneIndex(name, 0));
		public static void LoadLevel(int index) => Engine.RequestLoad(Engine.SceneIndex(null, index));
		public static void Quit() => Engine.QuitRequested = true;
	}

	// String values kept in the file Engine.PlayerPrefsPath, written on each change.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values {
			get {
				if (values != null && loadedFrom == Engine.PlayerPrefsPath) return values;
				values = new Dictionary<string, string>();
				loadedFrom = Engine.PlayerPrefsPath;
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom)) {
						int i = line.IndexOf('=');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}

		static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
			File.WriteAllLines(loadedFrom, values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
	}

	// Files under Resources beside the built assembly: .txt as TextAsset, .png as Texture2D.
	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new();

		public static Object Load(string path) {
			if (loaded.TryGetValue(path, out Object o)) return o;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path), name = Path.GetFileName(path);
			if (File.Exists(file + ".txt")) o = new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			else if (File.Exists(file + ".png")) {
				// PNG header: width and height are big-endian ints at bytes 16 and 20.
				byte[] h = new byte[24];
				using (FileStream s = File.OpenRead(file + ".png")) s.ReadExactly(h);
				o = new Texture2D(h[16] << 24 | h[17] << 16 | h[18] << 8 | h[19], h[20] << 24 | h[21] << 16 | h[22] << 8 | h[23]) { name = name };
			}
			else return null;
			return loaded[path] = o;
		}
	}

	public static class Debug {
		public static void Log(object message) => System.Console.WriteLine(message);
	}
}
