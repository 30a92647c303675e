using System;
using System.Collections.Generic;
using GUILib;
using GUILib.Types;
using UnityEngine;

/// <summary>
/// The game's console: lines of the game's loggers and commands, and a modal overlay to type commands
/// into. The back-quote key shows and hides it; Return runs the typed line.
/// </summary>
public class Console {
	const int shownLines = 10;
	const float lineHeight = 24;

	static Console instance;

	private List<string> lines = new List<string>();
	private Layer overlay;

	private Console() {
		overlay = new Layer(this);
	}

	public static Console Instance {
		get {
			if (instance == null) {
				instance = new Console();
			}
			return instance;
		}
	}

	/// <summary>
	/// The console's modal overlay; it exists whether the console shows or not.
	/// </summary>
	public AOverlay ConsoleOverlay {
		get { return overlay; }
	}

	public Logger GetLogger(string name) {
		return new Logger(name, Write);
	}

	/// <summary>
	/// Writes a line to the console's output and to the log.
	/// </summary>
	public void Write(string message, LoggerLevel level) {
		string line = level == LoggerLevel.Error ? "Error: " + message : message;
		lines.Add(line);
		Debug.Log(line);
	}

	/// <summary>
	/// Shows or hides the console on the back-quote key.
	/// </summary>
	public void Update() {
		if (Input.GetKeyUp("`")) {
			if (OverlayManager.Instance.Overlays.Contains(overlay)) {
				OverlayManager.Instance.RemoveOverlay(overlay);
			}
			else {
				overlay.Open();
				OverlayManager.Instance.AddOverlay(overlay);
			}
		}
	}

	private class Layer : AOverlay {
		private Console console;
		private EditBox input = new EditBox();
		private Label[] shown = new Label[shownLines];

		public Layer(Console console) : base(true) {
			this.console = console;
			ZIndex = 1000000;
			for (int i = 0; i < shownLines; i++) {
				shown[i] = new Label();
				shown[i].Left = 10;
				shown[i].Top = i * lineHeight;
				shown[i].Width = Screen.width - 20;
				shown[i].Height = lineHeight;
				AddElement(shown[i]);
			}
			input.Left = 10;
			input.Top = shownLines * lineHeight;
			input.Width = Screen.width - 20;
			input.Height = lineHeight;
			AddElement(input);
			KeyDown += keyDown;
		}

		public void Open() {
			input.Text = string.Empty;
		}

		public override void Update() {
			OverlayManager.Instance.SetFocus(input);
			int first = Math.Max(0, console.lines.Count - shownLines);
			for (int i = 0; i < shownLines; i++) {
				shown[i].Text = first + i < console.lines.Count ? console.lines[first + i] : string.Empty;
			}
		}

		private bool keyDown(IElement src, KeyCode key) {
			if (key != KeyCode.Return && key != KeyCode.KeypadEnter) {
				return false;
			}
			string line = input.Text;
			input.Text = string.Empty;
			console.Write("> " + line, LoggerLevel.Debug);
			ConsoleCommandRegistry.Instance.ExecuteCommand(line);
			return true;
		}
	}
}
