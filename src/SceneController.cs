/*
 * Keeps one object alive across scene loads to switch scenes and carry errorString back to the
 * main menu. MainMenu and FarmScene first tear down every scene singleton through its static
 * Deactivate, then load build index 0 or 1. MainMenuController.Start reads errorString and then
 * clears it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    private static SceneController instance;
    public string errorString;
    public static SceneController Instance { get { return instance; } }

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

        // Keeping this object across loads is what keeps errorString and Instance valid in the
        // next scene.
        DontDestroyOnLoad(gameObject);
    }
    public void MainMenu()
    {
        ResetSingletons();
        SceneManager.LoadScene(0);
    }

    public void FarmScene()
    {
        ResetSingletons();
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Each Deactivate reads its own static instance, so every call is guarded by an Instance check
    /// first.
    /// </summary>
    private void ResetSingletons()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Deactivate();
        }
        if (CameraController.Instance)
        {
            CameraController.Deactivate();
        }
        if (DayCycleManager.Instance)
        {
            DayCycleManager.Deactivate();
        }
        if (FarmPlotManager.Instance)
        {
            FarmPlotManager.Deactivate();
        }
        if (FarmUIManager.Instance)
        {
            FarmUIManager.Deactivate();
        }
        if (FarmYardManager.Instance)
        {
            FarmYardManager.Deactivate();
        }
        if (FencingManager.Instance)
        {
            FencingManager.Deactivate();
        }
        if (HelpMenuController.Instance)
        {
            HelpMenuController.Deactivate();
        }
        if (MainMenuController.Instance)
        {
            MainMenuController.Deactivate();
        }
        if (PauseMenuController.Instance)
        {
            PauseMenuController.Deactivate();
        }
        if (PlayerController.Instance)
        {
            PlayerController.Deactivate();
        }
        if (SaveSlotsUIManager.Instance)
        {
            SaveSlotsUIManager.Deactivate();
        }
        if (SoundEffectManager.Instance)
        {
            SoundEffectManager.Deactivate();
        }
        SuckCannister.Deactivate();
    }
}
