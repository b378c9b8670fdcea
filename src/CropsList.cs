/*
 * Loads every CropRef asset from Resources into a static list and answers lookups by crop type,
 * handing out either the mesh for a growth stage or the crop's material. Initialize must run
 * before any lookup, since the list stays null until then. Mesh and material lookups share one
 * remembered CropRef, so repeated requests for the same crop skip the list scan.
 */
using System.Collections.Generic;
using UnityEngine;


public static class CropsList
{
    #region Crop List Variables
    static List<CropRef> crops;
    static CropRef lastCrop;
    #endregion

    #region Crop List Functionality
    public static void Initialize()
    {
        Object[] loadedCrops = Resources.LoadAll("", typeof(CropRef));
        crops = new List<CropRef>();
        for (int i = 0; i < loadedCrops.Length; i++)
        {
            crops.Add((CropRef)loadedCrops[i]);
        }
        Debug.Log("<color=green>Crops List Initialized:</color> " + crops.Count.ToString() + " crops loaded.");
    }
    public static Mesh GetCropMesh(Enums.CROPS crop, int stage)
    {
        CropRef cropRef = null;
        // The Unity null check also treats a destroyed CropRef as missing. A different crop type
        // triggers a fresh scan, and a failed scan leaves the previously remembered crop in place.
        if (!lastCrop || (lastCrop && lastCrop.CropType != crop))
        {
            cropRef = GetCrop(crop);

            if (cropRef == null)
            {
                Debug.Log("<color=red>Crops List Error:</color> " + crop.ToString() + " was not found.");
                return null;
            } else
            {
                lastCrop = cropRef;
            }
        }

        return lastCrop.GetMeshAtStage(stage);
    }

    public static Material GetCropMaterial(Enums.CROPS crop)
    {
        CropRef cropRef = null;
        if (!lastCrop || (lastCrop && lastCrop.CropType != crop))
        {
            cropRef = GetCrop(crop);

            if (cropRef == null)
            {
                Debug.Log("<color='red'>Crops List Error:</color> " + crop.ToString() + " was not found.");
                return null;
            }
            else
            {
                lastCrop = cropRef;
            }
        }

        return lastCrop.GetMaterial();
    }

    public static CropRef GetCrop(Enums.CROPS crop)
    {
        // None returns null before the list is touched; when two assets share a crop type, the
        // first in load order wins.
        if (crop == Enums.CROPS.None) return null;

        foreach (CropRef cropIter in crops)
        {
            if (cropIter.CropType == crop)
            {
                return cropIter;
            }
        }

        Debug.Log("<color='red'>Crops List Error:</color> " + crop.ToString() + " was not found.");
        return null;
    }
    #endregion
}
