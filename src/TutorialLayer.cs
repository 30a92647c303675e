/*
 * Shows nine styled tutorial labels one at a time along the bottom of the screen. The constructor
 * builds the labels and attaches only the first; advancing removes the label at currentStep and
 * attaches the next one.
 */
using System.Collections.Generic;
using GUILib;
using UnityEngine;

public class TutorialLayer : AOverlay {
	private int currentStep;
	private List<Label> steps;
	private Button next;
	private Logger logger;

	public TutorialLayer() : base() {
		this.currentStep = 0;
		this.steps = new List<Label>();
		logger = Console.Instance.GetLogger("Tutorial");

		initSteps(this.steps);

		if(this.steps.Count > 0)
			this.AddElement(this.steps[0]);
	}

	private void initSteps(List<Label> steps) {
		Label text = new Label();
		text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.WASD");
		this.steps.Add(text);

        text = new Label();
        text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.CAM");
        this.steps.Add(text);

        text = new Label();
        text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.MOVE");
        this.steps.Add(text);

        text = new Label();
        text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.COLLECT");
        this.steps.Add(text);

        text = new Label();
        text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.MINIMAP");
        this.steps.Add(text);

        text = new Label();
        text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.RELEASE");
        this.steps.Add(text);

		text = new Label();
		text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.ATTACK");
		this.steps.Add(text);

		text = new Label();
		text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.GENERATE");
		this.steps.Add(text);

		text = new Label();
		text.ClassStyle = GUILib.StyleParser.Instance.GetStyle("Tutorial.COUNTER");
		this.steps.Add(text);

		// Names the labels Step 0 to Step 8 and bottom-aligns each one using its MarginBottom, or
		// 20 when none is set. The layout is computed once from the screen size, so with a height
		// of 1080, a label 60 high and no margin, Top is 1000.
		int stepCount = 0;
		foreach(Label step in this.steps) {
			step.Name = "Step " + stepCount;
			
			float margin = step.ClassStyle.MarginBottom.HasValue ? step.ClassStyle.MarginBottom.Value : 20f;
			step.Top = Screen.height - step.Height - margin;
			step.Width = Screen.width;

			stepCount++;
		}
	}

	/// <summary>
	/// Callers must stop at the last step, because steps[currentStep] would then be past the end of
	/// the list.
	/// </summary>
	public void GoNext() {
		this.logger.Debug("next step" + this.currentStep);
		this.currentStep++;
		this.RemoveElement(this.steps[this.currentStep-1]);
		this.AddElement(this.steps[this.currentStep]);
	}

	/// <summary>
	/// At the end it logs and steps back to the last index, but that label has already been
	/// removed, so nothing stays attached.
	/// </summary>
	private void nextClickHandler(IElement src) {
		if(this.steps.Count > 0) {
			this.RemoveElement(this.steps[this.currentStep]);
			this.currentStep++;
			if(this.steps.Count > this.currentStep) {
				this.AddElement(this.steps[this.currentStep]);
			}
			else {
				logger.Debug("Tutorial has been finished");
				this.currentStep--;
			}
		}
	}
}
