using GUILib;
using UnityEngine;

/// <summary>
/// The layer that contains all the black bars (letterBox)
/// with the matching aspectRatio of '2.35:1'
/// Ratio = barHeight / screenHeight
/// </summary>
public class LetterBoxLayer : AOverlay {

	public LetterBoxLayer() {
        // Each bar is one twelfth of the screen height, capped at 100 pixels, e.g. 720 / 12 = 60
        // and 1440 / 12 = 120, capped to 100.
        float ratio = 1f / 12f;
        float barHeight = Mathf.Min(100, Screen.height * ratio);

        //set the zIndex of this layer higher than the normal (0)
        ZIndex = -1;

        //create the top bar
        Label topBar = new Label();
        topBar.ClassStyle = StyleParser.Instance.GetStyle("Tutorial.Bar");
        topBar.Width = Screen.width;
        topBar.Height = barHeight;
        AddElement(topBar);

        //create the bottom bar
        Label bottomBar = new Label();
        bottomBar.ClassStyle = StyleParser.Instance.GetStyle("Tutorial.Bar");
        bottomBar.Width = Screen.width;
        bottomBar.Height = barHeight;
        // The bottom bar sits flush against the screen edge because its top is the screen height
        // minus the bar height.
        bottomBar.Top = Screen.height - bottomBar.Height;
        AddElement(bottomBar);
    }
}
