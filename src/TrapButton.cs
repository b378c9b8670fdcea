/*
 * Shows one inventory stack of a trap type at one upgrade level in the trap bar. Each Initialize
 * overload stores the TrapInfo, either as handed in or fetched from Inventory by type and level,
 * and fills in the icon, upgrade number and count; only the TrapInfo overload sets the tooltip.
 * UpdateCount re-reads the stored TrapInfo's count, and a click passes that TrapInfo to
 * FarmUIManager as the selected trap.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrapButton : MonoBehaviour
{
    [SerializeField] private List<Sprite> backgroundSprites;
    [SerializeField] private Image iconImage;
    [SerializeField] private TextMeshProUGUI countText;
    [SerializeField] private TextMeshProUGUI upgradeText;
    private TrapInfo trap;

    public Enums.TRAPS TrapType {
        get { return trap.TrapType; }
    }

    public int UpgradeLevel {
        get { return trap.UpgradeLevel; }
    }

    public void Initialize(TrapInfo trapInfo) {
        trap = trapInfo;

        iconImage.sprite = TrapsList.GetTrap(trap.TrapType).Sprite;
        // At level 0 the upgrade text is left as it was.
        if(trap.UpgradeLevel > 0) {
            upgradeText.text = "" + trap.UpgradeLevel;
        }
        countText.text = trap.Count.ToString();
        // With none left, the base-level button stays visible but disabled, while an upgraded
        // stack's button is hidden entirely.
        if(trap.Count == 0) {
            if(trap.UpgradeLevel == 0) {
                GetComponent<Button>().interactable = false;
            } else {
                gameObject.SetActive(false);
            }
        }


        List<string> tooltipStrings = new List<string>();
        tooltipStrings.Add(trapInfo.TrapType.ToString() + " trap");
        GetComponent<TooltipUser>().SetStrings(tooltipStrings);
    }

    public void Initialize(Enums.TRAPS trapType, int upgradeLevel) {
        trap = Inventory.GetTrap(trapType, upgradeLevel);
        
        iconImage.sprite = TrapsList.GetTrap(trap.TrapType).Sprite;
        if (upgradeLevel > 0) {
            upgradeText.text = "" + upgradeLevel;
        }
        countText.text = trap.Count.ToString();
        if (trap.Count == 0) {
            if (trap.UpgradeLevel == 0) {
                GetComponent<Button>().interactable = false;
            } else {
                gameObject.SetActive(false);
            }
        }
    }

    public void SelectTrap() {
        FarmUIManager.Instance.SelectTrap(trap);
    }

    public void UpdateCount() {
        countText.text = trap.Count.ToString();
        if (trap.Count <= 0) {
            if (trap.UpgradeLevel == 0) {
                GetComponent<Button>().interactable = false;
            } else {
                gameObject.SetActive(false);
            }
        } else {
            // Reactivating here brings back an upgraded stack that was hidden when its count
            // reached zero.
            gameObject.SetActive(true);
            GetComponent<Button>().interactable = true;
        }
    }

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
