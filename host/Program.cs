/*
 * Drives the Engine from text commands read from the file named by the first argument, or else
 * from standard input. Main calls Begin, which wires the scene names and builder from Scenes,
 * fixes the step, resets the engine, loads scene 0 and runs one frame. RunLines then hands each
 * line to Execute until it returns false. Execute turns each command into engine input calls, each
 * followed by frames. Show prints a text snapshot of the drawn GUI controls, the tagged objects
 * and any visible cards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host {
	/// <summary>
	/// Plays the engine's part: loads scene 0, builds the scenes the game asks for and turns input lines
	/// into frames.
	/// </summary>
	public static class Program {
		/// <summary>
		/// Numbers parse and print with a dot on any machine locale, so "0.5" means the same
		/// everywhere.
		/// </summary>
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// Keeps repeated Begin calls from adding a second LevelLoaded handler, which would print
		/// each load twice.
		/// </summary>
		static bool hooked;

		public static int Main(string[] args) {
			Begin();
			// Both sources are lazy, so a `quit` line stops reading, and each command runs before
			// the next line is read.
			RunLines(args.Length > 0 ? File.ReadLines(args[0]) : ReadStdin());
			return 0;
		}

		static IEnumerable<string> ReadStdin() {
			string line;
			while ((line = System.Console.ReadLine()) != null) yield return line;
		}

		/// <summary>Sets the engine up with the game's scenes, loads scene 0 and runs its first frame.</summary>
		public static void Begin() {
			if (!hooked) {
				Engine.LevelLoaded += name => System.Console.WriteLine("Level loaded: " + name);
				hooked = true;
			}
			Engine.Scenes = Scenes.Names;
			Engine.BuildScene = Scenes.Build;
			Engine.Step = 1f / 30f;
			Engine.Reset();
			Engine.LoadScene(0);
			Engine.Frame();
		}

		/// <summary>Runs lines until `quit`, the end of the lines or Application.Quit.</summary>
		public static void RunLines(IEnumerable<string> lines) {
			foreach (string line in lines) {
				if (!Execute(line)) break;
			}
		}

		/// <summary>Runs one input line; false when the host should end.</summary>
		public static bool Execute(string line) {
			// Empty entries are dropped, so "key  a" still gives ["key", "a"].
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # run no frame but still report a pending quit.
			if (w.Length == 0 || w[0].StartsWith("#")) return !Engine.QuitRequested;
			try {
				switch (w[0]) {
					case "key":
						// Arg throws BadInput when the key is missing, so w[1] is present here.
						// "backquote" becomes "`", the key Console.Update toggles on.
						string key = Arg(w, 1) == "backquote" ? "`" : w[1];
						Engine.KeyDown(key);
						// A frame between down and up lets scripts see the key held in one frame
						// and released in the next.
						Engine.Frame();
						Engine.KeyUp(key);
						Engine.Frame();
						break;
					case "axis":
						// Only sets the axis; it takes effect in the frames a later command runs.
						Engine.SetAxis(Arg(w, 1), Num(Arg(w, 2)));
						break;
					case "mouse": // a second frame lets the scripts' Update see what the GUI pass changed
						Engine.MouseMove(Num(Arg(w, 1)), Num(Arg(w, 2)));
						Engine.Frame();
						Engine.Frame();
						break;
					case "click":
						// "click 10 20 right" uses button 1; anything else uses button 0.
						int button = w.Length > 3 && w[3] == "right" ? 1 : 0;
						Engine.MouseMove(Num(Arg(w, 1)), Num(Arg(w, 2)));
						// The move gets its own frame so enter and hover are handled before the
						// press.
						Engine.Frame();
						Engine.MouseButton(button, true);
						Engine.Frame();
						Engine.MouseButton(button, false);
						Engine.Frame();
						break;
					case "type":
						// Taken from the raw line rather than w so runs of spaces survive: "type
						// hi" types " hi". A bare "type" types nothing but still runs a frame.
						string text = line.TrimStart();
						foreach (char c in text.Length > 5 ? text.Substring(5) : "") Engine.TypeChar(c);
						Engine.Frame();
						break;
					case "wait":
						Engine.Run(Num(Arg(w, 1)));
						break;
					case "show":
						System.Console.Write(Show());
						break;
					case "quit":
						return false;
					default:
						System.Console.WriteLine("unknown input: " + line);
						break;
				}
			}
			catch (BadInput) {
				System.Console.WriteLine("bad input: " + line);
			}
			catch (Exception e) {
				System.Console.WriteLine("Exception: " + e);
			}
			// Checked after every command, so the message appears under the line that caused the
			// quit.
			if (Engine.QuitRequested) System.Console.WriteLine("Application quit");
			return !Engine.QuitRequested;
		}

		class BadInput : Exception { }

		static string Arg(string[] w, int i) {
			if (i >= w.Length) throw new BadInput();
			return w[i];
		}

		static float Num(string s) {
			float f;
			if (!float.TryParse(s, NumberStyles.Float, inv, out f)) throw new BadInput();
			return f;
		}

		static string F(float f) {
			// At most one decimal: 12.34 gives "12.3", and 5 gives "5".
			return f.ToString("0.#", inv);
		}

		static string V(Vector3 v) {
			// Always one decimal: (1, 0, -3.46) gives "(1.0, 0.0, -3.5)".
			return string.Format(inv, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);
		}

		/// <summary>The level, the GUI controls of the last frame and the objects a player looks at.</summary>
		public static string Show() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Level: " + Application.loadedLevelName);
			// Per control: kind, rect, then text, texture, "disabled" and "*" for focus when they
			// apply.
			foreach (DrawnControl c in Engine.Drawn) {
				sb.Append(c.Kind + " [" + F(c.Rect.x) + "," + F(c.Rect.y) + " " + F(c.Rect.width) + "x" + F(c.Rect.height) + "]");
				if (!string.IsNullOrEmpty(c.Text)) sb.Append(" \"" + c.Text + "\"");
				if (c.Texture != null) sb.Append(" tex=" + c.Texture);
				if (!c.Enabled) sb.Append(" disabled");
				if (c.Focused) sb.Append(" *");
				sb.AppendLine();
			}
			// A fixed tag order keeps the output grouped in the same order every time.
			foreach (string tag in new[] { "Tree", "Player", "Swarm", "Monster" }) {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
					sb.Append(tag + " \"" + go.name + "\" " + V(go.transform.position));
					TreeHandler th = go.GetComponent<TreeHandler>();
					FireFliesHandler ff = go.GetComponentInChildren<FireFliesHandler>();
					MonsterScript ms = go.GetComponent<MonsterScript>();
					MeshRenderer mr = go.GetComponentInChildren<MeshRenderer>();
					if (tag == "Player") sb.Append(" angle=" + F(go.transform.eulerAngles.y));
					// Trees report their counts, state and light range. A FireFliesHandler count
					// is printed only for objects without a TreeHandler.
					if (th != null) {
						sb.Append(" fireflies=" + th.Fireflies + " shadows=" + th.Shadows + " state=" + th.state);
						// GetComponentInChildren finds the TreeLight child that Scenes.Tree gives
						// every tree.
						sb.Append(" light=" + F(go.GetComponentInChildren<Light>().range));
					}
					else if (ff != null) sb.Append(" fireflies=" + ff.Fireflies);
					if (ms != null && ms.Target != null) sb.Append(" target=\"" + ms.Target.name + "\"");
					if (tag == "Tree" && mr != null && mr.material.mainTexture != null) sb.Append(" tex=" + mr.material.mainTexture.name);
					sb.AppendLine();
				}
			}
			// 8 covers the most cards any scene builds (Credits). Missing or hidden cards are
			// skipped.
			for (int i = 0; i < 8; i++) { // story and credits cards on show
				GameObject card = GameObject.Find("Card" + i);
				if (card == null || !card.GetComponent<MeshRenderer>().enabled) continue;
				Texture tex = card.GetComponent<MeshRenderer>().material.mainTexture;
				sb.AppendLine("Card \"" + card.name + "\" " + V(card.transform.position) + " text=\"" +
					card.GetComponentInChildren<TextMesh>().text + "\"" + (tex != null ? " tex=" + tex.name : ""));
			}
			return sb.ToString();
		}
	}
}
