using GUILib;
using UnityEngine;

/// <summary>
/// This overlay displays the name of the level at the start of a new level.
/// </summary>
public class LevelNameLayer : AOverlay {
    public LevelNameLayer() {
        ZIndex = 999999;
        Label levelNameLabel = new Label();
        levelNameLabel.ClassStyle = StyleParser.Instance.GetStyle("FlyIn.Box");

        // A scene found in the available-levels list shows its styled title
        // "LevelSelect.L<index>"; any other scene falls back to its raw scene name.
        int index = LevelManager.GetAvailableLevels().IndexOf(Application.loadedLevelName);
        if (index == -1) {
            levelNameLabel.Text = Application.loadedLevelName;
        }
        else {
            levelNameLabel.Text = StyleParser.Instance.GetStyle("LevelSelect.L" + index).Text;
        }
        levelNameLabel.Width = Screen.width;
        // Height comes from the "FlyIn.Box" style, so the banner rests on the bottom edge of the
        // screen.
        levelNameLabel.Top = Screen.height - levelNameLabel.Height;
        AddElement(levelNameLabel);
    }
}
