/*
 * Draws a player-centred minimap. A styled frame holds an inner box containing a background, one
 * label per tracked GameObject and a rotating player indicator. The constructor reads the scale
 * from the GameLoop on the main camera, loads the tree styles, then builds a dictionary that maps
 * each object to its label. Each UpdatePlayerPosition call stores the player's position and
 * heading, then UpdateTrees restyles and moves every label relative to the player.
 */
using GUILib;
using System.Collections.Generic;
using UnityEngine;
public class MiniMapLayer : AOverlay {
    private Box miniMap, box;
    private ExtendedImage player;

    private float xFactor, yFactor, innerHeight, innerWidth, minFactor, paddingLeft, paddingRight, paddingTop, paddingBottom;
    private GameObject[] objects;
    private Style playerStyle, shadowStyle, neutralStyle;
    private Dictionary<GameObject, Label> dict = new Dictionary<GameObject, Label>();

    public Vector3 playerPosition = Vector3.zero;

    public MiniMapLayer(float xMin,float yMin,float width,float height, GameObject[] pObjects) { 
        miniMap = new Box();
        miniMap.ClassStyle = StyleParser.Instance.GetStyle("MiniMap");
        AddElement(miniMap);

        Label border = new Label();
        border.ClassStyle = StyleParser.Instance.GetStyle("MiniMap.Border");
        miniMap.AddElement(border);


        box = new Box();
        box.ClassStyle = StyleParser.Instance.GetStyle("MiniMap.Box");
        // The inner box is inserted at index 0, so it comes before the border in the frame's child
        // order.
        miniMap.InsertElement(0, box);

        GameLoop gameLoop = GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<GameLoop>();

        // The minimap radius is mapped to 100 pixels; with a radius of 50, one world unit moves a
        // marker 2 pixels.
        xFactor = 100 / gameLoop.MiniMapRadius;
        yFactor = 100 / gameLoop.MiniMapRadius;

        Label background = new Label();
        background.ClassStyle = StyleParser.Instance.GetStyle("MiniMap.Background");
        box.AddElement(background);
   
        objects = pObjects;

        // The styles must be loaded before initDict, which reads them to size each label.
        getStyles();
        initDict();

        player = new ExtendedImage();
        player.ElementStyle = StyleParser.Instance.GetStyle("MiniMap.PlayerIndicator");
        box.AddElement(player);
    }

    /// <summary>
    /// The indicator is always 15 by 15 and centred in the box; only its angle changes, while the
    /// trees move around it.
    /// </summary>
    public void UpdatePlayerPosition(Vector3 position,float angle) {
        player.Width = 15;
        player.Height = 15;

        player.Left = (box.Width - player.Width) / 2;
        player.Top = (box.Height - player.Height) / 2;
        player.Angle = angle;

        playerPosition = position;

        UpdateTrees();
    }

    public void UpdateTrees() {
        foreach (GameObject o in objects) {
            bool tree = "Tree".Equals(o.tag);

            Style style = null;
            if (tree) {
                TreeHandler handler = o.GetComponent<TreeHandler>();
                // Burning trees use the TreePlayer style and shadow trees use TreeShadow; every
                // other state uses the neutral style.
                if (handler.state == TreeHandler.states.fire) {
                    style = playerStyle;
                }
                else if (handler.state == TreeHandler.states.shadow) {
                    style = shadowStyle;
                }
                else {
                    style = neutralStyle;
                }
            }
            Label label;
            // This relies on initDict having made a label for every object in the same array.
            dict.TryGetValue(o, out label);
            label.ClassStyle = style;
            // Markers use the style's background texture at one twelfth of its size, so a 120 by
            // 60 texture gives a 10 by 5 label.
            label.Width = label.ClassStyle.Background.width / 12f;
            label.Height = label.ClassStyle.Background.height / 12f;

            // Offsets are measured from the box centre, with x as player minus object and z as
            // object minus player. For example, player x 10, object x 5 and factor 2 give +10
            // pixels; object z 15 and player z 10 give +10 pixels down.
            label.Left = (box.Width - label.Width) / 2 + (playerPosition.x - o.transform.position.x) * xFactor;
            label.Top = (box.Height - label.Height) / 2 + (o.transform.position.z - playerPosition.z) * yFactor;

        }
    }

    private void initDict() {
        foreach (GameObject o in objects)
        {
                bool tree = "Tree".Equals(o.tag);


                Style style = null;
                if (tree)
                {
                    TreeHandler handler = o.GetComponent<TreeHandler>();
                    if (handler.state == TreeHandler.states.fire)
                    {
                        style = playerStyle;
                    }
                    else if (handler.state == TreeHandler.states.shadow)
                    {
                        style = shadowStyle;
                    }
                    else
                    {
                        style = neutralStyle;
                    }
                }

                Label label = new Label();
                label.Name = o.tag; 
                label.ClassStyle = style;
                label.Width = label.ClassStyle.Background.width / 12f;
                label.Height = label.ClassStyle.Background.height / 12f;

                // playerPosition is still zero here, so markers start out relative to the world
                // origin until the first update.
                label.Left = (box.Width - label.Width) / 2 + (playerPosition.x - o.transform.position.x) * xFactor;
                label.Top = (box.Height - label.Height) / 2 + (o.transform.position.z - playerPosition.z) * yFactor;

                box.AddElement(label);

                // Objects are keys here, so the same object appearing twice in the array makes Add
                // throw.
                dict.Add(o, label);
            
        }
    }

    private void getStyles() {
        playerStyle = StyleParser.Instance.GetStyle("MiniMap.TreePlayer");
        shadowStyle = StyleParser.Instance.GetStyle("MiniMap.TreeShadow");
        neutralStyle = StyleParser.Instance.GetStyle("MiniMap.TreeNeutral");
    }
}
