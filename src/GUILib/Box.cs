namespace GUILib {
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// <para> Container: draws its box and its children placed relative to it.
    /// </summary>
    public class Box : AElement {
        List<IElement> elements = new List<IElement>();

        public Box() : base() { }

        public void AddElement(IElement element) {
            elements.Add(element);
        }

        /// <summary> Inserts at index; lower indices are drawn first, beneath the others.
        /// </summary>
        public void InsertElement(int index, IElement element) {
            elements.Insert(index, element);
        }

        /// <summary> Whether the element is a child of this box or of a box inside it.
        /// </summary>
        public bool Contains(IElement element) {
            return Contains(elements, element);
        }

        internal static bool Contains(List<IElement> elements, IElement element) {
            foreach (IElement e in elements) {
                if (e == element || (e is Box && ((Box)e).Contains(element))) {
                    return true;
                }
            }
            return false;
        }

        #region Overrides

        public override void DrawGUI() {
            base.DrawGUI();
            GUI.enabled = IsEnabled;
            GUI.Box(Rect, Text, CurrentStyle);
            GUI.BeginGroup(Rect);
            foreach (IElement e in elements.ToArray()) {
                if (e.Visible) {
                    e.DrawGUI();
                }
            }
            GUI.EndGroup();
        }

        #endregion
    }
}
