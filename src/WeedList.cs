/*
 * Loads every WeedRef asset from Resources into a static list and, by weed type, hands out the
 * mesh for a growth stage or the weed's material. Mesh and material lookups share one remembered
 * WeedRef, so alternating the two for the same weed never rescans. Initialize must run before any
 * lookup, since the list is null until then.
 */
using System.Collections.Generic;
using UnityEngine;


public static class WeedList
{
    #region Weed List Variables
    static List<WeedRef> weeds;
    static WeedRef lastWeed;
    #endregion

    #region Weed List Functionality
    public static void Initialize()
    {
        Object[] loadedWeeds = Resources.LoadAll("", typeof(WeedRef));
        weeds = new List<WeedRef>();
        for (int i = 0; i < loadedWeeds.Length; i++)
        {
            weeds.Add((WeedRef)loadedWeeds[i]);
        }
        Debug.Log("<color=green>Weeds List Initialized:</color> " + weeds.Count.ToString() + " weeds loaded.");
    }
    public static Mesh GetWeedMesh(Enums.WEED weed, int stage)
    {
        WeedRef weedRef = null;
        // The Unity null check also treats a destroyed WeedRef as missing. On a miss the message
        // is logged, null is returned, and the old remembered weed stays.
        if (!lastWeed || (lastWeed && lastWeed.WeedType != weed))
        {
            weedRef = GetWeed(weed);

            if (weedRef == null)
            {
                Debug.Log("<color=red>Weeds List Error:</color> " + weed.ToString() + " was not found.");
                return null;
            } else
            {
                lastWeed = weedRef;
            }
        }

        return lastWeed.GetMeshAtStage(stage);
    }

    public static Material GetWeedMaterial(Enums.WEED weed)
    {
        WeedRef weedRef = null;
        if (!lastWeed || (lastWeed && lastWeed.WeedType != weed))
        {
            weedRef = GetWeed(weed);

            if (weedRef == null)
            {
                Debug.Log("<color='red'>Weeds List Error:</color> " + weed.ToString() + " was not found.");
                return null;
            }
            else
            {
                lastWeed = weedRef;
            }
        }

        return lastWeed.GetMaterial();
    }

    /// <summary>
    /// Scans in load order without touching the remembered weed; the first matching type wins.
    /// </summary>
    public static WeedRef GetWeed(Enums.WEED weed)
    {
        foreach (WeedRef weedIter in weeds)
        {
            if (weedIter.WeedType == weed)
            {
                return weedIter;
            }
        }

        return null;
    }
    #endregion
}
