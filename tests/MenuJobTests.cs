/*
 * Drives the menus in two ways: in-process through the Play helpers, and for saving through a
 * separately launched host process. One test checks that saved progress changes the Play menu and
 * its level grid. One switches the language and expects the English texts. One checks that a
 * console command writes progress to a PlayerPrefs file that the next launch reads back.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The Play menu with progress, the language, progress kept over a restart.</summary>
public class MenuJobTests {
	[Fact]
	public void PlayWithProgressOpensContinueLevelSelectAndBack() {
		// Both levels are marked completed before Begin restarts the host, so the menu is built
		// with progress and offers Weiterspielen and Level wählen.
		Play.Start();
		LevelManager.LevelCompleted("tutorial");
		LevelManager.LevelCompleted("pilzlevel");
		Host.Program.Begin();
		// Return enters the Play menu and "key up" moves the focus to Zurück; the waits let each
		// menu transition finish before the next key.
		Play.Input("key return", "wait 0.4", "key up", "wait 0.4");
		Assert.True(Play.Control("Zurück").Focused);
		Assert.True(Play.Shows("Weiterspielen") && Play.Shows("Level wählen"));
		Play.Input("key return", "wait 0.4");
		Assert.True(Play.Control("Spielen").Focused);
		Play.Input("key return", "wait 0.4", "key down", "wait 0.4", "key return", "wait 0.1");
		Assert.True(Play.Control("Tutorial").Focused);
		// Lichtung must draw with the Locked texture, while the Leichter Einstieg label has no
		// texture at all.
		Assert.Equal("Locked", Play.Control("Lichtung").Texture);
		Assert.Null(Play.Control("Leichter Einstieg").Texture);
		// Two steps right from Tutorial reach Pilzwald, the entry for the completed pilzlevel.
		Play.Input("key right", "key right");
		Assert.True(Play.Control("Pilzwald").Focused);
		// Leaving the grid with escape and pressing return must load easylevel, not one of the
		// completed levels.
		Play.Input("key escape", "wait 0.4", "key return", "wait 0.1");
		Assert.Equal("easylevel", Play.Level());
	}

	[Fact]
	public void EnglishReloadsTheStylesAndTheMenuShowsItsTexts() {
		Play.Start();
		Assert.True(Play.Shows("Spielen"));
		// Down reaches Sprache and return opens it, then down and return choose English; the Start
		// scene stays loaded while the texts change.
		Play.Input("key down", "wait 0.4", "key return", "wait 0.4", "key down", "wait 0.4", "key return", "wait 0.1");
		Assert.Equal("Start", Play.Level());
		Assert.True(Play.Control("Play").Focused);
		Assert.True(Play.Shows("Language") && Play.Shows("Quit"));
	}

	[Fact]
	public void CompletedLevelsAreSavedAndReadAtTheNextStart() {
		// A fresh temporary directory serves as the data home, so each run starts without saved
		// progress and the prefs file can be read directly.
		string data = Directory.CreateTempSubdirectory().FullName;
		// The backquote key opens the console, and the typed command must save every level, from
		// Level0=tutorial to Level9=Game.
		RunHost(data, "key backquote", "type cl_allYourBaseAreBelongToUs", "key return");
		string prefs = File.ReadAllText(Path.Combine(data, "UnityGameStandIn", "PlayerPrefs.txt"));
		Assert.Contains("Level0=tutorial", prefs);
		Assert.Contains("Level9=Game", prefs);
		// The second launch uses the same directory, and its "show" output must contain
		// Weiterspielen followed by an asterisk.
		Assert.Contains("\"Weiterspielen\" *", RunHost(data, "key return", "show"));
		Directory.Delete(data, true);
	}

	/// <summary>Runs the built host as its own process with the lines on standard input.</summary>
	static string RunHost(string dataHome, params string[] lines) {
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true
		};
		start.Environment["XDG_DATA_HOME"] = dataHome;
		using (Process host = Process.Start(start)) {
			// Closing standard input after writing all lines signals end of input to the host.
			// ReadToEnd returns once the host closes its output, and WaitForExit follows.
			host.StandardInput.Write(string.Join("\n", lines) + "\n");
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return output;
		}
	}
}
