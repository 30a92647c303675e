using UnityEngine;

namespace GUILib
{
    public delegate void AssetBundleLoadCompleted(string name);
    public delegate void ConsoleDataChanged();
    public delegate void ConsoleOut(string message, Types.LoggerLevel level);
    public delegate void ExecuteCommandProc(string parameters);
    /// <summary>
    /// Elements whose value can change; Changed fires through OnChange when Changeable allows it.
    /// </summary>
    public interface IChangeEvents
    {
        event OnChangeDelegate Changed;

        bool IsChangeable { get; }

        bool Changeable { get; set; }

        bool OnChange();
    }
    /// <summary>
    /// Elements taking part in drag and drop; the bool results report whether the event was
    /// handled.
    /// </summary>
    public interface IDragEvents
    {
        event OnDragDelegate DragOver;
        event OnDragDelegate DragDrop;
        event OnDragStartDelegate DragStart;
        bool IsDraggable { get; }

        bool Draggable { get; set; }

        DragElement DragElement { get; set; }

        bool OnDragOver(IElement dragElement);
        bool OnDragDrop(IElement dragElement);
        bool OnDragStart();
    }

 /// <summary>
 /// Key events for focused elements; the bool result reports handling.
 /// </summary>
 public interface IKeyEvents {
		event OnKeyDelegate KeyDown;
		event OnKeyDelegate KeyUp;

		bool OnKeyDown(KeyCode key);
		bool OnKeyUp(KeyCode key);
	}
    /// <summary>
    /// Pointer events carrying the mouse position at the time of the event.
    /// </summary>
    public interface IMouseEvents
    {
        event OnMouseDelegate MouseEnter;
        event OnMouseDelegate MouseExit;
        event OnMouseDelegate MouseMove;
        bool OnMouse(Vector2 mousePos);
        bool OnMouseEnter(Vector2 mousePos);
        bool OnMouseExit(Vector2 mousePos);
        bool OnMouseMove(Vector2 mousePos);
    }

  /// <summary>
  /// Raised when the element is selected.
  /// </summary>
  public interface ISelectEvents {
        event OnSelectDelegate Select;
        void OnSelect();
    }

    /// <summary>
    /// Raised with the element whose value changed.
    /// </summary>
    public delegate void OnChangeDelegate(IElement src);
    /// <summary>
    /// Raised with the element that was clicked.
    /// </summary>
    public delegate void OnClickDelegate(IElement src);

    /// <summary>
    /// Invoked when an element is dragged over this element.
    /// </summary>
    /// <param name="dragElement">The element that is dragged.</param>
    public delegate bool OnDragDelegate(IElement src, IElement dragElement);

    /// <summary>
    /// Invoked when dragging for an element starts.
    /// </summary>
    public delegate bool OnDragStartDelegate(IElement src);

    /// <summary>
    /// Invoked when a key is pressed on an in focus element.
    /// </summary>
    public delegate bool OnKeyDelegate(IElement src, KeyCode key);

    /// <summary>
    /// Invoked when the mouse moves on an element.
    /// </summary>
    public delegate void OnMouseDelegate(IElement src, Vector2 mousePos);

    /// <summary>
    /// Invoked when an element loses focus.
    /// </summary>
    public delegate void OnReleaseDelegate(IElement src);

    /// <summary>
    /// Raised with the element that was selected.
    /// </summary>
    public delegate void OnSelectDelegate(IElement src);
    /// <summary>
    /// Called when a style value is set.
    /// </summary>
    public delegate void UpdateHandler(Types.StylePropertyType type);
}
