namespace GUILib {
    /// <summary>
    /// <para> Stands in a collection for one element it carries, such as a dragged element.
    /// </summary>
    public abstract class ACollectionDummy {
        /// <summary>
        /// <para> Visibility of the dummy.
        /// </summary>
        protected bool visible;

        IElement element;

        protected ACollectionDummy() { }

        /// <summary> The carried element.
        /// </summary>
        public IElement Element {
            get { return element; }
            set { element = value; }
        }

        public bool IsVisible {
            get { return visible; }
        }
    }
}
