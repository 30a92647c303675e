namespace GUILib {
    using UnityEngine;

    /// <summary>
    /// <para> Drawing style of elements. Unset values are null and leave the choice to the next style.
    /// </summary>
    public class Style {
        public float? Top { get; set; }
        public float? Left { get; set; }
        public float? Width { get; set; }
        public float? Height { get; set; }
        public float? MarginTop { get; set; }
        public float? MarginRight { get; set; }
        public float? MarginBottom { get; set; }
        public int? FontSize { get; set; }
        public bool? Visible { get; set; }
        public Color? BackgroundColor { get; set; }
        public Texture2D Background { get; set; }
        public string Text { get; set; }
    }
}
