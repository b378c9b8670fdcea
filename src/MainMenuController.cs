/*
 * Runs the main menu: it switches between five panels and walks the player through creating a new
 * farm. Each Toggle method hides the other panels before flipping its own, and ssOpen records
 * whether the save-slots panel was left open. New-game flow: ToggleNewGame opens the save slots in
 * new-game mode, then a slot button calls SetupNewFarm. SelectDifficulty and ValidateStart decide
 * whether the start button is enabled. StartGame asks SaveLoad.NewWorld to create the world and,
 * if it succeeds, loads the farm scene through SceneController. The farm-log choice is kept in
 * PlayerPrefs under "Log Farm" as 1 or 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Singleton holder: Awake fills it with the first instance, and Deactivate clears it before
    /// destroying the object.
    /// </summary>
    private static MainMenuController instance;

    public Toggle logFarmToggle;

    public TextMeshProUGUI errorText;

    // Menus
    [Header("Menus")]
    [SerializeField]
    private GameObject newGameMenu;
    [SerializeField]
    private GameObject saveSlotsMenu;
    [SerializeField]
    private GameObject settingsMenu;
    [SerializeField]
    private GameObject creditsMenu;
    [SerializeField]
    private GameObject changelogMenu;

    // New Game Elements
    [Header("New Game Menu")]
    [SerializeField]
    private TMP_InputField farmNameField;
    [SerializeField]
    private Image[] difficultyButtons = new Image[3];
    [SerializeField]
    private TextMeshProUGUI difDescText;
    [SerializeField]
    private string[] difDescriptions = new string[3];
    [SerializeField]
    private Button startButton;
    [SerializeField]
    private List<string> randomFarmNamesStart = new List<string>();
    [SerializeField]
    private List<string> randomFarmNamesEnd = new List<string>();
    /// <summary>
    /// Slot index that SetupNewFarm receives from a save slot button; StartGame later passes it to
    /// SaveLoad.NewWorld.
    /// </summary>
    private byte selectedSaveSlot;
    /// <summary>
    /// Zero means no difficulty has been chosen yet; SelectDifficulty only stores 1 to 3, and
    /// ValidateStart keeps the start button disabled while this is 0.
    /// </summary>
    private int selectedDifficulty;
    /// <summary>
    /// True when the save-slots panel was left open by the last toggle, so switching between new
    /// and load mode keeps the panel up instead of flipping it shut.
    /// </summary>
    private bool ssOpen;

    public static MainMenuController Instance { get { return instance; } }

    /// <summary>
    /// The first instance becomes the singleton; any later copy destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // menus start false
        saveSlotsMenu.SetActive(false);

        // set error string
        if (SceneController.Instance != null)
        {
            // SceneController survives scene loads, so a message set before returning to this
            // scene is shown here.
            errorText.text = SceneController.Instance.errorString;
            // Cleared after copying so the same error is not shown again on the next visit.
            SceneController.Instance.errorString = "";
        }
    }

    public void ToggleFarmLog()
    {
        // Stores the toggle in FarmLog and saves it to PlayerPrefs, so the choice is kept between
        // runs.
        FarmLog.LogFarm = logFarmToggle.isOn;
        if (!logFarmToggle.isOn)
            PlayerPrefs.SetInt("Log Farm", 0);
        else
            PlayerPrefs.SetInt("Log Farm", 1);
    }

    // menu functions
    public void CloseMenus()
    {
        newGameMenu.SetActive(false);
        saveSlotsMenu.SetActive(false);
        settingsMenu.SetActive(false);
        creditsMenu.SetActive(false);
        changelogMenu.SetActive(false);

        ssOpen = false;
    }

    /// <summary>
    /// Opens the save slots in new-game mode. If the panel is already open for loading (ssOpen
    /// true), it stays open and only its mode switches to new game.
    /// </summary>
    public void ToggleNewGame()
    {
        settingsMenu.SetActive(false);
        creditsMenu.SetActive(false);
        changelogMenu.SetActive(false);

        if (newGameMenu.activeSelf == false)
        {
            if (ssOpen == false)
            {
                // Only reached when ssOpen is false; the panel's current state is flipped rather
                // than forced on.
                saveSlotsMenu.SetActive(!saveSlotsMenu.activeSelf);
            }
            saveSlotsMenu.GetComponent<SaveSlotsUIManager>().NewGame();
        }
        // The new-game form is always hidden here; only SetupNewFarm shows it, after a slot has
        // been picked.
        newGameMenu.SetActive(false);
        // Records whether the save-slots panel is now visible, for the next toggle.
        ssOpen = saveSlotsMenu.activeSelf;
    }

    public void ToggleLoadGame()
    {
        settingsMenu.SetActive(false);
        creditsMenu.SetActive(false);
        changelogMenu.SetActive(false);
        newGameMenu.SetActive(false);

        // Same rule as ToggleNewGame: an open panel stays open and only switches to load mode.
        if (ssOpen == false)
        {
            saveSlotsMenu.SetActive(!saveSlotsMenu.activeSelf);
        }
        saveSlotsMenu.GetComponent<SaveSlotsUIManager>().LoadGame();
        // Set unconditionally, so a later ToggleNewGame will not flip the panel closed.
        ssOpen = true;
    }

    public void ToggleSettings()
    {
        saveSlotsMenu.SetActive(false);
        creditsMenu.SetActive(false);
        changelogMenu.SetActive(false);
        newGameMenu.SetActive(false);

        // The settings component is asked to SetValues before the panel's visibility is flipped.
        settingsMenu.GetComponent<SettingsMenu>().SetValues();
        settingsMenu.SetActive(!settingsMenu.activeSelf);
        ssOpen = false;
    }

    public void ToggleCredits()
    {
        saveSlotsMenu.SetActive(false);
        settingsMenu.SetActive(false);
        newGameMenu.SetActive(false);
        changelogMenu.SetActive(false);

        creditsMenu.SetActive(!creditsMenu.activeSelf);
        ssOpen = false;
    }

    public void ToggleChangelog()
    {
        saveSlotsMenu.SetActive(false);
        settingsMenu.SetActive(false);
        newGameMenu.SetActive(false);
        creditsMenu.SetActive(false);

        changelogMenu.SetActive(!changelogMenu.activeSelf);
        ssOpen = false;
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    // call from save slot button with the index of the save slot
    public void SetupNewFarm(byte saveSlot)
    {
        // Replaces the save-slots panel with the new-game form for the chosen slot.
        ssOpen = false;
        saveSlotsMenu.SetActive(false);
        newGameMenu.SetActive(true);
        // Pre-fills the name field with a random name, which the player can still edit.
        RandomFarmName();

        // set variables
        selectedSaveSlot = saveSlot;
        // Clearing the difficulty makes the player choose one again, even if a slot was set up
        // before.
        selectedDifficulty = 0;

        // reset all buttons
        difficultyButtons[0].color = Color.white;
        difficultyButtons[1].color = Color.white;
        difficultyButtons[2].color = Color.white;

        difDescText.text = "";

        // start button
        startButton.interactable = false;
    }

    /// <summary>
    /// Enables the start button only when the name field is non-empty and a difficulty from 1 to 3
    /// is selected. Each failure is logged and disables the button.
    /// </summary>
    public void ValidateStart()
    {
        if (farmNameField.text == null || farmNameField.text == "")
        {
            Debug.Log("Invalid farm state: Requires a name");
            startButton.interactable = false;
        }
        else if (selectedDifficulty == 0)
        {
            Debug.Log("Invalid farm state: Requires a difficulty level");
            startButton.interactable = false;
        }
        else
        {
            startButton.interactable = true;
        }
    }

    public void SelectDifficulty(int difficulty)
    {
        // Out-of-range values return early, leaving the previous selection and colours unchanged.
        if (difficulty < 1 || difficulty > 3)
            return;
        selectedDifficulty = difficulty;

        // Difficulty is 1-based and the description array is 0-based, so difficulty 2 shows
        // difDescriptions[1].
        difDescText.text = difDescriptions[selectedDifficulty - 1];

        // All three buttons are reset to white first, so only the chosen one stays tinted.
        difficultyButtons[0].color = Color.white;
        difficultyButtons[1].color = Color.white;
        difficultyButtons[2].color = Color.white;

        switch (difficulty)
        {
            case 1:
                difficultyButtons[0].color = Color.cyan;
                break;
            case 2:
                difficultyButtons[1].color = Color.green;
                break;
            case 3:
                difficultyButtons[2].color = Color.yellow;
                break;
        }

        // Re-checks the start button now that a difficulty exists; the name may still be empty.
        ValidateStart();
    }

    // generate random farm name from combo of all names
    public void RandomFarmName()
    {
        // The integer Random.Range excludes its upper bound, so a list of 3 yields index 0, 1 or
        // 2. Both lists need at least one entry.
        int i = Random.Range(0, randomFarmNamesStart.Count);
        int j = Random.Range(0, randomFarmNamesEnd.Count);
        // For example, a start of "Green" and an end of "Valley" give "Green Valley Farm".
        farmNameField.text = randomFarmNamesStart[i] + " " + randomFarmNamesEnd[j] + " Farm";
    }

    /// <summary>
    /// Creates the save for the chosen slot, name and difficulty, then switches to the farm scene.
    /// </summary>
    public void StartGame()
    {
        // set log
        FarmLog.LogFarm = logFarmToggle.isOn;

        // If NewWorld returns false, nothing else happens and the menu stays as it is.
        if (SaveLoad.NewWorld(selectedSaveSlot, farmNameField.text, selectedDifficulty))
        {
            // The log choice is also written into the new save data.
            SaveData.farmSave.LogFarm = logFarmToggle.isOn;
            FarmLog.NewFarm();
            FarmFlags.NewFlags();

            // The scene change goes through SceneController, which deactivates the menu
            // singletons, this one included, before loading.
            SceneController.Instance.FarmScene();
        }
    }

    /// <summary>
    /// Clears the static reference before destroying the object, so Instance reads null afterwards.
    /// </summary>
    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }
}
