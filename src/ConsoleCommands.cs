/*
 * Registers console command names in the inherited ContainerDictionary, each mapped to a handler
 * that takes the raw argument string. The handlers set the player's speed or the time scale, load
 * a level by name or index, or call LevelManager and then reload level 0.
 */
using System;
using GUILib;
using UnityEngine;

public class ConsoleCommands: ACommandContainer
{
    public ConsoleCommands()
    {
        ContainerDictionary.Add("cl_setPlayerSpeed", setPlayerSpeed);
        ContainerDictionary.Add("cl_loadLevel", loadLevel);
        ContainerDictionary.Add("cl_loadLevelNumber", loadLevelNumber);
        ContainerDictionary.Add("cl_setTimeScale", setTimeScale);
        ContainerDictionary.Add("cl_allYourBaseAreBelongToUs", allYourBaseAreBelongToUs);
        ContainerDictionary.Add("cl_clearSaveGame", clearSaveGame);
    }

    void setPlayerSpeed(string s)
    {
        float speed;
        // Unparseable input is ignored silently, while a missing Player object or PlayerControl
        // component throws inside the try and the message is printed.
        if(Single.TryParse(s, out speed)) {
            try {
                GameObject player      = GameObject.Find("Player");
                PlayerControl playCont = player.GetComponent<PlayerControl>();
                playCont.ForwardSpeed  = speed;
                print("Setting player speed to: " + speed);
            } catch (Exception e) {
                print("Error: " + e.Message);
            }
        }
    }
    #region Load Levels
    void loadLevel(string s)
    {
        Application.LoadLevel(s);
    }
    void loadLevelNumber(string s)
    {
        try {
            // Int32.Parse throws on non-numeric input, and the catch prints that error so it
            // doesn't escape the handler.
            Application.LoadLevel(Int32.Parse(s));
        } catch (Exception e) {
            print("Error: " + e.Message);
        }
    }

    #endregion
    void setTimeScale(string s)
    {
        float timeScale;
        // An unparseable value leaves Time.timeScale unchanged.
        if ( Single.TryParse(s, out timeScale) ) {
            Time.timeScale = timeScale;
        }
    }

    void allYourBaseAreBelongToUs(string s)
    {
        LevelManager.AllYourBaseAreBelongToUs();
        Application.LoadLevel(0);
    }

    void clearSaveGame(string s)
    {
        LevelManager.ClearSaveGame();
        Application.LoadLevel(0);
    }

}
