/*
 * Each test resets progress through Play.Start. Most then load a scene and look up components by
 * object name, so the results depend on that scene's layout. Two nested helpers support the tests:
 * an empty overlay used to draw elements, and a command container that records what its command
 * receives.
 */
using System.Collections.Generic;
using System.Linq;
using GUILib;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: level order and saving, trees, firefly partners, the monsters' queue,
/// victory checks, the level grid, styles, console commands and GUILib's change event and image copy.
/// </summary>
public class RuleTests {
	/// <summary>
	/// An overlay with no elements of its own, used to draw elements that a test adds.
	/// </summary>
	class Layer : AOverlay { }

	class Commands : ACommandContainer {
		public List<string> Got = new List<string>();
		/// <summary>
		/// Registers t_echo in the container's dictionary; each call appends the text it receives,
		/// so a test can read exactly what the command got.
		/// </summary>
		public Commands() { ContainerDictionary.Add("t_echo", s => Got.Add(s)); }
	}

	static TreeHandler tree(string name) {
		return Play.Get<TreeHandler>(name);
	}

	/// <summary>
	/// One frame after LoadScene lets the new scene's objects come up before a test reads them.
	/// </summary>
	static void load(string scene) {
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	[Fact]
	public void LevelsUnlockInOrderAndTheSavedListStaysUnique() {
		Play.Start();
		Assert.True(LevelManager.CanAccessLevel("tutorial"));
		Assert.False(LevelManager.CanAccessLevel("easylevel"));
		Assert.False(LevelManager.CanAccessLevel("nolevel"));
		LevelManager.LevelCompleted("tutorial");
		// Duplicates and unknown names must not count: these three calls leave a count of one, and
		// only tutorial is written, as Level0.
		LevelManager.LevelCompleted("tutorial");
		LevelManager.LevelCompleted("nolevel");
		Assert.Equal(1, LevelManager.GetCompletedLevelCount());
		Assert.Equal("tutorial", PlayerPrefs.GetString("Level0"));
		// Completing tutorial opens easylevel but not level1, so each level needs the one before
		// it.
		Assert.True(LevelManager.CanAccessLevel("easylevel"));
		Assert.False(LevelManager.CanAccessLevel("level1"));
		// Saving every level writes keys up to Level9, and ClearSaveGame must remove both the
		// first and the last key.
		LevelManager.AllYourBaseAreBelongToUs();
		LevelManager.ClearSaveGame();
		Assert.False(PlayerPrefs.HasKey("Level0"));
		Assert.False(PlayerPrefs.HasKey("Level9"));
	}

	[Fact]
	public void NextAndContinueFollowTheListAndStopAtLocks() {
		Play.Start("easylevel");
		// easylevel is not completed yet, so next falls back to Start.
		LevelManager.LoadNextLevel();
		Engine.Frame();
		Assert.Equal("Start", Play.Level());
		LevelManager.LevelCompleted("easylevel");
		load("easylevel");
		LevelManager.LoadNextLevel();
		Engine.Frame();
		Assert.Equal("level1", Play.Level());
		// With tutorial not completed, continue loads Story; once every level is saved it loads
		// Game, and next from Game returns to Start.
		LevelManager.ContinueLevel();
		Engine.Frame();
		Assert.Equal("Story", Play.Level());
		LevelManager.AllYourBaseAreBelongToUs();
		LevelManager.ContinueLevel();
		Engine.Frame();
		Assert.Equal("Game", Play.Level());
		LevelManager.LoadNextLevel();
		Engine.Frame();
		Assert.Equal("Start", Play.Level());
	}

	[Fact]
	public void FirefliesAndShadowsCancelAndSetTheTreesState() {
		Play.Start("level1");
		TreeHandler dark = tree("Tree 4"), lit = tree("Tree 2");
		// A firefly on a shadowed tree cancels a shadow: Tree 4 is left with 0 fireflies and 2
		// shadows. Likewise, a shadow on the lit Tree 2 leaves 2 fireflies and no shadow.
		Assert.True(dark.AddFirefly());
		Assert.Equal(new[] { 0, 2 }, new[] { dark.Fireflies, dark.Shadows });
		Assert.Equal(TreeHandler.states.shadow, dark.state);
		Assert.Equal("TreeDark2", dark.GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
		Assert.True(lit.AddShadow());
		Assert.Equal(new[] { 2, 0 }, new[] { lit.Fireflies, lit.Shadows });
		Assert.Equal(6, lit.GetComponentInChildren<Light>().range);
		Assert.True(lit.RemoveFirefly() && lit.RemoveFirefly());
		// Removing a firefly from an empty tree fails, and the tree ends neutral with the neutral
		// texture.
		Assert.False(lit.RemoveFirefly());
		Assert.Equal(TreeHandler.states.neutral, lit.state);
		Assert.Equal("TreeNeutral", lit.GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
		// A tree at its maximum refuses another firefly.
		lit.Fireflies = lit.MaxFireflies;
		Assert.False(lit.AddFirefly());
	}

	[Fact]
	public void AFullPartnerKeepsThePlayersFireflies() {
		Play.Level("level1");
		FireFliesHandler player = Play.Get<FireFliesHandler>("Player");
		// The player starts with no fireflies to give.
		Assert.False(player.RemoveFirefly());
		tree("Tree 1").Fireflies = 5;
		Play.Input("axis Vertical 1", "wait 3.5", "axis Vertical 0", "axis Fire1 1", "wait 0.2", "axis Fire1 0");
		// With Tree 1 at 5, giving leaves the player with one firefly and the tree still at 5, and
		// the swarm refuses a firefly as well.
		Assert.Equal(1, player.Fireflies);
		Assert.Equal(5, tree("Tree 1").Fireflies);
		Assert.False(GameObject.Find("Swarm").GetComponent<FireFliesHandler>().AddFirefly());
	}

	[Fact]
	public void TheQueuePicksTheLowestScoreAndSkipsItsOwnTree() {
		Play.Start("level1");
		PriorityQueue queue = Play.Get<PriorityQueue>("Tree 4");
		// Tree 4's queue must head with Tree 1, never with Tree 4 itself; once Tree 1 holds three
		// fireflies, Tree 3 takes the head.
		queue.UpdateQueue();
		Assert.Equal("Tree 1", queue.Head.name);
		tree("Tree 1").Fireflies = 3;
		queue.UpdateQueue();
		Assert.Equal("Tree 3", queue.Head.name);
	}

	[Fact]
	public void VictoryWaitsWhileATreeIsNotLit() {
		Play.Start("level1");
		GameLoop loop = Camera.main.GetComponent<GameLoop>();
		// While Tree 4 is dark, Tree 1 keeps a GenerateTime of 10; after Tree 4 is cleared,
		// victory checks are on and the time drops to 6.
		loop.CheckVictory();
		Assert.Equal(10, tree("Tree 1").GenerateTime);
		TreeHandler dark = tree("Tree 4");
		// Loops until RemoveShadow fails, which clears every shadow on Tree 4.
		while (dark.RemoveShadow()) { }
		Assert.True(loop.CheckVictories);
		Assert.Equal(6, tree("Tree 1").GenerateTime);
	}

	[Fact]
	public void TheGridGoesBackFromTheFirstLevelAndBackReturnsToThePlayMenu() {
		Play.Start();
		LevelManager.LevelCompleted("tutorial");
		Host.Program.Begin();
		// Enters the Play menu, opens the grid and presses up, which must still leave Tutorial
		// focused.
		Play.Input("key return", "wait 0.4", "key down", "wait 0.4", "key return", "key up", "wait 0.1");
		Assert.True(Play.Control("Tutorial").Focused);
		// Left from the first entry goes to Zurück, and down from Zurück stays there.
		Play.Input("key left");
		Assert.True(Play.Control("Zurück").Focused);
		Play.Input("key down");
		Assert.True(Play.Control("Zurück").Focused);
		// Return on Zurück goes back to the Play menu, so the grid is no longer drawn.
		Play.Input("key return", "wait 0.1");
		Assert.True(Play.Shows("Weiterspielen"));
		Assert.False(Play.Shows("Tutorial"));
	}

	[Fact]
	public void LaterStyleFilesOverrideValuesAndANewLoadReplaces() {
		Play.Start();
		// Loading the English file after the default gives Play for Start.Start. Loading only the
		// default again brings Spielen back, so each InitFiles replaces what was loaded before.
		StyleParser.Instance.InitFiles(new List<string> { "UI/Styles/Default", "UI/Styles/EngDefault" });
		Style start = StyleParser.Instance.GetStyle("Start.Start");
		Assert.Equal("Play", start.Text);
		Assert.Equal(400, start.Top);
		StyleParser.Instance.InitFiles(new List<string> { "UI/Styles/Default" });
		Assert.Equal("Spielen", StyleParser.Instance.GetStyle("Start.Start").Text);
		// An unknown style still returns an object, with a null Text and a null Top.
		Style unknown = StyleParser.Instance.GetStyle("No.Such");
		Assert.Null(unknown.Text);
		Assert.Null(unknown.Top);
	}

	[Fact]
	public void ACommandGetsTheRestOfItsLineUntilItsContainerLeaves() {
		Play.Start();
		Commands commands = new Commands();
		ConsoleCommandRegistry.Instance.Register(commands);
		// Two spaces follow the name and one trails the line; the command must receive the trimmed
		// text "a b".
		Play.Input("key backquote", "type t_echo  a b ", "key return");
		ConsoleCommandRegistry.Instance.UnRegister(commands);
		// After UnRegister the name is unknown, so the console draws an error instead of calling
		// the command.
		Play.Input("type t_echo c", "key return", "wait 0.1");
		Assert.Equal(new[] { "a b" }, commands.Got);
		Assert.Contains(Engine.Drawn, c => c.Text == "Error: Unknown command 't_echo'");
	}

	[Fact]
	public void EditBoxChangedKeepsEveryHandler() {
		EditBox box = new EditBox();
		int first = 0, second = 0;
		// The first handler is kept in a variable so that exactly that delegate can be removed.
		// first counts one call and second counts both calls.
		OnChangeDelegate one = src => first++;
		box.Changed += one;
		box.Changed += src => second++;
		box.OnChange();
		box.Changed -= one;
		box.OnChange();
		Assert.Equal(new[] { 1, 2 }, new[] { first, second });
	}

	[Fact]
	public void ExtendedImageClampsAlphaAndItsCopyDrawsInItsColour() {
		Play.Start("sandbox");
		ExtendedImage image = new ExtendedImage();
		image.ElementStyle.Background = Resources.Load("UI/Textures/PlayerArrow") as Texture2D;
		image.Width = image.Height = 10;
		image.SetColor(new Color(1, 0, 0));
		// Alpha is clamped to 0..1: 1.5 reads back as 1 and -0.2 as 0.
		image.Alpha = 1.5f;
		Assert.Equal(1, image.Alpha);
		image.Alpha = -0.2f;
		Assert.Equal(0, image.Alpha);
		image.Alpha = 0.5f;
		Layer layer = new Layer();
		layer.AddElement(image);
		// The clone sits beside the original, and both must draw red at alpha 0.5, so the copy
		// keeps both colour and alpha.
		layer.AddElement((ExtendedImage)image.Clone());
		OverlayManager.Instance.AddOverlay(layer);
		Engine.Frame();
		Color[] drawn = Engine.Drawn.Where(c => c.Texture == "PlayerArrow").Select(c => c.Color).ToArray();
		Assert.Equal(new[] { new Color(1, 0, 0, 0.5f), new Color(1, 0, 0, 0.5f) }, drawn);
	}
}
