using GUILib;
using UnityEngine;

public class BlackScreenLayer : AOverlay
{
	public BlackScreenLayer ()
	{
		ZIndex = 999999; // High value - show on top of almost anything
		
		Box box = new Box();
		box.ClassStyle = GUILib.StyleParser.Instance.GetStyle("FlyOut.blackscreen");
		// The size is read once, in the constructor, and does not follow later screen size
		// changes.
		box.Width = Screen.width;
		box.Height = Screen.height;
		AddElement(box);
	}
}
