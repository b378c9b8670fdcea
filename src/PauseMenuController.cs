/*
 * Runs the in-game pause menu: a main panel with load, help and settings sub-panels, and a yes/no
 * confirmation panel. ToggleMenu first backs out of any open sub-panel to the main panel, and only
 * opens or closes the whole menu when none is open. Afterwards it sets Time.timeScale and
 * Global.isPaused from whether the main panel is visible. Each sub-panel toggle hides the others
 * and shows the main panel as the opposite of itself. ReturnToMainMenu and QuitGame record which
 * exit was asked for, and Confirm carries it out or closes the prompt.
 */
using UnityEngine;
using TMPro;

public class PauseMenuController : MonoBehaviour
{
    private static PauseMenuController instance;
    /// <summary>
    /// Whether the whole pause menu is open; only the last branch of ToggleMenu changes it.
    /// </summary>
    public bool isOpen { get; private set; }

    [Header("Main Panels")]
    [SerializeField]
    GameObject MainPanel;
    [SerializeField]
    GameObject RayCastBlock;

    [Header("Menus")]
    [SerializeField]
    GameObject LoadMenu;
    [SerializeField]
    GameObject HelpMenu;
    [SerializeField]
    GameObject SettingsMenu;

    [Header("Confirmation")]
    [SerializeField]
    GameObject ConfirmationPanel;
    [SerializeField]
    TextMeshProUGUI ConfirmText;
    /// <summary>
    /// Set by ReturnToMainMenu (true) or QuitGame (false); Confirm reads it to choose the exit.
    /// </summary>
    private bool quitToMenu;

    public static PauseMenuController Instance { get { return instance; } }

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

    // Start is called before the first frame update
    void Start()
    {
        isOpen = false;
        LoadMenu.SetActive(false);
    }

    /// <summary>
    /// Pressed once inside a sub-panel, it returns to the main panel and stays paused. Pressed from
    /// the main panel or from the game, it closes or opens the whole menu.
    /// </summary>
    public void ToggleMenu()
    {
        if (LoadMenu.activeSelf)
        {
            LoadMenu.SetActive(false);
            MainPanel.SetActive(true);
        }
        else if (SettingsMenu.activeSelf)
        {
            SettingsMenu.SetActive(false);
            MainPanel.SetActive(true);
        }
        else if (HelpMenu.activeSelf)
        {
            HelpMenu.SetActive(false);
            MainPanel.SetActive(true);
        }
        else
        {
            // Also hides the confirmation panel, so it does not reappear the next time the menu
            // opens.
            isOpen = !isOpen;
            MainPanel.SetActive(isOpen);
            RayCastBlock.SetActive(isOpen);
            ConfirmationPanel.SetActive(false);
        }

        // Pausing is only recomputed here. The sub-panel toggles hide the main panel without
        // touching timeScale, so the game stays paused while a sub-panel is open.
        if (MainPanel.activeSelf)
        {
            Time.timeScale = 0f;
            Global.isPaused = true;
        }
        else
        {
            Time.timeScale = 1f;
            Global.isPaused = false;
        }
    }

    public void ToggleLoadGame()
    {
        SettingsMenu.SetActive(false);
        HelpMenu.SetActive(false);
        ConfirmationPanel.SetActive(false);

        LoadMenu.SetActive(!LoadMenu.activeSelf);
        LoadMenu.GetComponent<SaveSlotsUIManager>().LoadGame();
        // The main panel always shows the opposite of the load menu: open load hides main, closed
        // load shows main again.
        MainPanel.SetActive(!LoadMenu.activeSelf);
    }

    public void ToggleSettings()
    {
        LoadMenu.SetActive(false);
        HelpMenu.SetActive(false);
        ConfirmationPanel.SetActive(false);

        SettingsMenu.GetComponent<SettingsMenu>().SetValues();
        SettingsMenu.SetActive(!SettingsMenu.activeSelf);
        // Read after the flip, so the main panel reappears when settings closes.
        MainPanel.SetActive(!SettingsMenu.activeSelf);
    }

    public void ToggleHelp()
    {
        LoadMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        ConfirmationPanel.SetActive(false);

        HelpMenu.SetActive(!HelpMenu.activeSelf);
        MainPanel.SetActive(!HelpMenu.activeSelf);
    }

    public void ReturnToMainMenu()
    {
        quitToMenu = true;
        // Only shows the prompt; nothing happens until Confirm(true).
        ConfirmText.text = "Are you sure you want to return to the main menu?";
        ConfirmationPanel.SetActive(true);
    }

    public void QuitGame()
    {
        quitToMenu = false;
        ConfirmText.text = "Are you sure you want to quit?";
        ConfirmationPanel.SetActive(true);
    }

    /// <summary>
    /// With false, only the prompt closes and quitToMenu keeps its value until the next request.
    /// </summary>
    public void Confirm(bool confirm)
    {
        if (confirm)
        {
            if (quitToMenu)
            {
                SceneController.Instance.MainMenu();
                // Unpauses the game so the next scene does not start frozen at timeScale 0.
                Global.isPaused = false;
                Time.timeScale = 1f;
            }
            else
            {
                Application.Quit();
            }
        }
        else
        {
            ConfirmationPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the static reference, then destroys the object.
    /// </summary>
    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }
}
