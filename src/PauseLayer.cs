/*
 * A pause menu that starts hidden. Escape or joystick button 7 toggles it: pausing sets the time
 * scale to 0, shows and unlocks the cursor, shows the overlay and selects the first option. The
 * options and buttons lists are filled in the same order, so selected indexes both. Selection
 * moves with the vertical axis, the W/S and arrow keys, or mouse hover, and an option runs on
 * click, Enter or joystick button 0.
 */
using GUILib;
using System.Collections.Generic;
using UnityEngine;

public class PauseLayer : AOverlay {
    private delegate void ActionDelegate();

    private bool gamePaused;

    private float axisThreshold;
    private float axisValue;

    private float deltaTime, lastTime;

    private int selected;
    private List<Option> options;
    private List<Button> buttons;

    public PauseLayer() {
        Visible = false;
        gamePaused = false;

        axisThreshold = 0.1f;
        axisValue = 0f;

        deltaTime = 0f;
        lastTime = Time.realtimeSinceStartup;

        selected = 0;
        options = new List<Option>();
        buttons = new List<Button>();
        
        //Add your options here
        Option resume = new Option("resume");
        // Option is a struct, so each Action must be attached before options.Add; changes made
        // after the add would only alter the local copy.
        resume.Action += () => pause(false);
        options.Add(resume);

        Option restart = new Option("restart");
        restart.Action += () => {
            pause(false);
            Application.LoadLevel(Application.loadedLevelName);
        };
        options.Add(restart);

        Option exit = new Option("mainMenu");
        exit.Action += () => {
            pause(false);
            Application.LoadLevel("Start");
        };

        options.Add(exit);

        Label pauseBackground = new Label();
        pauseBackground.ElementStyle = StyleParser.Instance.GetStyle("PauseMenu.Background");

        // A style that gives no height or width makes the background fill the screen on that axis.
        if (pauseBackground.Height == 0) {
            pauseBackground.Height = Screen.height;
        }

        pauseBackground.Top = Screen.height / 2 - (pauseBackground.Height / 2);

        if (pauseBackground.Width == 0) {
            pauseBackground.Width = Screen.width;
        }

        pauseBackground.Left = Screen.width / 2 - (pauseBackground.Width / 2);

        AddElement(pauseBackground);

        Box pauseBox = new Box();

        int counter = 0;
        foreach (Option option in options) {
            Button newButton = new Button();
            // Each lambda captures its own copy of the option for its iteration.
            Option tempOption = option;

            newButton.ClassStyle = StyleParser.Instance.GetStyle("PauseMenu.Button");
            newButton.ElementStyle = StyleParser.Instance.GetStyle("PauseMenu." + tempOption.Name);

            // Buttons are stacked with a 20-pixel gap. With three 40-pixel buttons, the tops are
            // 0, 60 and 120, and the box height is 3 × 60 − 20 = 160 once the trailing gap is
            // removed.
            newButton.Top = counter * (newButton.ClassStyle.Height.Value + 20);
            pauseBox.Height += newButton.Height + 20;

            if (newButton.Width > pauseBox.Width) {

                pauseBox.Width = newButton.Width;
            }

            newButton.MouseEnter += (IElement src, Vector2 mousePos) => {
                selectMenuOption(tempOption);
            };
            newButton.Click += (IElement src) => {
                tempOption.PerformAction();
            };

            buttons.Add(newButton);

            pauseBox.AddElement(newButton);

            counter++;
        }

        pauseBox.Height -= 20;
        pauseBox.Top = Screen.height / 2 - (pauseBox.Height / 2);

        pauseBox.Left = Screen.width / 2 - (pauseBox.Width / 2);

        AddElement(pauseBox);

        ZIndex = 2;
    }

    public override void Update() {
        base.Update();

        // Real time is used because Time.deltaTime becomes zero while the time scale is 0 during
        // the pause.
        float curTime = Time.realtimeSinceStartup;
        deltaTime = curTime - lastTime;
        lastTime = curTime;

        //don't handle any inputs when the console is showing
        if (OverlayManager.Instance.ModalOverlay != Console.Instance.ConsoleOverlay) {
            handleInputEvents();
        }
    }

    private enum InputEvent {
        UP, DOWN, ACCEPT, CANCEL, START
    }

    private struct Option {
        public string Name;
        public ActionDelegate Action;

        public Option(string name) {
            Name = name;
            Action = null;
        }

        public void PerformAction() {
            if (Action != null) {
                Action();
            }
        }
    }

    //This is where we check the input, change this to your own input functions if so desired
    private void handleInputEvents() {
        // Axis input builds up over time. Holding the axis fully up at 60 fps adds about 0.0167
        // per frame, which passes the 0.1 threshold on the seventh frame, fires UP and resets.
        if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.3) {
            axisValue += Input.GetAxis("Vertical") * deltaTime;
        }
        else {
            axisValue = 0f;
        }

        //translate input into a basic input event
        if (axisValue > axisThreshold) {
            processInputEvent(InputEvent.UP);
            axisValue = 0f;
        }
        else if (axisValue < axisThreshold * (-1f)) {
            processInputEvent(InputEvent.DOWN);
            axisValue = 0f;
        }

        if (Input.GetKeyUp("w") || Input.GetKeyUp("up")) {
            processInputEvent(InputEvent.UP);
        }

        if (Input.GetKeyUp("s") || Input.GetKeyUp("down")) {
            processInputEvent(InputEvent.DOWN);
        }

        if (Input.GetKeyUp("return") || Input.GetKeyUp("enter") || Input.GetKeyUp("joystick button 0")) {
            processInputEvent(InputEvent.ACCEPT);
        }

        // Escape fires both CANCEL (which does nothing) and START, so it toggles the pause.
        if (Input.GetKeyUp("escape") || Input.GetKeyUp("joystick button 1")) {
            processInputEvent(InputEvent.CANCEL);
        }


        if (Input.GetKeyUp("escape") || Input.GetKeyUp("joystick button 7")) {
            processInputEvent(InputEvent.START);
        }
    }

    //This is where we process specific inputs
    private void processInputEvent(InputEvent input) {
        switch (input) {
            case InputEvent.ACCEPT:
                // Accept only works while paused and while some option is selected.
                if (gamePaused && selected >= 0) {
                    options[selected].PerformAction();
                }
                break;

            case InputEvent.CANCEL:
                break;

            case InputEvent.UP:
                // UP lowers the index, moving toward the first button, which sits at the top.
                if (gamePaused) {
                    selectMenuOption(selected - 1);
                }
                break;

            case InputEvent.DOWN:
                if (gamePaused) {
                    selectMenuOption(selected + 1);
                }
                break;

            case InputEvent.START:
                pause(!gamePaused);
                break;

            default:
                break;

        }
    }

    private void pause(bool toPause) {
        gamePaused = toPause;
        Visible = gamePaused;
        // Unpausing always sets the scale back to 1, not to any earlier value.
        Time.timeScale = gamePaused ? 0 : 1;
        Screen.showCursor = gamePaused;
        Screen.lockCursor = !gamePaused;

        if (gamePaused) {
            selectMenuOption(0);
        }
    }

    private void selectMenuOption(int index) {
        if (options.Count > 0) {
            // The selection wraps: an index of −1 goes to the last option and Count goes to 0.
            // With no options, selected becomes −1, which stops ACCEPT from running anything.
            if (index < 0) {
                selected = options.Count - 1;
            }
            else if (index > options.Count - 1) {

                selected = 0;
            }
            else {
                selected = index;
            }
            OverlayManager.Instance.SetFocus(buttons[selected]);
        }
        else {
            selected = -1;
        }
    }

    /// <summary>
    /// IndexOf compares the structs by value, meaning both the Name and the Action delegate; the
    /// hover lambdas pass the same copies that were stored in the list.
    /// </summary>
    private void selectMenuOption(Option option) {
        selectMenuOption(options.IndexOf(option));
    }
}
