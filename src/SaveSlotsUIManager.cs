using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one button per save slot and switches them all between new-game and load mode.
/// </summary>
public class SaveSlotsUIManager : MonoBehaviour
{
    private static SaveSlotsUIManager instance;

    // Prefab and container for save slots
    [SerializeField]
    private GameObject confirmDeleteUI;
    [SerializeField]
    private SaveSlotButton saveSlotButtonPrefab;
    [SerializeField]
    private Transform buttonContent;
    [SerializeField]
    private List<SaveSlotButton> slotButtons;

    // save slot data members
    private bool isNewGame;
    private byte selectedSaveSlot;

    public static SaveSlotsUIManager Instance { get { return instance; } }
    public bool IsNewGame { get { return isNewGame; } }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Any list set in the Inspector is replaced with buttons made at runtime, MAX_SAVE_SLOTS
        // of them.
        slotButtons = new List<SaveSlotButton>();

        // create a button for each save slot
        SaveSlotButton tempButton;
        for (int i = 0; i < Constants.MAX_SAVE_SLOTS; ++i)
        {
            tempButton = Instantiate(saveSlotButtonPrefab);
            tempButton.transform.SetParent(buttonContent);
            tempButton.transform.localScale = Vector3.one;
            // Each button gets its slot index in order, so list position equals slot number.
            tempButton.Initialize(i);
            slotButtons.Add(tempButton);
        }

        // Slot info is loaded after the buttons exist; button text is set only later, through
        // UpdateInfos.
        SaveLoad.LoadAllSlotInfo();
    }

    // shows ui to delete saved game at selected slot
    public void ConfirmDeleteSave(byte saveSlotNum)
    {
        selectedSaveSlot = saveSlotNum;
        confirmDeleteUI.SetActive(true);
    }

    // deletes save. bool passed is to determine whether player confirmed ui.
    public void DeleteSave(bool confirm)
    {
        if (confirm)
        {
            SaveLoad.Delete(selectedSaveSlot);
        }
        confirmDeleteUI.SetActive(false);
        UpdateInfos();
    }

    // sets up all buttons based on if it is new game or saving game
    public void UpdateInfos()
    {
        // Relies on slotButtons holding exactly MAX_SAVE_SLOTS entries, as built in Awake.
        for (int i = 0; i < Constants.MAX_SAVE_SLOTS; ++i)
        {
            slotButtons[i].SetInformation(isNewGame);
        }

    }

    // function for toggling menus in main menu
    public void NewGame()
    {
        isNewGame = true;
        UpdateInfos();
    }

    public void LoadGame()
    {
        isNewGame = false;
        UpdateInfos();
    }

    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }

}
