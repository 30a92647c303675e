/*
 * Defines the game's scenes for the Engine. Program sets Engine.Scenes to Names and
 * Engine.BuildScene to Build, so a scene index picks a name here and Build fills that scene with
 * objects. Every build starts with a tagged camera carrying GameLoop. It then adds the start menu,
 * a row of cards, nothing for sandbox, or the shared level layout. The game's scripts find these
 * objects by name and tag, so renaming or retagging one changes what they find. Shot and fiend
 * objects are registered as prefabs and also handed to the scripts that spawn them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host {
	/// <summary>
	/// The game's scenes in build order, each built in code with only what the scripts look up.
	/// </summary>
	public static class Scenes {
		/// <summary>
		/// A name's position in the list is its scene number, so Start is 0, the scene Begin loads.
		/// Every name without its own case in Build, from tutorial to BrokenFence and Game, gets
		/// the level layout.
		/// </summary>
		public static readonly List<string> Names = new List<string> {
			"Start", "Story", "tutorial", "easylevel", "level1", "pilzlevel", "level2",
			"RoundLevel", "stonehenge", "BrokenFence", "Credits", "Game", "sandbox"
		};

		public static void Build(string name) {
			// Every scene gets this camera. Level scenes also get a SmoothFollow on it.
			GameObject cam = Obj("Main Camera", "MainCamera", new Vector3(0, 5, -10), null);
			cam.AddComponent<Camera>();
			GameLoop loop = cam.AddComponent<GameLoop>();
			switch (name) {
				case "Start": BuildStart(); break;
				case "Story": new GameObject("Story").AddComponent<StoryScript>().Textures = BuildCards(5); break;
				case "Credits": new GameObject("Credits").AddComponent<CreditsScript>().Textures = BuildCards(8); break;
				case "sandbox": break;
				default:
					// Only level scenes turn on the mini map.
					loop.HasMiniMap = true;
					// Only the exact name "tutorial" gets the tutorial variant.
					BuildLevel(cam, name == "tutorial");
					break;
			}
		}

		/// <summary>A new object with a tag, a world position and an optional parent.</summary>
		static GameObject Obj(string name, string tag, Vector3 pos, GameObject parent) {
			GameObject go = new GameObject(name);
			// A null tag leaves the object's default tag.
			if (tag != null) go.tag = tag;
			if (parent != null) go.transform.parent = parent.transform;
			// The position is set after parenting, so pos is always a world position.
			go.transform.position = pos;
			return go;
		}

		static Texture2D Tex(string name) {
			// The textures are blank 64x64 placeholders told apart only by name, which Show prints
			// as tex=.
			return new Texture2D(64, 64) { name = name };
		}

		static Texture[] Texs(string prefix, int from, int count) {
			Texture[] t = new Texture[count];
			// Numbering starts at from: Texs("TreeLight", 1, 3) gives TreeLight1, TreeLight2 and
			// TreeLight3.
			for (int i = 0; i < count; i++) t[i] = Tex(prefix + (from + i));
			return t;
		}

		static void BuildStart() {
			GameObject player = Obj("Player", "Player", new Vector3(-3, 0, 0), null);
			PlayerStartMenu menu = player.AddComponent<PlayerStartMenu>();
			menu.Texture1 = Tex("StartTree1");
			menu.Texture2 = Tex("StartTree2");
			menu.Texture3 = Tex("StartTree3");
			menu.MenuPosition1Y = 2;
			menu.MenuPosition2Y = 1;
			GameObject flies = Obj("FireFlies", null, player.transform.position, player);
			flies.AddComponent<Light>();
			flies.AddComponent<ParticleEmitter>();
			// Four textures, Fireflies0 to Fireflies3.
			flies.AddComponent<FireFliesHandler>().Textures = Texs("Fireflies", 0, 4);
			GameObject tree = Obj("Tree", "Tree", new Vector3(3, 0, 0), null);
			Obj("TreeMesh", null, tree.transform.position, tree).AddComponent<MeshRenderer>();
		}

		/// <summary>Card0.., each with its text child `Story text`N, and the two cards giving the way points.</summary>
		static Texture[] BuildCards(int count) {
			for (int i = 0; i < count; i++) {
				// The cards form a row centred on x = 0, two units apart: for 5 cards, x is -4,
				// -2, 0, 2 and 4.
				GameObject card = Obj("Card" + i, null, new Vector3(-count + 2 * i + 1, -3, 5), null);
				card.AddComponent<MeshRenderer>().enabled = false; // the scripts show the current card
				GameObject text = Obj("Story text" + i, null, card.transform.position, card);
				text.AddComponent<MeshRenderer>();
				text.AddComponent<TextMesh>();
			}
			Obj("BackgroundCard", null, new Vector3(0, 0, 30), null).AddComponent<MeshRenderer>();
			Obj("HoverCard", null, new Vector3(0, 0, -4), null).AddComponent<MeshRenderer>();
			// One texture per card, Card0 upward, which Build gives to the story or credits
			// script.
			return Texs("Card", 0, count);
		}

		/// <summary>
		/// One layout for every level; the tutorial gets its two trees, its monsters and the tutorial
		/// variants of the player's scripts.
		/// </summary>
		static void BuildLevel(GameObject cam, bool tutorial) {
			GameObject player = Obj("Player", "Player", Vector3.zero, null);
			player.AddComponent<CharacterController>().radius = 1;
			FireFliesHandler flies;
			if (tutorial) {
				player.AddComponent<PlayerControlTutorial>();
				// The tutorial handler keeps its own starting count. The normal level starts the
				// player with one firefly.
				flies = player.AddComponent<FireFliesHandlerTutorial>();
				player.AddComponent<TutorialScript>();
			}
			else {
				player.AddComponent<PlayerControl>();
				flies = player.AddComponent<FireFliesHandler>();
				flies.Fireflies = 1;
			}
			// One texture for each count from 0 to MaxFireflies, so index Fireflies can always
			// pick one.
			flies.Textures = Texs("Fireflies", 0, flies.MaxFireflies + 1);
			GameObject shot = new GameObject("Shot");
			shot.AddComponent<ShotScript>();
			shot.AddComponent<ParticleEmitter>();
			// The same Shot prefab goes to the player's handler and, in normal levels, to the
			// swarm's.
			Engine.Prefab(shot);
			flies.shot = shot;
			player.AddComponent<Light>();
			player.AddComponent<ParticleEmitter>();
			player.AddComponent<ParticleRenderer>();
			player.AddComponent<VictoryScript>();
			GameObject model = Obj("PlayerModel", null, Vector3.zero, player);
			model.AddComponent<MeshRenderer>();
			model.AddComponent<Animation>();
			model.AddComponent<AnimationScript>().fullAnim = new AnimationClip { name = "fullAnim", frameRate = 30, length = 5 };
			model.AddComponent<Bob>();
			Obj("Glow", "Glow", Vector3.zero, player).AddComponent<FaceCamera>();
			cam.AddComponent<SmoothFollow>().target = player.transform;

			// A template fiend, registered as a prefab and handed to every tree as its fiend.
			GameObject fiend = new GameObject("Fiend");
			fiend.tag = "Monster";
			fiend.AddComponent<MonsterScript>();
			fiend.AddComponent<SphereCollider>().radius = 1;
			Obj("FiendMesh", null, Vector3.zero, fiend).AddComponent<MeshRenderer>();
			Obj("FiendShadow", null, Vector3.zero, fiend).AddComponent<Projector>();
			Engine.Prefab(fiend);

			if (tutorial) {
				// Tree 1 starts neutral and is the monsters' target. Tree 2 starts in fire with 5
				// fireflies. Neither tree takes part in victory.
				GameObject tree1 = Tree("Tree 1", new Vector3(20, 0, 0), fiend, 0, 0, false, false);
				Tree("Tree 2", new Vector3(0, 0, 20), fiend, 5, 0, false, false);
				Vector3[] at = { new Vector3(28, 0, 0), new Vector3(26, 0, 6), new Vector3(26, 0, -6) };
				for (int i = 0; i < 3; i++) {
					// Three monsters beside Tree 1, between x = 26 and 28, all targeting it, with
					// their meshes hidden.
					GameObject m = Obj("Fiend " + (i + 1), "Monster", at[i], null);
					m.AddComponent<MonsterScript>().Target = tree1;
					m.AddComponent<SphereCollider>().radius = 1;
					Obj("FiendMesh", null, at[i], m).AddComponent<MeshRenderer>().enabled = false;
					Obj("FiendShadow", null, at[i], m).AddComponent<Projector>();
				}
				// The attack camera starts disabled. It and the regeneration position both face
				// Tree 1.
				GameObject attack = Obj("Attack Camera", "Attack Camera", new Vector3(20, 8, -12), null);
				attack.AddComponent<Camera>().enabled = false;
				attack.transform.LookAt(tree1.transform.position);
				Obj("CameraTreeRegenerationPosition", null, new Vector3(20, 6, -10), null).transform.LookAt(tree1.transform.position);
			}
			else {
				// Tree 2 starts with 3 fireflies (fire) and Tree 4 with 3 shadows (shadow); only
				// these two generate. Trees 1 and 3 start neutral.
				Tree("Tree 1", new Vector3(0, 0, 20), fiend, 0, 0, false);
				Tree("Tree 2", new Vector3(20, 0, 20), fiend, 3, 0, true);
				Tree("Tree 3", new Vector3(-20, 0, 20), fiend, 0, 0, false);
				Tree("Tree 4", new Vector3(0, 0, 60), fiend, 0, 3, true);
				GameObject swarm = Obj("Swarm", "Swarm", new Vector3(-10, 0, 0), null);
				swarm.AddComponent<SphereCollider>().radius = 1;
				swarm.AddComponent<Light>();
				swarm.AddComponent<ParticleEmitter>();
				// A swarm with 3 fireflies, using the same textures and shot as the player.
				FireFliesHandler sf = swarm.AddComponent<FireFliesHandler>();
				sf.Fireflies = 3;
				sf.Textures = Texs("Fireflies", 0, sf.MaxFireflies + 1);
				sf.shot = shot;
				Obj("SwarmMesh", null, swarm.transform.position, swarm).AddComponent<MeshRenderer>();
			}

			// The intro: the stand-in player flies from PlayerTargetPosition to its place at the gate.
			GameObject target = Obj("PlayerTargetPosition", null, new Vector3(0, 20, -40), null);
			GameObject intro = Obj("IntroPlayer", null, new Vector3(0, 1, -4), null);
			intro.AddComponent<FlyIn>().PlayerTargetPosition = target.transform;
			intro.AddComponent<FlyOut>().PlayerTargetPosition = target.transform;
			intro.AddComponent<Light>();
			intro.AddComponent<ParticleRenderer>();
			Obj("IntroModel", "Intro", intro.transform.position, intro).AddComponent<MeshRenderer>();
			// i = 1 gives side -1: doorwing1 at (-3, 0, -8) with its target turned -90°. doorwing2
			// mirrors it at x = 3, turned +90°.
			for (int i = 1; i <= 2; i++) {
				float side = i == 1 ? -1 : 1;
				Obj("doorwing" + i, null, new Vector3(3 * side, 0, -8), null);
				Obj("DoorTargetPosition" + i, null, new Vector3(3 * side, 0, -8), null).transform.rotation = Quaternion.Euler(0, 90 * side, 0);
			}
			Obj("IntroCamPos", null, new Vector3(0, 6, -25), null).transform.LookAt(Vector3.zero);
		}

		/// <summary>
		/// victory defaults to true. Only the tutorial trees pass false.
		/// </summary>
		static GameObject Tree(string name, Vector3 pos, GameObject fiend, int fireflies, int shadows, bool generate, bool victory = true) {
			GameObject tree = Obj(name, "Tree", pos, null);
			tree.AddComponent<SphereCollider>().radius = 3;
			tree.AddComponent<AudioSource>();
			tree.AddComponent<PriorityQueue>();
			TreeHandler th = tree.AddComponent<TreeHandler>();
			th.Fireflies = fireflies;
			th.Shadows = shadows;
			// Fireflies win over shadows: (3, 0) gives fire, (0, 3) gives shadow and (0, 0) gives
			// neutral.
			th.state = fireflies > 0 ? TreeHandler.states.fire : shadows > 0 ? TreeHandler.states.shadow : TreeHandler.states.neutral;
			th.Generate = generate;
			th.victoryScript = victory;
			th.NeutralTexture = Tex("TreeNeutral");
			// Light and dark textures are numbered from 1 up to their maximum count. Count 0 uses
			// NeutralTexture instead.
			th.LightTextures = Texs("TreeLight", 1, th.MaxFireflies);
			th.DarkTextures = Texs("TreeDark", 1, th.MaxShadows);
			th.SurroundingLights = new Light[0];
			th.fiend = fiend;
			GameObject particles = Obj("Particles", null, pos, tree);
			particles.AddComponent<ParticleEmitter>();
			th.ParticleSystem = particles;
			Obj("TreeMesh", null, pos, tree).AddComponent<MeshRenderer>();
			GameObject holder = Obj("LightHolder", null, pos, tree);
			// The tagged light sits under LightHolder, one level below the tree, with its own
			// collider.
			GameObject light = Obj("TreeLight", "TreeLight", holder.transform.position, holder);
			light.AddComponent<Light>();
			light.AddComponent<SphereCollider>();
			return tree;
		}
	}
}
