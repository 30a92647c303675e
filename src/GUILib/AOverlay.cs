namespace GUILib {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// <para> A screen layer of elements. A modal overlay takes all input while it shows.
    /// </summary>
    public abstract class AOverlay {
        List<IElement> elements = new List<IElement>();
        bool modal;
        bool visible;
        int zIndex;
        string name;

        /// <summary> Raised with the focused element on a key press meant for this overlay.
        /// </summary>
        public event OnKeyDelegate KeyDown;

        protected AOverlay() : this(false) { }

        protected AOverlay(bool modal) {
            this.modal = modal;
            visible = true;
            name = GetType().Name;
        }

        public void AddElement(IElement element) {
            elements.Add(element);
        }

        public void RemoveElement(IElement element) {
            elements.Remove(element);
        }

        /// <summary> Higher values are drawn on top.
        /// </summary>
        public int ZIndex {
            get { return zIndex; }
            set { zIndex = value; }
        }

        public bool Visible {
            get { return visible; }
            set { visible = value; }
        }

        public bool Modal {
            get { return modal; }
        }

        /// <summary> Name of the overlay; the class's name unless set.
        /// </summary>
        public string Name {
            get { return name; }
            set { name = value; }
        }

        /// <summary> Called once a frame by the OverlayManager.
        /// </summary>
        public virtual void Update() {
        }

        public virtual void DrawGUI() {
            foreach (IElement e in elements.ToArray()) {
                if (e.Visible) {
                    e.DrawGUI();
                }
            }
        }

        /// <summary> Whether the element belongs to this overlay, directly or inside a box.
        /// </summary>
        public bool Contains(IElement element) {
            return Box.Contains(elements, element);
        }

        /// <summary> Raises KeyDown; true when a handler took the key.
        /// </summary>
        public bool OnKeyDown(IElement src, KeyCode key) {
            return KeyDown != null && KeyDown(src, key);
        }
    }
}
