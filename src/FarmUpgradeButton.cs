using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a flag, strings and an icon. CheckFlag shows whether the upgrade is owned; a click shows
/// the strings and icon in the menu's side panel.
/// </summary>
public class FarmUpgradeButton : MonoBehaviour
{
    [SerializeField] private string flag;
    [SerializeField] private string[] strings;
    [SerializeField] private Sprite icon;
    [SerializeField] private FarmUpgradesMenu menu;

    /// <summary>
    /// An owned upgrade (its flag is set) is interactable; one whose flag is 0 is not.
    /// </summary>
    public void CheckFlag() {
        GetComponent<Button>().interactable = FarmFlags.GetFlag(flag) > 0;
    }

    public void ShowInfo() {
        menu.SetPanelValues(new List<string>(strings), icon);
    }
}
