namespace GUILib {
    using UnityEngine;

    /// <summary>
    /// <para> Element that takes the mouse: enter, exit and move while the pointer is over it, and clicks.
    /// </summary>
    public abstract class AClickableElement : AElement, IMouseEvents {
        /// <summary>
        /// <para> Whether the pointer was over the element at the last mouse event.
        /// </summary>
        bool mouseOver;

        public event OnMouseDelegate MouseEnter;
        public event OnMouseDelegate MouseExit;
        public event OnMouseDelegate MouseMove;
        public event OnClickDelegate Click;

        protected AClickableElement() : base() { }

        protected AClickableElement(AClickableElement source) : base(source) { }

        #region Overrides

        /// <summary> Passes mouse events of the overlay that takes input to the element.
        /// </summary>
        public override void DrawGUI() {
            base.DrawGUI();
            EventType type = Event.current.type;
            if (OverlayManager.Instance.TakesInput && (type == EventType.MouseMove || type == EventType.MouseDown || type == EventType.MouseUp)) {
                OnMouse(Event.current.mousePosition);
            }
        }

        #endregion

        #region IMouseEvents Members

        /// <summary> Raises enter or exit when the pointer crosses the border, and move while it moves inside.
        /// </summary>
        public bool OnMouse(Vector2 mousePos) {
            bool inside = Rect.Contains(mousePos);
            bool handled = false;
            if (inside != mouseOver) {
                mouseOver = inside;
                handled = inside ? OnMouseEnter(mousePos) : OnMouseExit(mousePos);
            }
            if (inside && Event.current.type == EventType.MouseMove) {
                handled = OnMouseMove(mousePos) || handled;
            }
            return handled;
        }

        public bool OnMouseEnter(Vector2 mousePos) {
            if (MouseEnter == null) {
                return false;
            }
            MouseEnter(this, mousePos);
            return true;
        }

        public bool OnMouseExit(Vector2 mousePos) {
            if (MouseExit == null) {
                return false;
            }
            MouseExit(this, mousePos);
            return true;
        }

        public bool OnMouseMove(Vector2 mousePos) {
            if (MouseMove == null) {
                return false;
            }
            MouseMove(this, mousePos);
            return true;
        }

        #endregion

        /// <summary> Raises Click; true when a handler was called.
        /// </summary>
        public bool OnClick() {
            if (Click == null) {
                return false;
            }
            Click(this);
            return true;
        }
    }
}
