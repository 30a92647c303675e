namespace GUILib {
    using System;
    using GUILib.Types;
    using UnityEngine;

    /// <summary>
    /// <para> Base of all elements. Text, position, size and visibility come from the element's own value,
    /// <para> else its ElementStyle, else its ClassStyle, else nothing, 0 and true.
    /// </summary>
    public abstract class AElement : IElement {
        string name;
        string guid;
        string text;
        float? left, top, width, height;
        bool? visible;
        bool enabled;
        Style elementStyle;
        Style classStyle;

        /// <summary> Construct default element with its own empty ElementStyle.
        /// </summary>
        protected AElement() {
            guid = Guid.NewGuid().ToString();
            enabled = true;
            elementStyle = new Style();
        }

        /// <summary> Builds element by source element; only the GUID is new.
        /// </summary>
        protected AElement(AElement source) : this() {
            name = source.name;
            text = source.text;
            left = source.left;
            top = source.top;
            width = source.width;
            height = source.height;
            visible = source.visible;
            enabled = source.enabled;
            elementStyle = source.elementStyle;
            classStyle = source.classStyle;
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public string GUID {
            get { return guid; }
        }

        public virtual string Text {
            get { return text ?? pick(s => s.Text) ?? string.Empty; }
            set { text = value; }
        }

        public float Left {
            get { return left ?? pick(s => s.Left) ?? 0; }
            set { left = value; }
        }

        public float Top {
            get { return top ?? pick(s => s.Top) ?? 0; }
            set { top = value; }
        }

        public float Width {
            get { return width ?? pick(s => s.Width) ?? 0; }
            set { width = value; }
        }

        public float Height {
            get { return height ?? pick(s => s.Height) ?? 0; }
            set { height = value; }
        }

        public bool Visible {
            get { return visible ?? pick(s => s.Visible) ?? true; }
            set { visible = value; }
        }

        public bool Enabled {
            get { return enabled; }
            set { enabled = value; }
        }

        public bool IsEnabled {
            get { return enabled; }
        }

        /// <summary> Style of this element alone; overrides the ClassStyle.
        /// </summary>
        public Style ElementStyle {
            get { return elementStyle; }
            set { elementStyle = value; }
        }

        /// <summary> Style shared by a class of elements.
        /// </summary>
        public Style ClassStyle {
            get { return classStyle; }
            set { classStyle = value; }
        }

        public Rect Rect {
            get { return new Rect(Left, Top, Width, Height); }
        }

        protected virtual StyleStateType CurrentState {
            get { return StyleStateType.Normal; }
        }

        /// <summary> Unity style to draw with: font size and background of the element and class styles.
        /// </summary>
        protected GUIStyle CurrentStyle {
            get {
                GUIStyle style = new GUIStyle();
                style.fontSize = pick(s => s.FontSize) ?? 0;
                style.normal.background = pick(s => s.Background);
                return style;
            }
        }

        public virtual void DrawGUI() {
        }

        /// <summary> The value of the ElementStyle, else of the ClassStyle, else null.
        /// </summary>
        T? pick<T>(Func<Style, T?> value) where T : struct {
            return (elementStyle != null ? value(elementStyle) : null) ?? (classStyle != null ? value(classStyle) : null);
        }

        T pick<T>(Func<Style, T> value) where T : class {
            return (elementStyle != null ? value(elementStyle) : null) ?? (classStyle != null ? value(classStyle) : null);
        }
    }
}
