/*
 * Draws a read-only text label at the element's rectangle with its current style, fixed to the
 * normal style state, and copies itself through a copy constructor.
 */
namespace GUILib {
    using System;
    using GUILib.Types;
    using UnityEngine;

    /// <summary>
    /// <para> Label component.
    /// </summary>
    public class Label : AElement, ICloneable {
        /// <summary> Construct default Label.
        /// </summary>
        public Label() : base() { }

        public Label(Label source) : base(source) { }

        #region Overrides

        /// <summary> Label draw.
        /// </summary>
        public override void DrawGUI() {
            base.DrawGUI();
            // GUI.enabled is shared Unity state, so it is set per element before drawing.
            GUI.enabled = IsEnabled;
            GUI.Label(Rect, Text, CurrentStyle);
        }

        /// <summary>
        /// Hover or active states never change a label's look.
        /// </summary>
        protected override StyleStateType CurrentState {
            get { return StyleStateType.Normal; }
        }
        #endregion

        #region ICloneable Members

        public new object Clone() {
            return new Label(this);
        }
        #endregion
    }
}
