/*
 * Runs the one-time setup of the game's data lists and settings, then destroys its own GameObject.
 */
using UnityEngine;

public class StartupLoader : MonoBehaviour
{
    /// <summary>
    /// Static, so later copies of the loader skip setup and just destroy themselves.
    /// </summary>
    private static bool initialized = false;

    void Awake()
    {
        if (initialized)
        {
            Destroy(gameObject); // Kill
            return;
        }

        // Actual loader code
        CropsList.Initialize();
        WeedList.Initialize();
        TrapsList.Initialize();
        ResourceList.Initialize();
        EntriesList.Initialize();

        Settings.LoadSettings();

        initialized = true;
        Destroy(gameObject); // Kill
    }
}
