/*
 * Loads every ResourceRef asset from Resources into a static list and finds one by type,
 * remembering the last match. The list is null until Initialize runs.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ResourceList
{
    #region Resource List Variables
    static List<ResourceRef> resources;
    static ResourceRef lastRes;
    #endregion

    #region Resource List Functionality
    public static void Initialize()
    {
        Object[] loadedResources = Resources.LoadAll("", typeof(ResourceRef));

        resources = new List<ResourceRef>();
        for (int i = 0; i < loadedResources.Length; i++)
        {
            resources.Add((ResourceRef)loadedResources[i]);
        }

        Debug.Log("<color=green>Resources List Initialized:</color> " + resources.Count.ToString() + " resources loaded.");
    }
    public static ResourceRef GetResource(Enums.RESOURCE resource)
    {
        // A match here skips the scan. When types are duplicated, the first in load order is found
        // and then remembered.
        if (lastRes != null && lastRes.Type == resource) return lastRes;

        foreach (ResourceRef res in resources)
        {
            if (res.Type == resource)
            {
                lastRes = res;
                return res;
            }
        }

        return null;
    }
    #endregion
}
