/*
 * Drives the start screen with three shared menu buttons whose styles are swapped to show the
 * main, play, language and level-select menus, plus a box holding one button per available level.
 * Input comes from button hover and click events, the KeyDown event and polling in Update.
 * keyEventDisabled picks the mode. When it is false, keyEvent moves selected over the three
 * buttons. When it is true, handleInputEvents moves optionSelected over the level grid. changeMenu
 * resets the selection and switches between the modes, and a shared key delay throttles keyEvent.
 */
using UnityEngine;
using GUILib;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Splash screen shown on game start
/// </summary>
public class StartLayer : AOverlay {
	/// <summary>
	/// Being a struct, each Option is copied into options, so selectMenuOption(Option) finds an
	/// entry by value equality on Name and Action, not by reference.
	/// </summary>
	private struct Option
	{
		public string Name;
		public ActionDelegate Action;

		public Option(string name)
		{
			this.Name = name;
			this.Action = null;
		}

		/// <summary>
		/// Does nothing when no action was assigned after construction.
		/// </summary>
		public void PerformAction()
		{
			if(Action != null)
				Action();
		}
	}

	private delegate void ActionDelegate();
	
	/// <summary>
	/// Index into buttons while the three-button menu is active; keyEvent wraps it within 0..2.
	/// </summary>
	private int selected;
	private MenuType menuType;
	private List<Button> buttons;
	private Label logo;
	private Box levelSelectBox;
	/// <summary>
	/// Seconds that keyEvent ignores input after acting; currentKeyDelay counts down only in Update
	/// while this overlay is modal.
	/// </summary>
	private float keyDelay = 0.3f;
	private float currentKeyDelay;
	/// <summary>
	/// options and optionButtons are parallel lists: index 0 is the back entry paired with the
	/// third menu button, and index i+1 is level i.
	/// </summary>
	private List<Option> options = new List<Option>();
	private List<Button> optionButtons = new List<Button>();

	/// <summary>
	/// True only while the level grid is active; keyEvent then does nothing and handleInputEvents
	/// drives optionSelected instead.
	/// </summary>
	private bool keyEventDisabled;
	/// <summary>
	/// Accumulated axis value (deflection times seconds) needed for one grid step; set to 0.1 in
	/// the constructor.
	/// </summary>
	private float axisThreshold;
	private float vAxisValue;
	private float hAxisValue;
	private int optionSelected;

	private enum InputEvent
	{
		UP, DOWN, LEFT, RIGHT, ACCEPT, CANCEL
	}

	private enum MenuType
	{
		MAIN, PLAY, LEVELSELECT, LANG
	}

	public StartLayer()
		: base(true) {

		selected = 0;
		buttons = new List<Button>();

		// standard buttons for all menus
		Button b1 = new Button();
		// buttonOver and buttonClick recognise the third button by the name "Menu 3", so that name
		// must stay as it is.
		b1.Name = "Menu 1";
		Button b2 = new Button();
		b2.Name = "Menu 2";
		Button b3 = new Button();
		b3.Name = "Menu 3";

		buttons.Add(b1);
		buttons.Add(b2);
		buttons.Add(b3);

		// All three buttons share handlers that work out which one was hit from its position in
		// buttons.
		foreach (Button b in buttons) {
			b.MouseMove += new OnMouseDelegate(buttonOver);
			b.Click += new OnClickDelegate(buttonClick);

			AddElement(b);
		}

		KeyDown += new OnKeyDelegate(keyDownEvent);

        logo = new Label();
        logo.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Logo");
        AddElement(logo);

        levelSelectBox = new Box();
        levelSelectBox.ClassStyle = GUILib.StyleParser.Instance.GetStyle("LevelSelect.Box");
        AddElement(levelSelectBox);
            
        // The back entry reuses the third menu button, which shows the Back style in level select,
        // and its action leaves grid mode for the play menu.
        Option backOption = new Option("back");
		backOption.Action += delegate {
			keyEventDisabled = false;
			changeMenu(MenuType.PLAY);
		};
        options.Add(backOption);
		optionButtons.Add(b3);

        // Styles are looked up by position, so level 0 uses class style LevelSelect.L0, and also
        // element style LevelSelect.L0_disabled when it is locked.
        ReadOnlyCollection<string> availableLevels = LevelManager.GetAvailableLevels();
		for (int i = 0; i < availableLevels.Count; i++) {
			string level = availableLevels[i];
			// level and option are declared inside the loop body, so each closure below captures
			// its own level.
			Option option = new Option(level);
			// Access is checked again when the action runs, so accepting a locked level does
			// nothing.
			option.Action = delegate {
				if(LevelManager.CanAccessLevel(level))
					LevelManager.LoadLevel(level);
			};
			options.Add(option);

			Button button = new Button();

		if (!LevelManager.CanAccessLevel(level)) {
			button.ElementStyle = GUILib.StyleParser.Instance.GetStyle("LevelSelect.L" + i + "_disabled");
		}
			button.ClassStyle = GUILib.StyleParser.Instance.GetStyle("LevelSelect.L" + i);
            // Hover moves the grid selection only onto accessible levels, while a click always
            // runs the option and relies on its action's own check.
            button.MouseEnter += delegate(IElement src, Vector2 pos) {
                if(LevelManager.CanAccessLevel(level))
					selectMenuOption(option);
			};
            button.Click += delegate(IElement src) {
                option.PerformAction();
            };
			optionButtons.Add(button);
			levelSelectBox.AddElement(button);
		}

        // set initial menu
        changeMenu(MenuType.MAIN);
		
		this.axisThreshold = 0.1f;
		this.vAxisValue = 0;
		this.hAxisValue = 0;
    }

    /// <summary>
    /// Focus is set again every frame from selected or optionSelected, so the highlight follows the
    /// active mode even after the mouse moves focus elsewhere.
    /// </summary>
    public override void Update() {
        base.Update();

        updateMenuPosition();

        // reaquire focus
		if(OverlayManager.Instance.ModalOverlay == this) {
			if (!keyEventDisabled) {
				OverlayManager.Instance.SetFocus(buttons[selected]);
			}
			else {
				OverlayManager.Instance.SetFocus(optionButtons[optionSelected]);
			}
		}

		if(OverlayManager.Instance.ModalOverlay == this) {
			float vertAxis = Input.GetAxis("Vertical");
			// The key-delay countdown runs only here, so keyEvent's throttle expires only while
			// this overlay is modal.
			currentKeyDelay -= Time.deltaTime;
			// Polled moves pass type 1, which keyEvent requires for arrow moves; a positive axis
			// is sent as DownArrow, which keyEvent turns into selected minus one.
			if(vertAxis > 0) {
				keyEvent(null, KeyCode.DownArrow, 1);
			} else if(vertAxis < 0) {
				keyEvent(null, KeyCode.UpArrow, 1);
			}

			if (Input.GetKeyUp("return") || Input.GetKeyUp("enter") || Input.GetKeyUp("joystick button 0") || Input.GetMouseButtonUp(0)) {
				// Kept because accepting can call changeMenu and reset selected to 0; after a
				// mouse release the earlier button is highlighted again and all input is cleared
				// for the rest of the frame.
				int selectedBefore = selected;
				keyEvent(null, KeyCode.Return, 1);
                if (Input.GetMouseButtonUp(0)) // reset focus if click
                {
                    buttonOver(buttons[selectedBefore], Vector2.zero);
                    Input.ResetInputAxes();
                }
			}

			// keyEvent acts on cancel only outside the main menu.
			if(Input.GetKeyUp("escape") || Input.GetKeyUp("backspace") || Input.GetKeyUp("joystick button 1") || Input.GetMouseButtonUp(1)) {
				keyEvent(null, KeyCode.Escape, 1);
			}
			
			// In grid mode keyEvent does nothing, so these calls are the only ones that act on the
			// grid.
			if (keyEventDisabled) {
				handleInputEvents();
			}
		}
	}

    /// <summary>
    /// Scales buttons and logo against a 1920×1080 reference, so at 1280×720 the factor is 0.667
    /// and a style Top of 300 becomes 200. The level box is placed from the bottom-right corner
    /// using unscaled size and margins.
    /// </summary>
    private void updateMenuPosition() {
        float scalingFactorY = Screen.height / 1080.0f;
        float scalingFactorX = Screen.width / 1920.0f;

        // update menu positions        
        for (int i = 0; i < buttons.Count; i++) {
            Button b = buttons[i];
            // Values are read from ClassStyle each frame, so the positions follow whichever style
            // changeMenu last assigned.
            b.Top = b.ClassStyle.Top.Value * scalingFactorY;
            b.Height = b.ClassStyle.Height.Value * scalingFactorY;
            // The scaled size goes into ElementStyle, so the ClassStyle base size is never
            // overwritten and the scaling does not build up from frame to frame; a size of 48
            // becomes 32 at 720p.
            b.ElementStyle.FontSize = (int)(b.ClassStyle.FontSize.Value * scalingFactorY);
        }

        // update level select box position
        levelSelectBox.Left = Screen.width - levelSelectBox.ClassStyle.Width.Value - levelSelectBox.ClassStyle.MarginRight.Value;
        levelSelectBox.Top = Screen.height - levelSelectBox.ClassStyle.Height.Value - levelSelectBox.ClassStyle.MarginBottom.Value;
        
        logo.Left = Screen.width - logo.Width - logo.ClassStyle.MarginRight.Value * scalingFactorX;
        logo.Top = logo.ClassStyle.MarginTop.Value * scalingFactorY;
        logo.ElementStyle.FontSize = (int)(logo.ClassStyle.FontSize.Value * scalingFactorY);
    }

	/// <summary>
	/// Starts every menu on the first button, out of grid mode, with the level box hidden; the
	/// cases below then restyle the three buttons.
	/// </summary>
	private void changeMenu(MenuType menuType) {
		this.menuType = menuType;
		selected = 0;
        OverlayManager.Instance.SetFocus(buttons[0]);
		buttonOver(buttons[selected], Vector2.zero);
		keyEventDisabled = false;

		levelSelectBox.ClassStyle.Visible = false;
		switch (menuType) {
			case MenuType.MAIN:
				buttons[0].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Start");
				buttons[1].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Language");
				buttons[2].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Quit");
				break;

			case MenuType.PLAY:
				buttons[0].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Continue");
				buttons[1].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.LevelSelect");
				buttons[2].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Back");
				break;

			case MenuType.LEVELSELECT:
				buttons[0].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Invisible");
				buttons[1].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Invisible");
				buttons[2].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Back");

				// buttonOver runs before keyEventDisabled is set, so the player marker still moves
				// to position 2. selectMenuOption(1) starts the grid on the first level. When
				// there are no levels, that index is out of range and optionSelected stays as it
				// was.
				selected = 1;
				buttonOver(buttons[selected], Vector2.zero);
				// Clears the accept release that opened this menu, so handleInputEvents does not
				// read it in the same frame and load a level.
				Input.ResetInputAxes();
				selectMenuOption(1);
				keyEventDisabled = true;
				levelSelectBox.ClassStyle.Visible = true;
				break;

			case MenuType.LANG:
				buttons[0].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.German");
				buttons[1].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.English");
				buttons[2].ClassStyle = GUILib.StyleParser.Instance.GetStyle("Start.Back");
				break;

			default:
				Console.Instance.GetLogger("StartMenu").Error("Unknown menu");
				break;
		}
	}

	/// <summary>
	/// Outside grid mode this records the hovered index and moves the PlayerStartMenu marker to a
	/// one-based position, so button 0 becomes position 1. In grid mode, hovering the third button
	/// selects the back entry.
	/// </summary>
	private void buttonOver(IElement src, Vector2 pos) {
		if (!keyEventDisabled) {
			selected = buttons.IndexOf(src as Button);

            // Looks up the object tagged Player on every call, so that object and its
            // PlayerStartMenu component must exist while the menu is shown.
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStartMenu>().Position = selected + 1;
		}
		else {
			if (src.Name.Equals("Menu 3")) {
				selectMenuOption(0);
			}
		}
	}

	/// <summary>
	/// Acts only in grid mode on the third button. The back action turns grid mode off, so the
	/// following buttonOver sets selected to 2 and the marker to 3.
	/// </summary>
	private void buttonClick(IElement src) {
		if (keyEventDisabled && src.Name.Equals("Menu 3")) {
			options[0].PerformAction();
			buttonOver(buttons[2], Vector2.zero);
			Input.ResetInputAxes();
		}
    }

	/// <summary>
	/// Passes type 0, so keyDownEvent never moves the selection; only accept and cancel keys act
	/// through this path.
	/// </summary>
	private bool keyDownEvent(IElement src, KeyCode code) {
		return keyEvent(src, code, 0);
	}

	/// <summary>
	/// Every path returns false, so a key is never reported as handled.
	/// </summary>
	private bool keyEvent(IElement src, KeyCode code, int type) {
		if (currentKeyDelay > 0) {
			return false;
		}

		if (!keyEventDisabled) {
			if (type == 1 && (code == KeyCode.UpArrow || code == KeyCode.W)) {
				// Wraps upward, so from 2 the selection goes to 3 and then back to 0.
				selected++;

				if (selected >= buttons.Count) {
					selected = 0;
				}

				buttonOver(buttons[selected], Vector2.zero);
				currentKeyDelay = keyDelay;
			}
			else if (type == 1 && (code == KeyCode.DownArrow || code == KeyCode.S)) {
				// Wraps downward, so from 0 the selection goes to -1 and then to 2.
				selected--;

				if (selected < 0) {
					selected = buttons.Count - 1;
				}

				buttonOver(buttons[selected], Vector2.zero);
				currentKeyDelay = keyDelay;
			}
			else if (code == KeyCode.Return || code == KeyCode.KeypadEnter || code == KeyCode.Space) {
				// The delay is set before acting, so a repeat within 0.3 seconds is ignored.
				currentKeyDelay = keyDelay;

				switch (menuType) {
					case MenuType.MAIN:
						switch (selected) {
							case 0: // Play
								// With no completed levels, Play loads the next level directly and
								// skips the Continue/Level Select menu.
								if (LevelManager.GetCompletedLevelCount() == 0) {
									LevelManager.LoadNextLevel();
								}
								else {
									changeMenu(MenuType.PLAY);
								}
								break;
							case 1: // Language
								changeMenu(MenuType.LANG);
								break;
							case 2: // Quit
								Application.Quit();
								break;
						}
						break;

                    case MenuType.PLAY: {
                            switch(selected) {
                                case 0: // Continue
                                    OverlayManager.Instance.RemoveOverlay(this);
                                    LevelManager.ContinueLevel();
                                    break;

                                case 1: // Level Select
                                    changeMenu(MenuType.LEVELSELECT);
                                    break;

                                default:
                                    changeMenu(MenuType.MAIN);
                                    break;
                            }
                            break;
                        }

					case MenuType.LANG:
						switch (selected) {
							case 0: // German
								// The language is stored in LevelManager and the current scene is
								// reloaded so the new setting takes effect.
								LevelManager.Language = string.Empty;
								Application.LoadLevel(Application.loadedLevel);
								break;
							case 1: // English
								LevelManager.Language = "EngDefault";
								Application.LoadLevel(Application.loadedLevel);
								break;
							default: // Back
								changeMenu(MenuType.MAIN);
								break;
						}
						break;
				}
			}
			else if (menuType != MenuType.MAIN && (code == KeyCode.Escape || code == KeyCode.Backspace)) {
                // Cancel jumps to the third button and replays it as an accept; the delay has not
                // changed, so the nested call passes the gate. Example: Escape in the language
                // menu sets selected to 2, reaches the Back default and calls changeMenu(MAIN).
                selected = 2;
				keyEvent(null, KeyCode.Return, 0);
				buttonOver(buttons[0], Vector2.zero);
			}
		}

		return false;
	}

	/// <summary>
	/// Stick input is summed over time beyond a 0.3 dead zone and fires one step once the sum
	/// passes 0.1. At full deflection and 60 frames per second that is roughly every six to seven
	/// frames, and letting go resets the sum.
	/// </summary>
	private void handleInputEvents() {
		// vertical axis (up/down)
		if (Mathf.Abs(Input.GetAxis("Vertical")) > 0.3) {
			vAxisValue += Input.GetAxis("Vertical") * Time.deltaTime;
		}
		else {
			vAxisValue = 0;
		}

		if (vAxisValue > axisThreshold) {
			// A positive vertical axis counts as UP, which processInputEvent turns into a move of
			// minus three.
			processInputEvent(InputEvent.UP);
			vAxisValue = 0;
		}
		else if (vAxisValue < axisThreshold * -1) {
			processInputEvent(InputEvent.DOWN);
			vAxisValue = 0;
        }

        // horizontal axis (left/right)
        if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.3) {
            hAxisValue += Input.GetAxis("Horizontal") * Time.deltaTime;
        }
        else {
            hAxisValue = 0;
        }

        if (hAxisValue > axisThreshold) {
            processInputEvent(InputEvent.RIGHT);
            hAxisValue = 0;
        }
        else if (hAxisValue < axisThreshold * -1) {
            processInputEvent(InputEvent.LEFT);
            hAxisValue = 0;
        }

		// single key presses
        if (Input.GetKeyUp("w") || Input.GetKeyUp("up")) {
            processInputEvent(InputEvent.UP);
        }
		if (Input.GetKeyUp("s") || Input.GetKeyUp("down")) {
			processInputEvent(InputEvent.DOWN);
		}
		if (Input.GetKeyUp("a") || Input.GetKeyUp("left")) {
            processInputEvent(InputEvent.LEFT);
        }
        if (Input.GetKeyUp("d") || Input.GetKeyUp("right")) {
            processInputEvent(InputEvent.RIGHT);
        }
		if (Input.GetKeyUp("return") || Input.GetKeyUp("enter") || Input.GetKeyUp("joystick button 0")) {
			processInputEvent(InputEvent.ACCEPT);
		}
		if (Input.GetKeyUp("escape") || Input.GetKeyUp("backspace") || Input.GetKeyUp("joystick button 1")) {
			processInputEvent(InputEvent.CANCEL);
		}
	}

	/// <summary>
	/// Treats the levels as rows of three. UP moves back a row only beyond option 3, DOWN moves
	/// ahead a row unless back is selected, and LEFT from the first level goes to back.
	/// </summary>
	private void processInputEvent(InputEvent input) {
        switch (input) {
            case InputEvent.ACCEPT:
                if (optionSelected >= 0) {
                    this.options[optionSelected].PerformAction();
                }
                break;

            case InputEvent.CANCEL:
                keyEventDisabled = false;
                changeMenu(MenuType.PLAY);
                break;

            case InputEvent.UP:
                if (optionSelected > 3)
                {
                    increaseSelectedMenuOption(-3);
                }
                break;

            case InputEvent.DOWN:
                if (optionSelected != 0)
                {
                    increaseSelectedMenuOption(3);
                }                
                break;

            case InputEvent.LEFT:
                if (optionSelected == 1) // only back button available
                {
                    selectMenuOption(0);
                }
                else
				{
					increaseSelectedMenuOption(-1);
				}
                break;

            case InputEvent.RIGHT:
                increaseSelectedMenuOption(1);
                break;
        }

    }

    /// <summary>
    /// Steps past locked levels in the given direction and stops at back or beyond either end. The
    /// local selected shadows the menu field, which is left alone. Example: from 2 with a step of
    /// -1 and level 1 locked, the index goes to 1, then 0, and back is selected.
    /// </summary>
    private void increaseSelectedMenuOption(int increment)
    {
        int selected = optionSelected + increment;

		while (selected > 0 && selected <= options.Count - 1 && !LevelManager.CanAccessLevel(options[selected].Name)) {
            selected += increment;
        }

        selectMenuOption(selected);
    }

	/// <summary>
	/// An out-of-range index leaves optionSelected unchanged but still refocuses its current
	/// button.
	/// </summary>
	private void selectMenuOption(int index) {
		if (options.Count > 0 && index >= 0 && index <= options.Count - 1) {
			optionSelected = index;
		}

		OverlayManager.Instance.SetFocus(optionButtons[optionSelected]);
	}
	
	/// <summary>
	/// An option that is not found gives -1, which leaves the selection unchanged.
	/// </summary>
	private void selectMenuOption(Option option) {
		this.selectMenuOption(options.IndexOf(option));
	}
	
}
