namespace GUILib {
    using UnityEngine;

    /// <summary>
    /// <para> DragElement class.
    /// </summary>
    public class DragElement : ACollectionDummy {
        /// <summary>
        /// <para> Drag settings of the element.
        /// </summary>
        DragSettings dragSettings;

        /// <summary>
        /// <para> Construct default DragElement. Element is visible on loading.
        /// </summary>
        public DragElement(IElement dragElement) : base() {
            Element = dragElement;
            dragSettings = new DragSettings(null, null, null);

            if (Element != null) {
                // The own drag marker is only switched on when an element is given. With a null
                // element, DrawGUI draws nothing.
                dragSettings.ShowOwnDragMarker = true;
            }

            // Visible is set before any drawing, so a new drag element shows on the first DrawGUI
            // call.
            visible = true;
        }

        /// <summary>
        /// <para> Construct DragElement with own DragSettings. Element is visible on loading.
        /// </summary>
        public DragElement(IElement dragElement, DragSettings dragSettings) : base() {
            Element = dragElement;
            this.dragSettings = dragSettings;
            visible = true;
        }

        #region Overrides

        /// <summary>
        /// <para> Draw gui with element from collection.
        /// </summary>
        public void DrawGUI() {
            if (IsVisible && Element != null) {

                // Position changes only on Repaint events, so every pass within one frame uses the
                // same coordinates. For example, mouse (100, 50) with offset (10, -5) gives left
                // 110 and top 45.
                if (UnityEngine.Event.current.type == UnityEngine.EventType.Repaint) {
                    Element.Left = UnityEngine.Event.current.mousePosition.x + dragSettings.MouseOffset.x;
                    Element.Top = UnityEngine.Event.current.mousePosition.y + dragSettings.MouseOffset.y;
                }

                Element.DrawGUI();
            }
        }

        #endregion

        #region Properties

        /// <summary> Drag settings property of the element.
        /// <para> Gets or sets the drag settings.
        /// </summary>
        public DragSettings Settings {
            get { return dragSettings; }
            set { dragSettings = value; }
        }

        #endregion
    }
}
