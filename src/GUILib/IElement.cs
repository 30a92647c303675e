namespace GUILib {
    /// <summary>
    /// <para> Element of an overlay or a box.
    /// </summary>
    public interface IElement {
        string Name { get; set; }

        /// <summary> Unique id, used as the GUI control name so keyboard focus can follow the element.
        /// </summary>
        string GUID { get; }

        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        bool Visible { get; set; }

        void DrawGUI();
    }
}
