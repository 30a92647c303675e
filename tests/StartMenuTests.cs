/*
 * Checks the start menu: selection by keys and mouse, the tree texture that follows the selected
 * choice, quitting by a click, and that Play with no progress opens Story.
 */
using UnityEngine;
using Xunit;

public class StartMenuTests {
	[Fact]
	public void KeysAndMouseMoveTheSelectionAndTheMarkerFollows() {
		Play.Start();
		Assert.True(Play.Control("Spielen").Focused);
		Play.Input("key down");
		Assert.True(Play.Control("Sprache").Focused);
		// One step down gives Position 2 and the StartTree2 texture, so the texture number follows
		// Position.
		Assert.Equal(2, Play.Get<PlayerStartMenu>("Player").Position);
		Assert.Equal("StartTree2", GameObject.FindGameObjectWithTag("Tree").GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
		Play.Get<PlayerStartMenu>("Player").Position = 0; // set from outside: clamped to the first choice
		Play.Input("wait 0.1");
		Assert.Equal("StartTree1", GameObject.FindGameObjectWithTag("Tree").GetComponentInChildren<MeshRenderer>().material.mainTexture.name);
		Play.Input("wait 0.5", "mouse 300 700");
		Assert.True(Play.Control("Beenden").Focused);
		Assert.Equal(1, Play.Get<FireFliesHandler>("FireFlies").Fireflies);
		Play.Input("click 300 700");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void PlayWithNoProgressStartsTheStory() {
		Play.Start();
		Play.Input("key return", "wait 0.1");
		Assert.Equal("Story", Play.Level());
	}
}
