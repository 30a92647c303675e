/*
 * Drives level1 through whole scenes. Each test loads it with Play.Level, or with Play.Start in
 * the growth test, then feeds Play.Input steps such as "key escape", "axis Vertical 1" or "wait
 * 1". It then checks what the game changed: time scale, menu focus, positions, firefly and shadow
 * counts, console output and which level is loaded.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>In level1: the pause menu, the console, moving, fireflies, trees generating.</summary>
public class LevelJobTests {
	static TreeHandler Tree(string name) {
		return Play.Get<TreeHandler>(name);
	}

	[Fact]
	public void EscapePausesAndThePauseMenuResumesRestartsAndLeaves() {
		Play.Level("level1");
		Play.Input("key escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Control("Weiter").Focused);
		Play.Input("key escape");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.Shows("Weiter"));
		// Return activates the focused first entry, Weiter, so the menu closes and the time scale
		// is back at 1.
		Play.Input("key escape", "key return");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.Shows("Weiter"));
		// Kept from before the restart: after Neustart (one step down) reloads level1, this object
		// is destroyed, so it reads as false even though the reference remains.
		GameObject player = GameObject.Find("Player");
		Play.Input("key escape", "key down", "key return");
		Assert.Equal("level1", Play.Level());
		Assert.False(player);
		// Up from the first entry lands on Hauptmenü.
		Play.Input("wait 5.5", "key escape", "key up");
		Assert.True(Play.Control("Hauptmenü").Focused);
		Play.Input("key return");
		// Leaving for Start from the paused menu must still put the time scale back to 1, or the
		// next level would stay frozen.
		Assert.Equal("Start", Play.Level());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ConsoleCommandsSetTimeSpeedLevelsAndProgress() {
		Play.Level("level1");
		// Debug.Log writes to System.Console here, so the console's replies are captured in a
		// StringWriter. The finally block puts the old writer back even when an assertion fails.
		TextWriter stdout = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try {
			Play.Input("key backquote", "type cl_setTimeScale 0.5", "key return");
			Assert.Equal(0.5f, Time.timeScale);
			Play.Input("type cl_setPlayerSpeed 12", "key return");
			Assert.Contains("Setting player speed to: 12", output.ToString());
			// A value that does not parse only echoes the command line, with nothing after it, and
			// leaves the speed at 12.
			Play.Input("type cl_setPlayerSpeed abc", "key return");
			Assert.EndsWith("> cl_setPlayerSpeed abc" + System.Environment.NewLine, output.ToString());
			Assert.Equal(12, Play.Get<PlayerControl>("Player").ForwardSpeed);
			Play.Input("type cl_loadLevel level2", "key return");
			Assert.Equal("level2", Play.Level());
			// The backquote is pressed again after each level change because the console is
			// expected to be closed once a level loads.
			Play.Input("key backquote", "type cl_loadLevelNumber 3", "key return");
			Assert.Equal("easylevel", Play.Level());
			// A bad level number and an unknown command each print an error and leave easylevel
			// loaded.
			Play.Input("key backquote", "type cl_loadLevelNumber x", "key return", "type cl_nothing", "key return");
			Assert.Equal("easylevel", Play.Level());
			Assert.Contains("> cl_loadLevelNumber x" + System.Environment.NewLine + "Error: ", output.ToString());
			Assert.Contains("Error: Unknown command 'cl_nothing'", output.ToString());
			// The cheat goes back to Start and unlocks every level, Game included.
			// cl_clearSaveGame then locks them again.
			Play.Input("type cl_allYourBaseAreBelongToUs", "key return");
			Assert.Equal("Start", Play.Level());
			Assert.True(LevelManager.CanAccessLevel("Game"));
			Play.Input("key backquote", "type cl_clearSaveGame", "key return");
			Assert.Equal("Start", Play.Level());
			Assert.False(LevelManager.CanAccessLevel("easylevel"));
		}
		finally {
			System.Console.SetOut(stdout);
		}
	}

	[Fact]
	public void ThePlayerMovesAndTurnsAndTheCameraFollowsBehind() {
		Play.Level("level1");
		Transform player = GameObject.Find("Player").transform;
		Play.Input("axis Vertical 1", "wait 1", "axis Vertical 0");
		// About 5 units per second: one second of full Vertical ends near z = 5.
		Assert.Equal(5, player.position.z, 0.2f);
		Play.Input("axis X 1", "wait 0.2", "axis X 0");
		// Full X for 0.2 s turns 90°, so the turn rate is about 450° per second.
		Assert.Equal(90, player.eulerAngles.y, 1f);
		// After the turn, forward is +x. The extra 2 s let the camera settle 10 units behind the
		// player.
		Play.Input("axis Vertical 1", "wait 1", "axis Vertical 0", "wait 2");
		Assert.Equal(5, player.position.x, 0.2f);
		Vector3 behind = player.position - player.forward * 10;
		Assert.Equal(behind.x, Camera.main.transform.position.x, 0.5f);
		Assert.Equal(behind.z, Camera.main.transform.position.z, 0.5f);
	}

	[Fact]
	public void FirefliesGoToATreeAndComeBackFromLitTreesAndTheSwarm() {
		Play.Level("level1");
		FireFliesHandler player = Play.Get<FireFliesHandler>("Player");
		// 3.4 s at about 5 units per second brings the player near Tree 1, and Fire1 sends the
		// firefly there. The shot is then between z 17.1 and 19.9.
		Play.Input("axis Vertical 1", "wait 3.4", "axis Vertical 0", "axis Fire1 1", "wait 0.2", "axis Fire1 0");
		TreeHandler tree = Tree("Tree 1");
		Assert.Equal(new[] { 0, 1 }, new[] { player.Fireflies, tree.Fireflies });
		Assert.Equal(TreeHandler.states.fire, tree.state);
		Assert.Equal(3, tree.GetComponentInChildren<Light>().range);
		Assert.Equal("TreeLight1", tree.GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
		Assert.InRange(Play.Get<ShotScript>("Shot(Clone)").transform.position.z, 17.1f, 19.9f);
		// Fire2 calls the firefly back from the lit tree, which turns neutral again.
		Play.Input("axis Fire2 1", "wait 0.2", "axis Fire2 0");
		Assert.Equal(new[] { 1, 0 }, new[] { player.Fireflies, tree.Fireflies });
		Assert.Equal("TreeNeutral", tree.GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
		Play.Input("axis X -1", "wait 0.2", "axis X 0", "axis Vertical 1", "wait 2", "axis Vertical 0",
			"axis X -1", "wait 0.2", "axis X 0", "axis Vertical 1", "wait 3.4", "axis Vertical 0",
			"axis Fire2 1", "wait 0.5");
		Assert.Equal(2, player.Fireflies);
		// Alpha halfway between 0.2 and 0.8 means the swarm is fading after giving its firefly.
		Assert.InRange(GameObject.Find("SwarmMesh").GetComponent<MeshRenderer>().material.GetColor("_TintColor").a, 0.2f, 0.8f);
		Play.Input("wait 2", "axis Fire2 0"); // still taking after the swarm has faded
		Assert.Null(GameObject.Find("Swarm"));
		Assert.Equal(2, player.Fireflies);
	}

	[Fact]
	public void ALitTreeGrowsFirefliesAndADarkTreeShadows() {
		Play.Start("level1");
		Play.Input("wait 9.5");
		// Tree 2 gains a firefly and Tree 4 a shadow between 9.5 s and 10.5 s. Unlit Tree 1 gains
		// nothing.
		Assert.Equal(new[] { 3, 3 }, new[] { Tree("Tree 2").Fireflies, Tree("Tree 4").Shadows });
		Play.Input("wait 1");
		Assert.Equal(new[] { 4, 4 }, new[] { Tree("Tree 2").Fireflies, Tree("Tree 4").Shadows });
		Assert.Equal(0, Tree("Tree 1").Fireflies);
	}
}
