namespace GUILib {
    using UnityEngine;

    /// <summary>
    /// <para> Image component: draws the background texture of its style.
    /// </summary>
    public class Image : AElement {
        public Image() : base() { }

        public Image(Image source) : base(source) { }

        #region Overrides

        public override void DrawGUI() {
            base.DrawGUI();
            Texture2D texture = CurrentStyle.normal.background;
            if (texture != null) {
                GUI.DrawTexture(Rect, texture);
            }
        }

        #endregion
    }
}
