/*
 * Shows one help topic at a time. ShowHelpMenu copies the title and text at an index into the
 * panel, and ToggleButtonSection shows or hides a group of topic buttons. A single static instance
 * is kept.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HelpMenuController : MonoBehaviour
{
    private static HelpMenuController instance;

    [SerializeField] private ContentSizeFitter content;
    [SerializeField] private List<GameObject> helpButtonSections;

    [Header("Help Menu Panel")]
    [SerializeField] private TextMeshProUGUI panelHeader;
    [SerializeField] private TextMeshProUGUI panelDescription;

    [Header("Help Information")]
    [SerializeField] private List<string> helpMenuTitles;
    /// <summary>
    /// Paired by index with helpMenuTitles. It needs at least as many entries, because ShowHelpMenu
    /// checks the range against the titles only.
    /// </summary>
    [SerializeField] private List<string> helpMenuInformation;

    public static HelpMenuController Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Topic 0 is shown at start, so both lists need at least one entry.
        panelHeader.text = helpMenuTitles[0];
        panelDescription.text = helpMenuInformation[0];
    }

    public void ShowHelpMenu(int menuNum)
    {
        if (menuNum < helpMenuTitles.Count && menuNum >= 0)
        {
            panelHeader.text = helpMenuTitles[menuNum];
            panelDescription.text = helpMenuInformation[menuNum];
            content.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        }
    }
    public void ToggleButtonSection(int sectionNum)
    {
        if (sectionNum < helpButtonSections.Count && sectionNum >= 0)
        {
            // Flips the section's own active flag; an index out of range does nothing.
            helpButtonSections[sectionNum].SetActive(!helpButtonSections[sectionNum].activeSelf);
        }
    }

    /// <summary>
    /// Clears the static reference before Destroy, so a later Awake can register a new instance.
    /// </summary>
    public static void Deactivate()
    {
        GameObject toDestroy = instance.gameObject;
        instance = null;
        Destroy(toDestroy);
    }
}
