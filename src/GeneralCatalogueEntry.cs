using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot on a 6-wide general page; it hides itself when its index has no entry.
/// </summary>
public class GeneralCatalogueEntry : MonoBehaviour
{
    EntryRef entryRef;

    [Header("General Info")]
    [SerializeField] private Image entrySprite;
    [SerializeField] private TextMeshProUGUI entryName;
    [SerializeField] private TextMeshProUGUI entryDescription;
    [SerializeField] private TextMeshProUGUI entryPrice;

    [Header("Purchasing")]
    [SerializeField] private TextMeshProUGUI entryRequirements;
    [SerializeField] private Button purchaseButton;

    public void SetEntry(Enums.CATALOGUE_CATEGORIES category, int index)
    {
        // Null past the end of the category list.
        entryRef = EntriesList.GetEntry(category, index);

        if (entryRef == null)
        {
            gameObject.SetActive(false);
            return;
        }

        entrySprite.sprite = entryRef.Sprite;
        entryName.text = entryRef.Name;
        entryDescription.text = entryRef.Description;
        entryPrice.text = "$" + entryRef.Price;

        CheckRequirement();

        gameObject.SetActive(true);
    }

    public void CheckRequirement()
    {
        if (entryRef == null)
        {
            return;
        }

        // Hide flag requirement - we have purchased the max required amount
        if (FarmFlags.GetFlag(entryRef.FlagKey) >= entryRef.FlagMax)
        {
            entryRequirements.text = "Purchased";
            entryRequirements.color = Color.black;
            purchaseButton.interactable = false;
            return;
        }

        // Check if this entry has a flag requirement, and whether it is fulfilled
        if (!entryRef.RequiredFlagKey.Equals("")
            && FarmFlags.GetFlag(entryRef.RequiredFlagKey) < entryRef.RequiredFlagMin)
        {
            // We check to make sure it's in the same category as the entry we are checking
            var requirementEntry = EntriesList.GetEntry(entryRef.RequiredFlagKey, entryRef.Category);

            // If the entry couldn't be found, we found a stale or borked reference in one of the [SerializedFields]
            if (requirementEntry == null)
            {
                // Try again, but search every entry in every category
                requirementEntry = EntriesList.GetEntry(entryRef.RequiredFlagKey);

                // If there's still no entry found, then the flag key was wrong
                if (requirementEntry == null)
                {
                    entryRequirements.text = "Requires: Error";
                }
                // We found it in another category
                else
                {
                    entryRequirements.text = "Requires: " + requirementEntry.Name;
                }
            }
            // The required entry is in the same category
            else
            {
                entryRequirements.text = "Requires: " + requirementEntry.Name;
            }

            entryRequirements.color = Color.red;
            purchaseButton.interactable = false;
        }
        else
        {
            entryRequirements.text = "";
            purchaseButton.interactable = true;
        }
    }

    public void Purchase()
    {
        // Passes the entry shown now, so SetEntry must have run before the button is used.
        FarmhouseMenuManager.Instance.Catalogue.GetOrderConfirmation(entryRef);
    }
}
