namespace GUILib {
    using UnityEngine;

    /// <summary>
    /// <para> Button component: raises Click on a mouse-up inside it.
    /// </summary>
    public class Button : AClickableElement {
        public Button() : base() { }

        #region Overrides

        public override void DrawGUI() {
            base.DrawGUI();
            GUI.enabled = IsEnabled;
            GUI.SetNextControlName(GUID);
            if (GUI.Button(Rect, Text, CurrentStyle) && OverlayManager.Instance.TakesInput) {
                OnClick();
            }
        }

        #endregion
    }
}
