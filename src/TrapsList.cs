/*
 * Loads every TrapRef asset from Resources into a static list and hands out a trap's material for
 * a level. All members are static, so no instance is needed. Initialize must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapsList : MonoBehaviour
{
    #region Trap List Variables
    static List<TrapRef> traps;
    static TrapRef lastTrap;
    #endregion

    #region Trap List Functionality
    public static void Initialize()
    {
        Object[] loadedTraps = Resources.LoadAll("", typeof(TrapRef));
        traps = new List<TrapRef>();
        for (int i = 0; i < loadedTraps.Length; i++)
        {
            traps.Add((TrapRef)loadedTraps[i]);
        }
        Debug.Log("<color=green>Traps List Initialized:</color> " + traps.Count.ToString() + " traps loaded.");
    }
    public static Material GetTrapMaterial(Enums.TRAPS trap, int level)
    {
        TrapRef trapRef = null;
        // A remembered TrapRef of the same type is reused; otherwise a found trap replaces it, and
        // a miss logs and returns null.
        if (!lastTrap || (lastTrap && lastTrap.TrapType != trap))
        {
            trapRef = GetTrap(trap);

            if (trapRef == null)
            {
                Debug.Log("<color=red>Traps List Error:</color> " + trap.ToString() + " was not found.");
                return null;
            } else
            {
                lastTrap = trapRef;
            }
        }

        return lastTrap.GetMaterialAtStage(level);
    }
    public static TrapRef GetTrap(Enums.TRAPS trap)
    {
        // The first matching type in load order wins, without touching the remembered trap.
        foreach (TrapRef trapIter in traps)
        {
            if (trapIter.TrapType == trap)
            {
                return trapIter;
            }
        }

        return null;
    }
    #endregion
}
