namespace GUILib.Types {
    /// <summary>
    /// <para> State an element is drawn in.
    /// </summary>
    public enum StyleStateType {
        Normal,
        Hover,
        Focus
    }

    /// <summary>
    /// <para> Properties of a Style, as named in the style files.
    /// </summary>
    public enum StylePropertyType {
        Top, Left, Width, Height, MarginTop, MarginRight, MarginBottom, FontSize, Visible, BackgroundColor, Background, Text
    }

    /// <summary>
    /// <para> Level of a console line.
    /// </summary>
    public enum LoggerLevel {
        Debug,
        Error
    }
}
