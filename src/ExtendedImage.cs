using GUILib;
using UnityEngine;

/// <summary>
/// An image with the ability to change the angle and
/// transparency of the image
/// </summary>
public class ExtendedImage : Image, System.ICloneable {
    public float Angle;	//the angle of rotation in degrees (CW)
    private Vector2 position;
    private Rect lastRect;
    private Matrix4x4 matrix;
    private Color color, tempColor;
    private float alpha;

    public ExtendedImage() {
        Angle = 0;
        alpha = 1;
        color = Color.white;
    }

    /// <summary>
    /// Copy constructor that gets called when cloning this object
    /// </summary>
    /// <param name="src">the source</param>
    public ExtendedImage(ExtendedImage src) : base(src) {
        // The source's color is copied first; the Alpha setter then keeps it with the source's alpha.
        this.Angle = src.Angle;
        this.color = src.color;
        this.Alpha = src.Alpha;
    }

    /// <summary>
    /// Sets the global rotation matrix and color, draws itself and
    /// resets tge matrix and color.
    /// </summary>
	public override void DrawGUI() {
        // Drawing happens only on Repaint, so layout and input events never see the rotated
        // matrix.
        if (Event.current.type == EventType.Repaint) {
            Rect finalRect = Rect;
            // The pivot is recomputed only when the rect changes, so moving or resizing the image
            // re-centres the rotation on its middle.
            if (!lastRect.Equals(finalRect)) {
                lastRect = finalRect;
                position = new Vector2(Left + Width / 2, Top + Height / 2);
            }
            // GUI.color and GUI.matrix are global GUI state; saving them first and restoring them
            // after drawing keeps the tint and rotation from leaking into every element drawn
            // later.
            tempColor = GUI.color;
            matrix = GUI.matrix;
            GUI.color = color;
            GUIUtility.RotateAroundPivot(Angle, position);
            base.DrawGUI();
            GUI.color = tempColor;
            GUI.matrix = matrix;
        }
    }

    /// <summary>
    /// Getter and setter of the transparency.
    /// Value ranges from 0 (transparent) to 1 (opaque).
    /// Outside of bounds gets clipped to within range.
    /// </summary>
    public float Alpha {
        get { return this.alpha; }
        set {
            // Clamped to 0..1, e.g. 1.5 becomes 1 and -0.2 becomes 0, and the stored color takes
            // the new alpha at once.
            alpha = Mathf.Min(1, Mathf.Max(0, value));
            color = new Color(color.r, color.g, color.b, alpha);
        }
    }

    /// <summary>
    /// Only the RGB parts are taken from the argument; the current Alpha is kept, so SetColor never
    /// changes transparency.
    /// </summary>
    public void SetColor(Color color) {
        this.color = new Color(color.r, color.g, color.b, alpha);
    }

    /// <summary>
    /// Clones it self by using the cloning constructor
    /// </summary>
    /// <returns>the cloned of itself</returns>
    public object Clone() {
        return new ExtendedImage(this);
    }
}
