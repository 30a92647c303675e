using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the host does: the host's scene list and input lines on the engine stand-in, with
/// PlayerPrefs in a temporary file.
/// </summary>
static class Play {
	static Play() {
		Engine.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	}

	/// <summary>Starts the game with no saved progress in German, at the start menu or the named scene.</summary>
	public static void Start(string scene = null) {
		LevelManager.ClearSaveGame();
		Host.Program.Begin();
		if (!string.IsNullOrEmpty(LevelManager.Language)) {
			LevelManager.Language = string.Empty;
			Host.Program.Begin();
		}
		if (scene != null) {
			Engine.LoadScene(scene);
			Engine.Frame();
		}
	}

	/// <summary>Starts a level and waits until its intro has handed the controls over.</summary>
	public static void Level(string scene) {
		Start(scene);
		Engine.Run(5.5f);
	}

	public static void Input(params string[] lines) {
		foreach (string line in lines) {
			Host.Program.Execute(line);
		}
	}

	/// <summary>Whether the last frame drew a control with that text.</summary>
	public static bool Shows(string text) {
		return Engine.Drawn.Any(c => c.Text == text);
	}

	public static DrawnControl Control(string text) {
		return Engine.Drawn.First(c => c.Text == text);
	}

	public static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Level() {
		return Application.loadedLevelName;
	}
}
