// Stand-in for the Unity player (the host): the main menu scene (build index 0), as the Unity editor's scene file would hold it.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene 0, the main menu, as the editor scene would hold it: the session objects
/// (SceneController, StartupLoader, AudioManager, EventSystem), the menu canvas with
/// MainMenuController and its panels, and the farmer walking about behind it.
///
/// Names (for the player's commands): MainMenu (MainMenuController), NewGameMenu, FarmNameField,
/// DifficultyButton1..3, DifDescText, StartButton, LogFarmToggle, ErrorText, SaveSlotsMenu
/// (SaveSlotsUIManager), ButtonContent, SaveSlotButton(Clone) x8 (SaveSlotButton), ConfirmDeleteUI,
/// SettingsMenu (SettingsMenu) with FullScreenToggle, MasterSlider, MusicSlider, EffectsSlider,
/// DialogueSlider, MilitaryTimeToggle, Confirmation; CreditsMenu, ChangelogMenu, MainMenuPlayer.
/// </summary>
public static class MainMenuScene
{
    private static readonly string[] DifficultyNames = { "Tranquil", "Standard", "Brutal" };

    private static readonly string[] DifficultyDescriptions =
    {
        "Tranquil: critters chew slowly and eat little, crops stand stress well, and every quality sells at a good price.",
        "Standard: the farm as it is meant to be run. Critters are a real threat and quality pays.",
        "Brutal: critters are hungry and chew fast, crops stress easily, and only the best quality sells well.",
    };

    private static readonly string[] FarmNamesStart =
    {
        "Sunny", "Maple", "Willow", "Green", "Golden", "Misty", "Old", "Red Barn", "Clover", "Honey",
        "Stony", "Quiet", "Windy", "Cedar", "Bramble", "Meadow",
    };

    private static readonly string[] FarmNamesEnd =
    {
        "Acres", "Hollow", "Creek", "Ridge", "Valley", "Fields", "Meadows", "Hill", "Grove", "Orchard",
        "Pasture", "Springs", "Brook", "Glen",
    };

    private static SaveSlotButton saveSlotButtonPrefab;

    public static void Build()
    {
        RegisterEventSources();

        // Session objects
        global::Build.Add<SceneController>(global::Build.Obj("SceneController"));
        global::Build.Add<StartupLoader>(global::Build.Obj("StartupLoader"));
        global::Build.Add<AudioManager>(global::Build.Obj("AudioManager"));
        global::Build.Add<EventSystem>(global::Build.Obj("EventSystem"));

        GameObject cameraObject = global::Build.Obj("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 12f, -10f);
        cameraObject.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
        global::Build.Add<Camera>(cameraObject);

        // Menu music: an AudioPlayer flagged as music, so the volume settings reach it.
        GameObject music = global::Build.Obj("MenuMusic");
        AudioSource musicSource = global::Build.Add<AudioSource>(music);
        musicSource.clip = global::Build.Asset<AudioClip>("MenuTheme");
        musicSource.loop = true;
        // Play On Awake is ticked on this source only: the menu music starts with the scene.
        musicSource.Play();
        AudioPlayer musicPlayer = global::Build.Add<AudioPlayer>(music);
        global::Build.Set(musicPlayer, "isMusic", true);

        BuildMenu();
        BuildMainMenuPlayer();
    }

    /// <summary>
    /// The buttons whose OnClick fires these methods (the player's `ui` command honours them):
    /// a slot button's own Button, its delete button, and the new-game panel's start button.
    /// </summary>
    public static void RegisterEventSources()
    {
        Commands.EventSource<SaveSlotButton>("Interact", delegate(SaveSlotButton b) { return b.GetComponent<Button>(); });
        Commands.EventSource<SaveSlotButton>("Delete", delegate(SaveSlotButton b)
        {
            GameObject delete = (GameObject)global::Build.Get(b, "deleteButton");
            return delete != null ? delete.GetComponent<Button>() : null;
        });
        Commands.EventSource<MainMenuController>("StartGame", delegate(MainMenuController c)
        {
            return (Button)global::Build.Get(c, "startButton");
        });
    }

    // ------------------------------------------------------------------ the menu canvas

    private static void BuildMenu()
    {
        GameObject menu = global::Build.UI("MainMenu");
        MainMenuController controller = global::Build.Add<MainMenuController>(menu);
        Transform root = menu.transform;

        Image background = global::Build.Image("Background", root);
        PaletteColor(background.gameObject, PaletteRef.PaletteColors.Back_Light);

        global::Build.Text("Title", root, "Farm Game");

        // Main buttons (their OnClick events are the `ui MainMenu ...` calls)
        GameObject buttons = global::Build.UI("MainButtons", root);
        LabeledButton("NewGameButton", buttons.transform, "New Game");
        LabeledButton("LoadGameButton", buttons.transform, "Load Game");
        LabeledButton("SettingsButton", buttons.transform, "Settings");
        LabeledButton("CreditsButton", buttons.transform, "Credits");
        LabeledButton("ChangelogButton", buttons.transform, "Changelog");
        LabeledButton("ExitButton", buttons.transform, "Exit");

        TextMeshProUGUI errorText = global::Build.Text("ErrorText", root, "");
        errorText.color = Color.red;

        // New game panel (hidden until a slot is picked)
        GameObject newGameMenu = global::Build.UI("NewGameMenu", root);
        Transform ng = newGameMenu.transform;
        PaletteColor(global::Build.Image("Panel", ng).gameObject, PaletteRef.PaletteColors.Back_Dark);
        global::Build.Text("Header", ng, "New Farm");
        global::Build.Text("FarmNameLabel", ng, "Farm Name");
        TMP_InputField farmNameField = global::Build.Input("FarmNameField", ng);
        Image[] difficultyButtons = new Image[3];
        for (int i = 0; i < 3; ++i)
        {
            Button b = LabeledButton("DifficultyButton" + (i + 1), ng, DifficultyNames[i]);
            difficultyButtons[i] = b.GetComponent<Image>();
        }
        TextMeshProUGUI difDescText = global::Build.Text("DifDescText", ng, "");
        Toggle logFarmToggle = global::Build.Toggle("LogFarmToggle", ng, false);
        global::Build.Text("Label", logFarmToggle.transform, "Log Farm");
        Button startButton = LabeledButton("StartButton", ng, "Start");
        startButton.interactable = false;
        LabeledButton("BackButton", ng, "Back");
        newGameMenu.SetActive(false);

        // Save slots panel: active while the scene loads, so SaveSlotsUIManager.Awake makes the
        // slot buttons and loads the slot infos; MainMenuController.Start hides it.
        GameObject saveSlotsMenu = BuildSaveSlotsMenu(root);

        // Settings panel (hidden)
        GameObject settingsMenu = BuildSettingsMenu(root).gameObject;

        // Credits and changelog (hidden)
        GameObject creditsMenu = global::Build.UI("CreditsMenu", root);
        global::Build.Text("Header", creditsMenu.transform, "Credits");
        global::Build.Text("Body", creditsMenu.transform, "Thanks for playing!");
        LabeledButton("BackButton", creditsMenu.transform, "Back");
        creditsMenu.SetActive(false);

        GameObject changelogMenu = global::Build.UI("ChangelogMenu", root);
        global::Build.Text("Header", changelogMenu.transform, "Changelog");
        global::Build.Text("Version", changelogMenu.transform, "Version " + Application.version);
        LabeledButton("BackButton", changelogMenu.transform, "Back");
        changelogMenu.SetActive(false);

        global::Build.Text("VersionText", root, "v" + Application.version);

        // MainMenuController's fields
        controller.logFarmToggle = logFarmToggle;
        controller.errorText = errorText;
        global::Build.Set(controller, "newGameMenu", newGameMenu);
        global::Build.Set(controller, "saveSlotsMenu", saveSlotsMenu);
        global::Build.Set(controller, "settingsMenu", settingsMenu);
        global::Build.Set(controller, "creditsMenu", creditsMenu);
        global::Build.Set(controller, "changelogMenu", changelogMenu);
        global::Build.Set(controller, "farmNameField", farmNameField);
        global::Build.Set(controller, "difficultyButtons", difficultyButtons);
        global::Build.Set(controller, "difDescText", difDescText);
        global::Build.Set(controller, "difDescriptions", (string[])DifficultyDescriptions.Clone());
        global::Build.Set(controller, "startButton", startButton);
        global::Build.Set(controller, "randomFarmNamesStart", new List<string>(FarmNamesStart));
        global::Build.Set(controller, "randomFarmNamesEnd", new List<string>(FarmNamesEnd));
    }

    /// <summary>
    /// The save slot panel: SaveSlotsUIManager with its button content and delete confirmation.
    /// The panel is left active: its Awake builds the slot buttons.
    /// </summary>
    public static GameObject BuildSaveSlotsMenu(Transform parent)
    {
        GameObject saveSlotsMenu = global::Build.UI("SaveSlotsMenu", parent);
        Transform ss = saveSlotsMenu.transform;
        PaletteColor(global::Build.Image("Panel", ss).gameObject, PaletteRef.PaletteColors.Back_Dark);
        global::Build.Text("Header", ss, "Save Slots");
        GameObject buttonContent = global::Build.UI("ButtonContent", ss);

        GameObject confirmDeleteUI = global::Build.UI("ConfirmDeleteUI", ss);
        global::Build.Text("Question", confirmDeleteUI.transform, "Delete this farm? This cannot be undone.");
        LabeledButton("YesButton", confirmDeleteUI.transform, "Delete");
        LabeledButton("NoButton", confirmDeleteUI.transform, "Cancel");
        confirmDeleteUI.SetActive(false);

        SaveSlotsUIManager manager = global::Build.Add<SaveSlotsUIManager>(saveSlotsMenu);
        global::Build.Set(manager, "confirmDeleteUI", confirmDeleteUI);
        global::Build.Set(manager, "saveSlotButtonPrefab", SaveSlotButtonPrefab());
        global::Build.Set(manager, "buttonContent", buttonContent.transform);
        global::Build.Set(manager, "slotButtons", new List<SaveSlotButton>());
        return saveSlotsMenu;
    }

    /// <summary>
    /// The settings panel with SettingsMenu and every control it reads or writes, hidden (the
    /// main menu and the pause menu show it).
    /// </summary>
    public static SettingsMenu BuildSettingsMenu(Transform parent)
    {
        GameObject settingsMenu = global::Build.UI("SettingsMenu", parent);
        Transform st = settingsMenu.transform;
        PaletteColor(global::Build.Image("Panel", st).gameObject, PaletteRef.PaletteColors.Back_Dark);
        global::Build.Text("Header", st, "Settings");

        Toggle fullScreen = global::Build.Toggle("FullScreenToggle", st, false);
        global::Build.Text("Label", fullScreen.transform, "Fullscreen");
        TMP_Dropdown resolution = global::Build.Dropdown("ResolutionDropdown", st, "1920 x 1080", "1600 x 900", "1280 x 720");
        global::Build.Text("Label", resolution.transform, "Resolution");
        TMP_Dropdown monitor = global::Build.Dropdown("MonitorDropdown", st, "Display 1");
        global::Build.Text("Label", monitor.transform, "Monitor");
        Slider brightness = global::Build.Slider("BrightnessSlider", st, 0f, 1f);
        brightness.value = 0.5f;
        global::Build.Text("Label", brightness.transform, "Brightness");

        Slider master = VolumeSlider("MasterSlider", st, "Master Volume");
        Slider musicSlider = VolumeSlider("MusicSlider", st, "Music Volume");
        Slider effects = VolumeSlider("EffectsSlider", st, "Effects Volume");
        Slider dialogue = VolumeSlider("DialogueSlider", st, "Dialogue Volume");

        Toggle militaryTime = global::Build.Toggle("MilitaryTimeToggle", st, false);
        global::Build.Text("Label", militaryTime.transform, "24-Hour Clock");

        TextMeshProUGUI confirmation = global::Build.Text("Confirmation", st, "");
        LabeledButton("ApplyButton", st, "Apply");
        LabeledButton("BackButton", st, "Back");

        SettingsMenu menu = global::Build.Add<SettingsMenu>(settingsMenu);
        global::Build.Set(menu, "confirmation", confirmation);
        global::Build.Set(menu, "fullScreenToggle", fullScreen);
        global::Build.Set(menu, "resolutionDropdown", resolution);
        global::Build.Set(menu, "monitorDropdown", monitor);
        global::Build.Set(menu, "brightnessSlider", brightness);
        global::Build.Set(menu, "masterSlider", master);
        global::Build.Set(menu, "musicSlider", musicSlider);
        global::Build.Set(menu, "effectsSlider", effects);
        global::Build.Set(menu, "dialogueSlider", dialogue);
        global::Build.Set(menu, "militaryTimeToggle", militaryTime);
        settingsMenu.SetActive(false);
        return menu;
    }

    private static Slider VolumeSlider(string name, Transform parent, string label)
    {
        Slider s = global::Build.Slider(name, parent, 0f, 1f);
        s.value = 1f;
        global::Build.Text("Label", s.transform, label);
        return s;
    }

    /// <summary>
    /// The SaveSlotButton prefab (made once, kept across scene loads, made again after an
    /// EngineHost.Reset destroyed it): a Button on its root, the "new farm" text, the six slot
    /// texts and the delete button.
    /// </summary>
    public static SaveSlotButton SaveSlotButtonPrefab()
    {
        if (saveSlotButtonPrefab != null)
        {
            return saveSlotButtonPrefab;
        }
        GameObject prefab = EngineHost.NewPrefab("SaveSlotButton");
        global::Build.Add<Image>(prefab);
        global::Build.Add<Button>(prefab);
        Transform p = prefab.transform;
        TextMeshProUGUI newFarmText = global::Build.Text("NewFarmText", p, "NEW FARM");
        TextMeshProUGUI farmName = global::Build.Text("FarmName", p, "");
        TextMeshProUGUI yearText = global::Build.Text("YearText", p, "");
        TextMeshProUGUI dayText = global::Build.Text("DayText", p, "");
        TextMeshProUGUI seasonText = global::Build.Text("SeasonText", p, "");
        TextMeshProUGUI moneyText = global::Build.Text("MoneyText", p, "");
        TextMeshProUGUI difficultyText = global::Build.Text("DifficultyText", p, "");
        Button deleteButton = LabeledButton("DeleteButton", p, "Delete");

        SaveSlotButton button = global::Build.Add<SaveSlotButton>(prefab);
        global::Build.Set(button, "newFarmText", newFarmText);
        global::Build.Set(button, "farmName", farmName);
        global::Build.Set(button, "yearText", yearText);
        global::Build.Set(button, "dayText", dayText);
        global::Build.Set(button, "seasonText", seasonText);
        global::Build.Set(button, "moneyText", moneyText);
        global::Build.Set(button, "difficultyText", difficultyText);
        global::Build.Set(button, "deleteButton", deleteButton.gameObject);
        saveSlotButtonPrefab = button;
        return button;
    }

    // ------------------------------------------------------------------ the farmer behind the menu

    private static void BuildMainMenuPlayer()
    {
        GameObject player = global::Build.Obj("MainMenuPlayer");
        player.transform.position = new Vector3(-3f, 1f, 0f);

        NavMeshAgent agent = global::Build.Add<NavMeshAgent>(player);
        agent.speed = 3.5f;
        agent.angularSpeed = 120f;
        agent.acceleration = 8f;
        agent.stoppingDistance = 0f;

        Animator animator = global::Build.Add<Animator>(player);
        // The action state clears the action's bool when it ends, as the animator asset does;
        // the menu loop waits on these bools.
        AddEndTrigger(animator, "action", "plant");
        AddEndTrigger(animator, "action", "harvest");
        AddEndTrigger(animator, "action", "water");

        MainMenuPlayer walker = global::Build.Add<MainMenuPlayer>(player);
        global::Build.Set(walker, "animator", animator);
        // A 5 x 4 patch of plots, 1.5 apart, in front of the camera.
        global::Build.Set(walker, "offset", new Vector3(-3f, 0f, 0f));
        global::Build.Set(walker, "spacing", new Vector2(1.5f, 1.5f));
        global::Build.Set(walker, "width", 5);
        global::Build.Set(walker, "length", 4);
    }

    /// <summary>
    /// An AnimEndTrigger on that state that resets a bool parameter (or an int one) on exit.
    /// </summary>
    public static AnimEndTrigger AddEndTrigger(Animator animator, string state, string parameter, bool isInt = false)
    {
        AnimEndTrigger trigger = ScriptableObject.CreateInstance<AnimEndTrigger>();
        global::Build.Set(trigger, "triggerName", parameter);
        global::Build.Set(trigger, "isInt", isInt);
        animator.AddBehaviour(state, trigger);
        return trigger;
    }

    // ------------------------------------------------------------------ helpers

    private static Button LabeledButton(string name, Transform parent, string label)
    {
        Button b = global::Build.Button(name, parent);
        global::Build.Text("Text", b.transform, label);
        return b;
    }

    private static void PaletteColor(GameObject go, PaletteRef.PaletteColors color)
    {
        Palette palette = global::Build.Add<Palette>(go);
        global::Build.Set(palette, "PaletteColor", color);
    }
}
