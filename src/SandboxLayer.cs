using GUILib;
using UnityEngine;

/// <summary>
/// This overlay displays the sandbox info text.
/// </summary>
public class SandboxLayer : AOverlay
{
    public SandboxLayer()
    {
        Label info = new Label();
        // Size and text come from the "SandboxLayer.Info" style alone.
        info.ElementStyle = StyleParser.Instance.GetStyle("SandboxLayer.Info");
        AddElement(info);
    }
}
