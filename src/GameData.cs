/*
 * Holds data to persist: an integer score for each string key, plus the current scene index.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameData
{
    public Dictionary<string,int> studentScores;
    public int currentScene;
}
