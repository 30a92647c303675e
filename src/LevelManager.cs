/*
 * Keeps the ordered level list and the completed levels, which are saved in PlayerPrefs as
 * consecutive keys Level0, Level1 and so on. The static constructor builds the list, maps
 * "tutorial" to the "Story" scene and reads the saved progress. A level is open when it is first,
 * already completed, or follows a completed level. LoadNextLevel and ContinueLevel choose scenes
 * by these rules. LevelCompleted, ClearSaveGame and AllYourBaseAreBelongToUs change the progress
 * and write it back at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using GUILib;

static public class LevelManager
{
    static private string language;
    /// <summary>
    /// List order decides both unlocking and which level comes next.
    /// </summary>
    static private List<string> availableLevels;
    static private List<string> completedLevels;
    static private Dictionary<string, string> levelMapping;


    static LevelManager()
    {
        availableLevels = new List<string>(new string[]
        {
            "tutorial",
            "easylevel",
            "level1",
            "pilzlevel",
			"level2",
            "RoundLevel",
            "stonehenge",
            "BrokenFence",
            "Credits",
            "Game"
        });

        levelMapping = new Dictionary<string, string>();
        levelMapping.Add("tutorial", "Story");

        loadCompletedLevels();
    }

    /// <summary>
    /// Setting Language reloads styles through the GameLoop on the main camera, so that object must
    /// exist at the time.
    /// </summary>
    static public string Language { get { return language; } set { language = value; GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameLoop>().loadStyles(); } }
	
	public static void LoadLevel(string name)
    {
        string level = name;
        // Names without a mapping are loaded directly as scene names.
        if (levelMapping.ContainsKey(name)) {
			level = levelMapping[name];
		}
		Application.LoadLevel(level);
    }

    /// <summary>
    /// Loads the next level, according to the order of the "availableLevels" list
    /// </summary>
    static public void LoadNextLevel()
    {
        // A scene not in the list, such as Start, gives -1, so the first level (the story) follows.
        int currentIndex = availableLevels.IndexOf(Application.loadedLevelName);
        int nextIndex = currentIndex + 1;
        // Example: after "level1" (index 2) comes "pilzlevel", loaded only if accessible. After
        // "Game" the index reaches 10, past the end, so the menu loads.
        if (nextIndex >= availableLevels.Count || !CanAccessLevel(availableLevels[nextIndex]))
        {   
            Application.LoadLevel(0); // main menu
            return;
        }
        string levelName = availableLevels[nextIndex];
        if ("tutorial".Equals(levelName))
        {
            levelName = "Story";
        }
        Application.LoadLevel(levelName); 
    }

    static public void ContinueLevel()
    {
        // The scan takes the first level, in list order, that is not completed; with only tutorial
        // and easylevel done, level1 loads.
        int nextIndex = 0;
        for (; nextIndex < availableLevels.Count; nextIndex++)
        {
            if (!completedLevels.Contains(availableLevels[nextIndex]))
            {
                break;
            }
        }
        // if all levels completed, start over with the last level
        if (nextIndex >= availableLevels.Count)
        {
            nextIndex = availableLevels.Count - 1;
        }
        string levelName = availableLevels[nextIndex];
        // Applies the same tutorial-to-Story mapping as levelMapping.
        if ("tutorial".Equals(levelName))
        {
            levelName = "Story";
        }
        Application.LoadLevel(levelName);
    }

    /// <summary>
    /// Checks if a level can be accessed
    /// </summary>
    static public bool CanAccessLevel(string name)
    {
        // the first level can always be accessed
        if (availableLevels[0].Equals(name) || completedLevels.Contains(name))
        {
            return true;
        }

        // A level can be accessed when its predecessor is completed
        int index = availableLevels.IndexOf(name);
        // Unknown names are logged and stay locked. Index 0 has already returned true above, so
        // index-1 here is at least 0.
        if (index < 0) 
		{
			Console.Instance.GetLogger("LevelManager").Error("Tried to access level '" + name + "'. This level doesn't exist");
		} 
		else if(completedLevels.Contains(availableLevels[index-1])) 
		{
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks a level as completed
    /// </summary>
    static public void LevelCompleted(string name)
    {
        // Unknown names and repeats are ignored, and saving happens only when the list grew.
        if (availableLevels.Contains(name) && !completedLevels.Contains(name))
        {
            completedLevels.Add(name);
            writeCompletedLevels();
        }
    }
	
    static public ReadOnlyCollection<string> GetAvailableLevels()
    {
        return new ReadOnlyCollection<string>(availableLevels);
    }

    static public void AllYourBaseAreBelongToUs()
    {
        // The completed list is built as a separate copy, so later changes to it leave
        // availableLevels untouched.
        completedLevels = new List<string>(availableLevels);
        writeCompletedLevels();
    }

    static public int GetCompletedLevelCount()
    {
        return completedLevels.Count;
    }

    static public void ClearSaveGame()
    {
        completedLevels = new List<string>();
        writeCompletedLevels();
    }

    static private void loadCompletedLevels()
    {
        completedLevels = new List<string>();
        // Reading stops at the first missing key, so the saved keys must be consecutive from
        // Level0.
        for (int i = 0; PlayerPrefs.HasKey("Level" + i); i++)
        {
            completedLevels.Add(PlayerPrefs.GetString("Level" + i));
        }
    }

    static private void writeCompletedLevels()
    {
        // write all existing levels
        for (int i = 0; i < completedLevels.Count || PlayerPrefs.HasKey("Level" + i); i++)
        {
            // Keys past the current count are deleted until the first gap. Example: with 5 saved
            // and 3 now, Level0 to Level2 are rewritten, Level3 and Level4 are deleted, and the
            // loop stops at Level5. Without the deletion, loadCompletedLevels would read the old
            // entries back.
            if (i < completedLevels.Count)
            {
                PlayerPrefs.SetString("Level" + i, completedLevels[i]);
            }
            else
            {
                PlayerPrefs.DeleteKey("Level" + i);
            }
        }
    }


}
