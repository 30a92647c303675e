namespace GUILib {
    using System;
    using UnityEngine;

    /// <summary>
    /// <para> Box element for editing text.
    /// </summary>
    public class EditBox : AClickableElement, ICloneable, IChangeEvents {
        /// <summary>
        /// <para> Temporary text property, which can be changed and compared with property text.
        /// </summary>
        string tempText;

        /// <summary>
        ///  <para> Display mask. (for password for example)
        /// </summary>
        bool masked;

        /// <summary>
        /// <para> Only for changing text.
        /// </summary>
        bool changeable;

        /// <summary>
        /// <para> Store Change delegate with avalaible methods in format bool Function(IChangeEvents sender).
        /// </summary>
        OnChangeDelegate changeStorage;

        /// <summary> Construct default EditBox without parameters.
        /// <para> Changeable = true and tempText = string.Empty.
        /// </summary>
        public EditBox() : base() {
            changeable = true;

            tempText = string.Empty;
        }

        /// <summary> Builds instance of EditBox by source EditBox.
        /// <para>All properties equal source properties.
        /// </summary>
        public EditBox(EditBox source) : base(source) {
            changeable = source.changeable;
            masked = source.masked;

            tempText = source.tempText;
        }

        /// <summary> Event Changed, raised by method OnChange.
        /// <para> Parameter IChangeEvents sender - EditBox.
        /// </summary>
        public event OnChangeDelegate Changed {
            add { changeStorage += value; }
            remove { changeStorage -= value; }
        }

        /// <summary> Display mask. (for password for example)
        /// <para> Gets or sets if text is displayed masked with * characters or not.
        /// </summary>
        public bool Masked {
            get { return masked; }
            set { masked = value; }
        }

        #region Overrides

        /// <summary>
        /// <para> Draw gui with changes of current text (only in the tempText and temprarily).
        /// <para> If text changed and element is changeable, Text is updated and OnChange is called.
        /// </summary>
        public override void DrawGUI() {
            base.DrawGUI();
            // sets gui cotrol name and active or onmouse status
            GUI.enabled = IsEnabled;

            // The control is named by GUID so that Unity focus calls such as GUI.FocusControl can
            // address this field.
            GUI.SetNextControlName(GUID);

            // uses temprary text and display off user by one of two ways
            if (masked) {
                // The field is fed Text, not tempText. When the box is not changeable, keystrokes
                // are dropped and Text is shown again each frame.
                tempText = GUI.PasswordField(Rect, Text, '*', CurrentStyle);
            }
            else {
                tempText = GUI.TextField(Rect, Text, CurrentStyle);
            }

            // temporary text is changed, the new text is stored and change is notified
            if (changeable && !tempText.Equals(Text)) {
                // The setter also copies the value into tempText, which keeps both strings equal
                // until the next edit.
                Text = tempText;
                OnChange();
            }
        }
        #endregion

        #region Properties

        /// <summary> Gets or sets text, also updating the temporary text.
        /// </summary>
        public override string Text {
            get { return base.Text; }
            set {
                base.Text = value;
                tempText = value;
            }
        }
        #endregion

        /// <summary>
        /// <para> OnChange method. Which calling notify its methods by delegate.
        /// </summary>
        public bool OnChange() {
            if (changeStorage != null) {
                // calling methods
                changeStorage(this);
                // True means a handler existed and was called, not that it succeeded.
                return true;
            }
            return false;
        }

        /// <summary> Only for changing text.
        /// <para> Grants functionality changing?
        /// </summary>
        public bool Changeable {
            get { return changeable; }
            set {
                changeable = value;
            }
        }

        /// <summary> Ready for changing, but may be not enabled.
        /// <para> Is component changeable and enable in the same time.
        /// <para> Changeable == true && Enabled == true.
        /// </summary>
        public bool IsChangeable {
            get { return Changeable && IsEnabled; }
        }

        #region ICloneable Members

        /// <summary>
        /// <para> Returns a new EditBox that is a copy of this instance.
        /// </summary>
        public new object Clone() {
            // This hides the base Clone. ICloneable calls reach it, but calls through a base-typed
            // variable do not.
            return new EditBox(this);
        }

        #endregion
    }
}
