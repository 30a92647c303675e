/*
 * Plays whole scenes frame by frame through Play.Input, then checks what was drawn or where
 * objects are. It covers the tutorial's prompts up to victory, the story and credits cards, the
 * sandbox info text, the player model's animations and motion, and GUILib controls in a test
 * overlay. Texts are compared through StyleParser styles, so they follow the loaded language. The
 * wait times fit the scenes' speeds and timers, so changing either shifts the state an assertion
 * sees.
 */
using System.Linq;
using GUILib;
using UnityEngine;
using Xunit;

public class SceneJobTests {
	/// <summary>
	/// Reads the style's text, then checks whether any control with that text was drawn in the last
	/// frame.
	/// </summary>
	static bool ShowsStyle(string style) => Play.Shows(StyleParser.Instance.GetStyle(style).Text);

	/// <summary>The story or credits card on show at the hover spot.</summary>
	static GameObject CardInFront() {
		Vector3 hover = GameObject.Find("HoverCard").transform.position;
		// Exactly one existing card among Card0 to Card7 must sit at HoverCard's position; Single
		// throws if none or several do.
		return Enumerable.Range(0, 8).Select(i => GameObject.Find("Card" + i)).Single(c => c != null && c.transform.position == hover);
	}

	static string Text(GameObject card) => card.GetComponentInChildren<TextMesh>().text;

	/// <summary>Plays the loaded tutorial's steps up to the monsters' attack.</summary>
	static void TutorialToTheAttack() {
		TreeHandler tree2 = Play.Get<TreeHandler>("Tree 2");
		Assert.True(ShowsStyle("Tutorial.WASD"));
		// A short move forwards and then sideways passes the WASD step; swinging the X axis both
		// ways passes the CAM step.
		Play.Input("axis Vertical 1", "wait 0.1", "axis Vertical 0", "axis Horizontal 1", "wait 0.1", "axis Horizontal 0", "wait 0.1");
		Assert.True(ShowsStyle("Tutorial.CAM"));
		Play.Input("axis X 1", "wait 0.3", "axis X -1", "wait 0.3", "axis X 0", "wait 0.1");
		Assert.True(ShowsStyle("Tutorial.MOVE"));
		Play.Input("axis Vertical 1", "wait 3.2", "axis Vertical 0", "wait 0.1"); // to Tree 2, ahead
		Assert.True(ShowsStyle("Tutorial.COLLECT"));
		Play.Input("axis Fire2 1", "wait 2.5", "axis Fire2 0"); // take three
		Assert.Equal(2, tree2.Fireflies);
		Assert.True(ShowsStyle("Tutorial.MINIMAP"));
		Play.Input("axis Horizontal 1", "wait 3.9", "axis Horizontal 0", "axis Vertical -1", "wait 5.2", "axis Vertical 0"); // to Tree 1
		Assert.True(ShowsStyle("Tutorial.RELEASE"));
		Play.Input("axis Fire1 1", "wait 2.5", "axis Fire1 0", "wait 1"); // give three
		Assert.True(ShowsStyle("Tutorial.ATTACK"));
	}

	[Fact]
	public void TheTutorialLeadsThroughItsStepsToVictory() {
		Play.Level("tutorial");
		TreeHandler tree1 = Play.Get<TreeHandler>("Tree 1");
		TutorialToTheAttack();
		Play.Input("wait 8"); // the monsters reach Tree 1, put out its light and fade
		Assert.Empty(GameObject.FindGameObjectsWithTag("Monster"));
		// After the attack no Monster-tagged object remains and Tree 1 is empty; 5.5 s later it
		// has generated one firefly.
		Assert.Equal(0, tree1.Fireflies);
		Assert.True(ShowsStyle("Tutorial.GENERATE"));
		Play.Input("wait 5.5");
		Assert.Equal(1, tree1.Fireflies);
		Assert.True(ShowsStyle("Tutorial.COUNTER"));
		Play.Input("wait 3.5"); // Tree 2 stays lit: victory
		Assert.True(ShowsStyle("Victory"));

		Play.Level("tutorial"); // Fiend 3 falls first, within 6 s of the attack
		// With Fiend 3 moved to (23, 0, 0), the prompts come sooner: GENERATE after 3 s and
		// COUNTER within 6 s more.
		GameObject.Find("Fiend 3").transform.position = new Vector3(23, 0, 0);
		TutorialToTheAttack();
		Play.Input("wait 3");
		Assert.True(ShowsStyle("Tutorial.GENERATE"));
		Play.Input("wait 6");
		Assert.True(ShowsStyle("Tutorial.COUNTER"));
	}

	[Fact]
	public void StoryCardsAdvanceByKeyThenTheTutorialCreditsCardsThenTheStartMenu() {
		Play.Start("Story");
		Play.Input("wait 1.1", "key x", "wait 0.5"); // too early to advance
		Assert.Equal(StyleParser.Instance.GetStyle("Story.CARD0").Text, Text(CardInFront()));
		for (int i = 1; i < 5; i++) {
			// Each card waits a second before the key press, then gets 1.1 s to reach the hover
			// spot; one more press after CARD4 loads tutorial.
			Play.Input("wait 1", "key x", "wait 1.1");
			Assert.Equal(StyleParser.Instance.GetStyle("Story.CARD" + i).Text, Text(CardInFront()));
		}
		Play.Input("wait 1", "key x", "wait 1.1");
		Assert.Equal("tutorial", Play.Level());

		Play.Start("Credits");
		Play.Input("wait 2");
		// The credits open on the WIN card without a key press.
		Assert.Equal(StyleParser.Instance.GetStyle("Credits.WIN").Text, Text(CardInFront()));
		Play.Input("wait 4"); // a card every 4 s
		Assert.Equal("Card1", CardInFront().name);
		Play.Input("wait 28");
		// After the remaining cards the scene returns to Start, and Level0 holds Credits, so
		// reaching the credits is saved as progress.
		Assert.Equal("Start", Play.Level());
		Assert.Equal("Credits", PlayerPrefs.GetString("Level0"));
	}

	[Fact]
	public void TheSandboxShowsItsInfoText() {
		Play.Start("sandbox");
		Assert.True(ShowsStyle("SandboxLayer.Info"));
	}

	[Fact]
	public void ThePlayerFlapsBobsFacesTheCameraLoopsOnVictoryAndLosesOnDefeat() {
		Play.Level("level1");
		Animation animation = Play.Get<Animation>("PlayerModel");
		Transform glow = GameObject.Find("Glow").transform;
		// While flying the model plays flap wings, and over 0.2 s its local position changes but
		// stays within 0.03 of zero on y.
		Assert.Equal("flap wings", animation.playing);
		Vector3 bob = animation.transform.localPosition;
		Play.Input("wait 0.2");
		Assert.NotEqual(bob, animation.transform.localPosition);
		Assert.InRange(animation.transform.localPosition.y, -0.03f, 0.03f);
		GameObject bobbing = new GameObject("Bobbing");
		bobbing.transform.localPosition = new Vector3(1, 2, 3);
		// A new object with Bob and BobSide off must stay within 0.03 of its starting position.
		bobbing.AddComponent<Bob>().BobSide = false;
		Play.Input("wait 1");
		Assert.InRange((bobbing.transform.localPosition - new Vector3(1, 2, 3)).magnitude, 0f, 0.03f); // bobs around its start
		Assert.InRange((glow.forward - (Camera.main.transform.position - glow.position).normalized).magnitude, 0f, 0.01f); // a frame behind the camera
		// Lighting every tree switches the model to looping; in the second run, putting out all
		// light switches it to lose.
		BattleJobTests.LightAllTrees();
		Play.Input("wait 0.1");
		Assert.Equal("looping", animation.playing);

		Play.Level("level1");
		animation = Play.Get<Animation>("PlayerModel");
		BattleJobTests.PutOutAllLight();
		Play.Input("wait 4.7"); // lost when Tree 4 gains its next shadow, at 10 s
		Assert.Equal("lose", animation.playing);
	}

	/// <summary>
	/// An overlay holding one of each GUILib control at fixed rectangles, so the test's mouse
	/// coordinates hit known elements.
	/// </summary>
	class Controls : AOverlay {
		public int Clicks, Changes;
		public Label Label = new Label { Text = "label", Left = 10, Top = 10, Width = 100, Height = 30 };
		public Button Button = new Button { Text = "button", Left = 10, Top = 50, Width = 100, Height = 30 };
		public Box Box = new Box { Left = 200, Top = 100, Width = 300, Height = 200 };
		public EditBox Edit = new EditBox { Left = 10, Top = 10, Width = 200, Height = 30 };
		public EditBox Password = new EditBox { Left = 10, Top = 50, Width = 200, Height = 30, Masked = true };
		public ExtendedImage Image = new ExtendedImage { Left = 600, Top = 100, Width = 40, Height = 20, Angle = 90, Alpha = 0.5f };
		public DragElement Drag = new DragElement(new Label { Text = "dragged", Width = 50, Height = 20 });

		public Controls() {
			Button.Click += src => Clicks++;
			Edit.Changed += src => Changes++;
			// Edit and Password draw offset by the Box's position: Edit's (10, 10) becomes (210,
			// 110).
			Box.AddElement(Edit);
			Box.AddElement(Password);
			// This style draws the PlayerArrow texture, which the test later uses to find the
			// image.
			Image.ElementStyle = StyleParser.Instance.GetStyle("MiniMap.PlayerIndicator");
			Image.SetColor(new Color(1, 0, 0, 1));
			// The dragged label draws at the mouse position plus this offset: a mouse at (700,
			// 400) gives (710, 395).
			Drag.Settings.MouseOffset = new Vector2(10, -5);
			// Drag is left out of the element list and is drawn by DrawGUI after the other
			// elements.
			foreach (IElement e in new IElement[] { Label, Button, Box, Image }) AddElement(e);
		}

		public override void DrawGUI() {
			base.DrawGUI();
			Drag.DrawGUI();
		}
	}

	[Fact]
	public void GuiLibControlsDrawAndTakeMouseAndKeys() {
		Play.Start("sandbox");
		Controls ui = new Controls();
		OverlayManager.Instance.AddOverlay(ui);
		// The click at (50, 65) hits the button, and (50, 100) lies outside it, so Clicks must
		// stay at one. The clicks at (300, 125) and (300, 165) fall inside Edit at 210..410 by
		// 110..140 and inside Password below it.
		Play.Input("click 50 65", "click 50 100", "click 300 125", "type abc", "key backspace", "click 300 165", "type pw", "mouse 700 400");
		Assert.True(Play.Shows("label"));
		Assert.Equal(1, ui.Clicks);
		Assert.Equal("ab", ui.Edit.Text);
		Assert.Equal(4, ui.Changes); // a, b, c and the backspace
		Assert.Equal(new Rect(210, 110, 200, 30), Play.Control("ab").Rect);
		Assert.Equal("pw", ui.Password.Text);
		Assert.Equal("PasswordField", Play.Control("**").Kind);
		Assert.True(((EditBox)ui.Password.Clone()).Masked);
		Assert.Equal(new Rect(710, 395, 50, 20), Play.Control("dragged").Rect);
		DrawnControl image = Engine.Drawn.Single(c => c.Texture == "PlayerArrow");
		Assert.Equal(new Color(1, 0, 0, 0.5f), image.Color);
		// For a 90° turn about (cx, cy), entry [1,0] is sin 90° = 1 and the x translation is cx +
		// cy. The image's centre is 600 + 40/2 = 620 and 100 + 20/2 = 110, which gives 730.
		Assert.Equal(1f, image.Matrix[1, 0], 3); // 90° around its centre (620, 110)
		Assert.Equal(620f + 110f, image.Matrix[0, 3], 2);
		// The dragged label stays white, unaffected by the image's red.
		Assert.Equal(Color.white, Play.Control("dragged").Color);
	}
}
