using System;
using System.Collections.Generic;
using UnityEngine;

// This script exists to have a minimal amount of information for the Load Game Menu's Profile List Items
// This way, the game only needs to load the whole farm's save data into memory after selecting a slot and loading the game properly

// CLASS:: Manages a small amount of information from the full FarmData's scriptable object to help with farm save data profile items
[Serializable]
public class SaveSlotInfo
{
    /// <summary>
    /// These fields mirror only the FarmData values that a load menu list item needs to display.
    /// </summary>
    private string farmName;

    private int currentDay;
    private int currentMoney;

    /// <summary>
    /// Difficulty is held as an int rather than an enum.
    /// </summary>
    private int difficulty;

    // Getters and Setters
    public string FarmName { get => farmName; set => farmName = value; }

    public int CurrentDay { get => currentDay; set => currentDay = value; }
    public int CurrentMoney { get => currentMoney; set => currentMoney = value; }

    public int Difficulty { get => difficulty; set => difficulty = value; }
}
