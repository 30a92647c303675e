using System.Linq;
using UnityEngine;
using Xunit;

public class BattleJobTests {
	static TreeHandler Tree(string name) => Play.Get<TreeHandler>(name);
	static GameObject[] Monsters() => GameObject.FindGameObjectsWithTag("Monster");

	/// <summary>Every tree of the level burns: the unlit ones get a firefly, the dark one loses its shadows.</summary>
	internal static void LightAllTrees() {
		foreach (GameObject tree in GameObject.FindGameObjectsWithTag("Tree")) {
			TreeHandler th = tree.GetComponent<TreeHandler>();
			th.Shadows = 0;
			if (th.Fireflies == 0) th.AddFirefly();
		}
	}

	/// <summary>No firefly left: the player has none, Tree 2 gives its last away and the swarm fades (1 s).</summary>
	internal static void PutOutAllLight() {
		Play.Get<FireFliesHandler>("Player").Fireflies = 0;
		Tree("Tree 2").Fireflies = 1;
		Tree("Tree 2").RemoveFirefly();
		Play.Get<FireFliesHandler>("Swarm").Die();
	}

	[Fact]
	public void ADarkTreeAtFullShadowsSendsThreeMonstersThatCorruptAnotherTreeAndFade() {
		Play.Level("level1");
		TreeHandler tree1 = Tree("Tree 1");
		Play.Input("wait 14"); // Tree 4 starts with 3 shadows and gains one every 10 s
		Assert.Equal(4, Tree("Tree 4").Shadows);
		Assert.Empty(Monsters());
		Play.Input("wait 1");
		GameObject[] wave = Monsters();
		Assert.Equal(3, wave.Length);
		Assert.Equal(2, Tree("Tree 4").Shadows);
		// Unlit and nearest, Tree 1 scores lowest in Tree 4's queue.
		Assert.All(wave, m => Assert.Equal("Tree 1", m.GetComponent<MonsterScript>().Target.name));
		for (int i = 0; i < 500 && tree1.Shadows == 0; i++) Play.Input("wait 0.1");
		Assert.Equal(TreeHandler.states.shadow, tree1.state);
		GameObject first = wave.First(m => (m.transform.position - tree1.transform.position).magnitude < 2);
		Play.Input("wait 0.5");
		Assert.InRange(first.GetComponentInChildren<MeshRenderer>().material.GetColor("_Color").a, 0.3f, 0.7f);
		Play.Input("wait 6");
		Assert.Equal(3, tree1.Shadows);
		Assert.All(wave, m => Assert.True(m == null));
	}

	[Fact]
	public void VictoryWhenAllTreesBurnFliesOutToTheNextLevelAndSavesIt() {
		Play.Level("level1");
		LightAllTrees();
		Play.Input("wait 2.1"); // the player's light brightens for 2 s
		Assert.Equal(4f, Play.Get<Light>("Player").intensity);
		Assert.True(Play.Shows("Sieg!"));
		string proceed = GUILib.StyleParser.Instance.GetStyle("Victory.Proceed").Text;
		Assert.False(Play.Shows(proceed));
		Play.Input("key x", "wait 2");
		Assert.True(Play.Shows(proceed));
		Assert.False(Play.Get<FlyOut>("IntroPlayer").animate);
		Play.Input("key x");
		Assert.True(Play.Get<FlyOut>("IntroPlayer").animate);
		Play.Input("wait 5.1");
		Assert.Contains(Engine.Drawn, c => c.Texture == "Black" && c.Rect.width == Screen.width);
		Play.Input("wait 0.5");
		Assert.Equal("pilzlevel", Play.Level());
		Assert.Equal("level1", PlayerPrefs.GetString("Level0"));
	}

	[Fact]
	public void DefeatWhenNoTreeBurnsAndNoFireflyIsLeftGoesBackToStart() {
		Play.Level("level1");
		PutOutAllLight();
		Play.Input("wait 2.1");
		Assert.False(Play.Shows("Niederlage")); // the swarm was still there when Tree 2 went out
		Play.Input("wait 4.6"); // Tree 4's next shadow (at 10 s) checks again; the player's light shrinks for 2 s
		Assert.Equal(0f, Play.Get<Light>("Player").range);
		Assert.True(Play.Shows("Niederlage"));
		Play.Input("wait 2", "key x");
		Assert.Equal("Start", Play.Level());
	}

	[Fact]
	public void TheMinimapShowsTheTreesAroundThePlayerByStateAndTheArrowByAngle() {
		Play.Level("level1");
		string[] Markers() => Engine.Drawn.Where(c => c.Kind == "Label" && c.Texture != null && c.Texture.StartsWith("Tree")).Select(c => c.Texture).ToArray();
		DrawnControl Arrow() => Engine.Drawn.Single(c => c.Texture == "PlayerArrow");
		Assert.Equal(new[] { "TreeNeutral", "TreeFire", "TreeNeutral", "TreeShadow" }, Markers());
		Rect tree1 = Engine.Drawn.First(c => c.Texture == "TreeNeutral").Rect;
		Assert.Equal(1f, Arrow().Matrix[0, 0], 3);
		// Walk to Tree 1 and give it the firefly.
		Play.Input("axis Vertical 1", "wait 3.4", "axis Vertical 0", "axis Fire1 1", "wait 0.2", "axis Fire1 0");
		Assert.Equal(new[] { "TreeFire", "TreeFire", "TreeNeutral", "TreeShadow" }, Markers());
		Assert.Equal(tree1.y - 17 * 0.5f, Engine.Drawn.First(c => c.Texture == "TreeFire").Rect.y, 1);
		Play.Input("axis X 1", "wait 0.2", "axis X 0"); // 90° to the right
		Assert.Equal(1f, Arrow().Matrix[1, 0], 3);
	}

	[Fact]
	public void TheIntroFliesInWithTheLevelNameAndThenGivesBackMinimapAndControls() {
		Play.Start("level1");
		Transform player = GameObject.Find("Player").transform, intro = GameObject.Find("IntroPlayer").transform;
		string name = GUILib.StyleParser.Instance.GetStyle("LevelSelect.L2").Text; // level1 is the third level
		Assert.True(Play.Shows(name));
		Assert.Equal(20f, intro.position.y, 0);
		Assert.DoesNotContain(Engine.Drawn, c => c.Texture == "PlayerArrow");
		Play.Input("axis Vertical 1", "wait 4.5");
		Assert.True(Play.Shows(name));
		Assert.Equal(0f, player.position.z);
		Play.Input("wait 0.6");
		Assert.Equal(1f, intro.position.y, 0);
		Assert.False(Play.Shows(name));
		Assert.Contains(Engine.Drawn, c => c.Texture == "PlayerArrow");
		Assert.True(player.position.z > 0);
	}
}
