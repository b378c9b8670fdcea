/*
 * Shows one seed pack in the seed bar: its crop icon, remaining count and a tooltip with the crop
 * name. It keeps a reference to the SeedPack, so UpdateCount re-reads the count after planting and
 * disables the button once none are left. A click hands the crop type to FarmUIManager as the
 * chosen seed.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SeedButton : MonoBehaviour
{
    [SerializeField] private Image seedIcon;
    [SerializeField] private TMP_Text countText;
    [SerializeField] private Sprite[] backgroundSprites;
    private SeedPack seedPack;

    public Enums.CROPS Crop { get { return seedPack.CropType; } }

    public void Initialize(SeedPack seedPack) {
        this.seedPack = seedPack;
        
        List<string> tooltipStrings = new List<string>();
        CropRef cropRef = CropsList.GetCrop(seedPack.CropType);
        tooltipStrings.Add(cropRef.CropType.ToString());
        tooltipStrings.Add(cropRef.Description);
        tooltipStrings.Add("");
        tooltipStrings.Add("");
        tooltipStrings.Add("");
        tooltipStrings.Add("");
        tooltipStrings.Add("");
        tooltipStrings.Add("");
        tooltipStrings.Add("");
        tooltipStrings.Add("");

        seedIcon.sprite = cropRef.CropSprite;
        countText.text = seedPack.Count.ToString();
        // An empty pack starts disabled; UpdateCount re-enables it if the count later rises above
        // zero.
        if(seedPack.Count < 1) {
            GetComponent<Button>().interactable = false;
        }

        List<string> nameString = new List<string>();
        nameString.Add(cropRef.CropType.ToString());
        GetComponent<TooltipUser>().SetStrings(nameString);
    }

    public void SelectSeed() {
        FarmUIManager.Instance.SelectSeed(seedPack.CropType);
    }

    public void UpdateCount() {
        countText.text = seedPack.Count.ToString();
        if (seedPack.Count <= 0) {
            GetComponent<Button>().interactable = false;
        } else {
            GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// backgroundSprites needs at least two entries: index 0 is the normal background and index 1
    /// the selected one.
    /// </summary>
    public void Highlight(bool highlighted) {
        Image image = GetComponent<Image>();
        if (image != null) {
            if (!highlighted) {
                image.sprite = backgroundSprites[0];
            } else {
                image.sprite = backgroundSprites[1];
            }
        }
    }
}
