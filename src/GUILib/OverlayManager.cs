namespace GUILib {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// <para> Keeps the overlays of the game, updates and draws them and passes input and focus on.
    /// </summary>
    public class OverlayManager {
        static OverlayManager instance;

        List<AOverlay> overlays = new List<AOverlay>();
        IElement focused;
        bool focusChanged;
        bool takesInput = true;

        OverlayManager() { }

        public static OverlayManager Instance {
            get {
                if (instance == null) {
                    instance = new OverlayManager();
                }
                return instance;
            }
        }

        public ReadOnlyCollection<AOverlay> Overlays {
            get { return overlays.AsReadOnly(); }
        }

        /// <summary> The topmost visible modal overlay, else null.
        /// </summary>
        public AOverlay ModalOverlay {
            get { return sorted().LastOrDefault(o => o.Visible && o.Modal); }
        }

        /// <summary> Whether the overlay being drawn takes mouse input: every overlay while no modal one
        /// <para> shows, else only the modal one.
        /// </summary>
        public bool TakesInput {
            get { return takesInput; }
        }

        public void AddOverlay(AOverlay overlay) {
            if (!overlays.Contains(overlay)) {
                overlays.Add(overlay);
            }
        }

        public void RemoveOverlay(AOverlay overlay) {
            overlays.Remove(overlay);
        }

        /// <summary> Starts the overlays of a new scene: focus left from before is dropped.
        /// </summary>
        public void Start() {
            ClearFocus();
        }

        /// <summary> Runs the console key and each overlay's Update.
        /// </summary>
        public void Update() {
            global::Console.Instance.Update();
            foreach (AOverlay overlay in overlays.ToArray()) {
                overlay.Update();
            }
        }

        /// <summary> Draws the visible overlays by ZIndex, higher on top. Key presses go to the modal
        /// <para> overlay, else to the focused element's overlay.
        /// </summary>
        public void DrawGUI() {
            if (focusChanged) {
                GUI.FocusControl(focused != null ? focused.GUID : string.Empty);
                focusChanged = false;
            }

            AOverlay modal = ModalOverlay;
            if (Event.current.type == EventType.KeyDown) {
                AOverlay target = modal ?? overlays.FirstOrDefault(o => o.Contains(focused));
                if (target != null) {
                    target.OnKeyDown(focused, Event.current.keyCode);
                }
            }

            foreach (AOverlay overlay in sorted()) {
                if (overlay.Visible) {
                    takesInput = modal == null || overlay == modal;
                    overlay.DrawGUI();
                }
            }
            takesInput = true;
        }

        public void SetFocus(IElement element) {
            focused = element;
            focusChanged = true;
        }

        public void ClearFocus() {
            SetFocus(null);
        }

        List<AOverlay> sorted() {
            return overlays.OrderBy(o => o.ZIndex).ToList();
        }
    }
}
