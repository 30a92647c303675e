namespace GUILib {
    using UnityEngine;

    /// <summary>
    /// <para> Settings of a drag: where the dragged element sits from the pointer.
    /// </summary>
    public class DragSettings {
        Vector2 mouseOffset;
        bool showOwnDragMarker;

        /// <summary> The marker textures are not drawn here; a null offset puts the element at the pointer.
        /// </summary>
        public DragSettings(Texture dragMarker, Texture noDropMarker, Vector2? mouseOffset) {
            this.mouseOffset = mouseOffset ?? Vector2.zero;
        }

        public Vector2 MouseOffset {
            get { return mouseOffset; }
            set { mouseOffset = value; }
        }

        /// <summary> Whether the dragged element itself is drawn as marker.
        /// </summary>
        public bool ShowOwnDragMarker {
            get { return showOwnDragMarker; }
            set { showOwnDragMarker = value; }
        }
    }
}
