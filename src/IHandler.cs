/*
 * Contract for adding, removing and giving feedback on fireflies.
 */
using UnityEngine;
using GUILib.Types;


public interface IHandler
{
    bool AddFirefly();
    bool RemoveFirefly();
    bool CanRemoveFirefly();
    void PlayFireflyRemoved();
    void PlayFireflyAdded();
}
