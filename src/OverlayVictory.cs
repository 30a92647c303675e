/*
 * Shows a centred victory label over a full-screen transparent button, plus a proceed prompt that
 * appears after two seconds. Clicking records the level as completed and loads the next one.
 * Enter, Space or Escape, or any key after two seconds, first looks for an IntroPlayer object: if
 * one exists, its fly-out starts instead of the level change. keyPressed makes sure the fly-out is
 * started only once.
 */
using GUILib;
using UnityEngine;

/// <summary>
/// Show a victory text, and go to the next level after 2 seconds.
/// </summary>
public class OverlayVictory : AOverlay {
    private Button button;
    private bool keyPressed;
    private float time;
    private Label proceed;

    public OverlayVictory() : base(true) {
        //label
        Label label = new Label();
        label.ClassStyle = StyleParser.Instance.GetStyle("Victory");
        label.Width = Screen.width;
        label.Top = (Screen.height - label.Height) / 2;

        //invisible button
        button = new Button();
        button.Width = Screen.width;
        button.Height = Screen.height;
        button.ElementStyle.BackgroundColor = new Color(0, 0, 0, 0);
        button.Click += goToNextLevel;
        KeyDown += keyEvent;

        AddElement(label);
        AddElement(button);

        //proceed text
        proceed = new Label();
        proceed.ClassStyle = StyleParser.Instance.GetStyle("Victory.Proceed");
        proceed.Width = Screen.width;
        proceed.Top = label.Top + label.Height + proceed.ClassStyle.MarginTop.Value;
        AddElement(proceed);

        time = 0;
    }

    /// <summary>
    /// Go to the next level in the list of LevelManager.
    /// this calls LevelCompleted(level) in LevelManager to completed the level if not already completed
    /// </summary>
    /// <param name="src"></param>
    private void goToNextLevel(IElement src) {
        // The completion is recorded before the next level loads.
        LevelManager.LevelCompleted(Application.loadedLevelName);
        LevelManager.LoadNextLevel();
    }

    public override void Update() {
        base.Update();
        time += Time.deltaTime;

        OverlayManager.Instance.SetFocus(button);

        if (time > 2 && Input.anyKey && !keyPressed) {
            // If the IntroPlayer object exists, its FlyOut component must be present, or
            // GetComponent returns null here.
            GameObject intro = GameObject.Find("IntroPlayer");

            if (intro != null)
            {
                // This is set before the fly-out starts, so later key presses in either path are
                // ignored.
                keyPressed = true;
                intro.GetComponent<FlyOut>().StartFlyOut();
            }
            else 
            {
                // Without an intro, the level advances on every qualifying frame until the load
                // happens.
                goToNextLevel(null);
            }
        }

        if(time > 2 && !proceed.Visible) {
            proceed.Visible = true;
        }
    }

    private bool keyEvent(IElement src, KeyCode code) {
        if (code == KeyCode.KeypadEnter || code == KeyCode.Return || code == KeyCode.Space || code == KeyCode.Escape) {
            // Unlike the Update path, the accept keys act at once, with no two-second wait.
            if (!keyPressed)
            {
                GameObject intro = GameObject.Find("IntroPlayer");
                if (intro != null)
                {
                    keyPressed = true;
                    intro.GetComponent<FlyOut>().StartFlyOut();
                }
                else
                {
                    goToNextLevel(src);
                }
            }
        }
        return false;
    }
}
