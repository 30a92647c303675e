using GUILib;
using UnityEngine;

/// <summary>
/// This overlay displays the sandbox info text.
/// </summary>
public class SandboxLayer : AOverlay
{
    public SandboxLayer()
    {
        Label Info = new Label();
        // Size and text come from the "SandboxLayer.Info" style alone.
        Info.ElementStyle = StyleParser.Instance.GetStyle("SandboxLayer.Info");
        AddElement(Info);
    }
}
