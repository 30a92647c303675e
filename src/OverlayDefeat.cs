/*
 * Shows a centred defeat label over a full-screen transparent button. After two seconds it reveals
 * a proceed prompt. A click, Enter, Space or Escape loads the Start scene at any time, and after
 * two seconds any key does too.
 */
using GUILib;
using UnityEngine;

/// <summary>
/// Show a Defeat text, and go back to the start level after 2 seconds.
/// </summary>
public class OverlayDefeat : AOverlay {
    private Button button;
    private bool keyPressed;
    private float time;
    private Label proceed;

    public OverlayDefeat() : base(true) {
        //label
        Label label = new Label();
        label.ClassStyle = StyleParser.Instance.GetStyle("Defeat");
        label.Width = Screen.width;
        label.Top = (Screen.height - label.Height) / 2;

        //invisible button
        button = new Button();
        button.Width = Screen.width;
        button.Height = Screen.height;
        // The button is fully transparent, so it only catches clicks across the whole screen.
        button.ElementStyle.BackgroundColor = new Color(0, 0, 0, 0);
        button.Click += goToStartLevel;
        KeyDown += keyEvent;

        AddElement(label);
        AddElement(button);

        //proceed text
        proceed = new Label();
        proceed.ClassStyle = StyleParser.Instance.GetStyle("Victory.Proceed");
        proceed.Width = Screen.width;
        // MarginTop is read with Value, so the shared Victory.Proceed style must define a top
        // margin.
        proceed.Top = label.Top + label.Height + proceed.ClassStyle.MarginTop.Value;
        AddElement(proceed);

        time = 0;
    }

    /// <summary>
    /// Go back to the start level.
    /// </summary>
    /// <param name="src"></param>
    private void goToStartLevel(IElement src) {
        Application.LoadLevel("Start");
    }

	public override void Update() {
		base.Update();

        time += Time.deltaTime;

        // Focus is given back to the button every frame, so it keeps focus even if something else
        // takes it.
        OverlayManager.Instance.SetFocus(button);

        // Keys handled by keyEvent skip this two-second wait; this check covers every other key.
        if (time > 2 && Input.anyKey && !keyPressed) {
            goToStartLevel(null);
        }

        if (time > 2 && !proceed.Visible) {
            proceed.Visible = true;
        }
    }

    private bool keyEvent(IElement src, KeyCode code) {
        if (code == KeyCode.KeypadEnter || code == KeyCode.Return || code == KeyCode.Space || code == KeyCode.Escape) { 
            goToStartLevel(src);
        }
        return false;
    }
}
