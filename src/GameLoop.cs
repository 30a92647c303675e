/*
 * Drives each scene. Start resets the time scale and cursor, clears leftover overlays, loads UI
 * styles and registers console commands. It then adds the overlay for the scene, builds the
 * minimap from tree positions and starts the fly-in when an IntroPlayer object exists. Update and
 * OnGUI forward every frame to the shared OverlayManager. CheckVictory counts tree states and ends
 * the level with a light or dark outcome, after which further checks stop. The minimap bounds,
 * widened by Distance, are exposed through XMin to YMax.
 */
using System.Collections.Generic;
using UnityEngine;
using GUILib;

public class GameLoop : MonoBehaviour
{
    public bool HasMiniMap = false;
    public float Distance = 2;
    public float MiniMapRadius = 200;
    public bool CheckVictories = true;

    /// <summary>
    /// Bounding box of the trees in world x and z, with z stored as y; initializeMiniMap widens it
    /// by Distance on every side.
    /// </summary>
    private float xMin, xMax, yMin, yMax;

    private OverlayManager overlayManager;
    private ACommandContainer clCommandContainer;
    private Logger logger;
    private MiniMapLayer miniMap;
    
    public float XMin { get { return xMin; } }
    public float XMax { get { return xMax; } }
    public float YMin { get { return yMin; } }
    public float YMax { get { return yMax; } }
    public MiniMapLayer MiniMap { get { return miniMap; } }

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;

        // Only the Start scene keeps a free, visible cursor; every other scene locks and hides it.
        bool dontPause = "Start".Equals(Application.loadedLevelName);
        Screen.lockCursor = !dontPause;
        Screen.showCursor = dontPause;

        overlayManager = OverlayManager.Instance;

        logger = Console.Instance.GetLogger("Game");
        logger.Debug("Initializing game loop...");

        // Overlays left in the shared manager are removed from index 0 until none remain.
        while (overlayManager.Overlays.Count > 0)
        {
            overlayManager.RemoveOverlay(OverlayManager.Instance.Overlays[0]);
        }

        loadStyles();
        
        //register commands
        clCommandContainer = new ConsoleCommands();
        ConsoleCommandRegistry.Instance.Register(clCommandContainer);

		Debug.Log("Starting Level: "+Application.loadedLevelName);
        // The scene name picks the base overlay: sandbox, start menu, or the pause overlay for
        // every other level.
        switch (Application.loadedLevelName)
        {
            case "sandbox":
                overlayManager.AddOverlay(new SandboxLayer());
                break;

            case "Start":
                overlayManager.AddOverlay(new StartLayer());
                break;

            default:
                overlayManager.AddOverlay(new PauseLayer());
                break;
        }

        // The minimap is built before the overlay manager starts and before StartFlyIn, which
        // reads MiniMap.
        initializeMiniMap();

        overlayManager.Start();
		
		
		GameObject introPlayer = GameObject.Find("IntroPlayer");
		
		if(introPlayer!=null)//this is overridden if you restart a level after you fail once, so the introplayer does not exist
		{
			introPlayer.GetComponent<FlyIn>().StartFlyIn();
		}
    }

    // Update is called once per frame
    void Update()
    {
        overlayManager.Update();
    }

    void OnGUI()
    {
        overlayManager.DrawGUI();
    }

    void OnDestroy()
    {
        OverlayManager.Instance.ClearFocus();

        Console.Instance.GetLogger("Game").Debug("Destroying game loop...");

        //unregister commands
        ConsoleCommandRegistry.Instance.UnRegister(clCommandContainer);
    }

    public void PlayerPositionUpdated(Vector3 position, float angle)
    {
        // miniMap stays null when HasMiniMap is off or no trees were found, and updates are then
        // dropped.
        if (miniMap != null)
        {
            miniMap.UpdatePlayerPosition(position, angle);
        }
    }

    public void UpdateMinimap()
    {
        if (miniMap != null) { miniMap.UpdateTrees(); }
    }

    /// <summary>
    /// Checks for victories and handles them appropriately
    /// </summary>
    public void CheckVictory()
    {
        if (CheckVictories)
        {
            int dark = 0;
            int light = 0;
            int enroute = 0;

            GameObject[] trees = GameObject.FindGameObjectsWithTag("Tree");
            foreach (GameObject tree in trees)
            {
                TreeHandler th = tree.GetComponent<TreeHandler>();
                // No outcome is decided until every tree reports Init.
                if (!th.Init)
                {
                    return;
                }
                if (th.state == TreeHandler.states.fire)
                    light++;
                if (th.state == TreeHandler.states.shadow)
                    dark++;
                // This counts trees with at least one monster heading for them, not the monsters
                // themselves.
                if(th.Enroute>0)
                    enroute++;
            }
            // When no tree is in shadow and none has a monster on the way, every tree's
            // GenerateTime is set to 6.
            if (dark == 0 && enroute == 0)
            {
                foreach(GameObject g in trees)
                {
                    g.GetComponent<TreeHandler>().GenerateTime=6;
                }
            }
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            // Example: 4 trees all on fire give light 4, equal to the length. With no trees at
            // all, 0 equals 0 and this also counts as a light victory.
            if (light == trees.Length)
            {
                LightVictory();
            }
            // if player has no fireflies, and no swarms remain
            else if (light == 0 && GameObject.FindGameObjectsWithTag("Swarm").Length == 0 && player != null && player.GetComponent<FireFliesHandler>().Fireflies==0)
            {
                DarkVictory();
            }
        }
    }

    public void LightVictory()
    {
        // Switched off first so later CheckVictory calls do nothing once an outcome plays.
        CheckVictories = false;
        GameObject player = GameObject.FindWithTag("Player");
        player.GetComponent<VictoryScript>().PlayVictory();

        while (overlayManager.Overlays.Count > 0)
        {
            overlayManager.RemoveOverlay(OverlayManager.Instance.Overlays[0]);
        }
    }

    public void DarkVictory()
    {
        CheckVictories = false;
        GameObject player = GameObject.FindWithTag("Player");
        player.GetComponent<VictoryScript>().PlayDefeat();

        while (overlayManager.Overlays.Count > 0)
        {
            overlayManager.RemoveOverlay(OverlayManager.Instance.Overlays[0]);
        }
    }

    /// <summary>
    /// Loads all style files from disk
    /// </summary>
    public void loadStyles()
    {
        // The default style file always comes first, followed by the language file when Language
        // is set.
        List<string> files = new List<string>();

        // load default styles
        files.Add("UI/Styles/Default");

        // load language styles
        if (!string.IsNullOrEmpty(LevelManager.Language))
        {
            files.Add("UI/Styles/" + LevelManager.Language);
        }

        StyleParser.Instance.InitFiles(files);
    }

    /// <summary>
    /// Initializes the MiniMap
    /// </summary>
    private void initializeMiniMap()
    {
        // Both early returns leave miniMap null and the bounds at 0.
        if (!HasMiniMap) { return; }

        string[] tags = new string[] { "Tree" };

        float xFactor, yFactor;
        List<GameObject> objects = new List<GameObject>();

        // get all objects with a specified tag
        foreach (string tag in tags)
        {
            objects.AddRange(GameObject.FindGameObjectsWithTag(tag));
        }

        if (objects.Count == 0)
        {
            logger.Error("Couldn't initialize minimap! Not enough many objects found!");
            HasMiniMap = false;
            return;
        }

        // find world size
        xMin = objects[0].transform.position.x;
        // Both bounds start at the first tree, so the loop only ever widens them.
        xMax = xMin;
        yMin = objects[0].transform.position.z;
        yMax = yMin;

        foreach (GameObject go in objects)
        {
            if (go.transform.position.x < xMin)
            {
                xMin = go.transform.position.x;
            }
            if (go.transform.position.x > xMax)
            {
                xMax = go.transform.position.x;
            }
            if (go.transform.position.z < yMin)
            {
                yMin = go.transform.position.z;
            }
            if (go.transform.position.z > yMax)
            {
                yMax = go.transform.position.z;
            }
        }

        // Example: trees at x 10 and 50 and z -20 and 30 give xMin 10, width 40, yMin -20 and
        // height 50.
        yFactor = yMax - yMin;
        xFactor = xMax - xMin;
        logger.Debug("Map size is " + xFactor + "x" + yFactor);

        // The minimap gets the tight bounds; the widening below changes only XMin to YMax, turning
        // the example into 8 to 52 and -22 to 32 with Distance 2.
        miniMap = new MiniMapLayer(xMin, yMin, xFactor, yFactor, objects.ToArray());
        overlayManager.AddOverlay(miniMap);

        // expand virtual world size
        xMin -= Distance;
        xMax += Distance;
        yMin -= Distance;
        yMax += Distance;
    }

}
