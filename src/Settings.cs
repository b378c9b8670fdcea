using UnityEngine;

/// <summary>
/// Player settings kept in PlayerPrefs: window mode, the four volume multipliers and the clock
/// format. LoadSettings reads them once at startup (StartupLoader), the settings menu writes the
/// properties and then calls ConfirmSettings to store them and SetProperties to apply them.
/// </summary>
public static class Settings
{
    // PlayerPrefs keys
    private const string FULLSCREEN_KEY = "Settings_Fullscreen";
    private const string MASTER_VOLUME_KEY = "Settings_MasterVolume";
    private const string MUSIC_VOLUME_KEY = "Settings_MusicVolume";
    private const string EFFECTS_VOLUME_KEY = "Settings_EffectsVolume";
    private const string VOICE_VOLUME_KEY = "Settings_VoiceVolume";
    private const string MILITARY_TIME_KEY = "Settings_MilitaryTime";

    // Defaults where nothing has been saved yet: full volume, windowed, 12-hour clock.
    private const float DEFAULT_VOLUME = 1f;
    private const bool DEFAULT_FULLSCREEN = false;
    private const bool DEFAULT_MILITARY_TIME = false;

    private static float masterVolume = DEFAULT_VOLUME;
    private static float musicVolume = DEFAULT_VOLUME;
    private static float effectsVolume = DEFAULT_VOLUME;
    private static float voiceVolume = DEFAULT_VOLUME;

    public static bool Fullscreen { get; set; } = DEFAULT_FULLSCREEN;

    public static bool UseMilitaryTime { get; set; } = DEFAULT_MILITARY_TIME;

    /// <summary>
    /// The volumes are multipliers from 0 to 1; AudioPlayer multiplies the master volume by the
    /// music, effects or voice volume.
    /// </summary>
    public static float MasterVolume
    {
        get { return masterVolume; }
        set { masterVolume = Mathf.Clamp01(value); }
    }

    public static float MusicVolume
    {
        get { return musicVolume; }
        set { musicVolume = Mathf.Clamp01(value); }
    }

    public static float EffectsVolume
    {
        get { return effectsVolume; }
        set { effectsVolume = Mathf.Clamp01(value); }
    }

    public static float VoiceVolume
    {
        get { return voiceVolume; }
        set { voiceVolume = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// Reads the saved settings, falling back to the defaults for anything never saved, and
    /// applies the window mode.
    /// </summary>
    public static void LoadSettings()
    {
        Fullscreen = PlayerPrefs.GetInt(FULLSCREEN_KEY, DEFAULT_FULLSCREEN ? 1 : 0) != 0;
        MasterVolume = PlayerPrefs.GetFloat(MASTER_VOLUME_KEY, DEFAULT_VOLUME);
        MusicVolume = PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, DEFAULT_VOLUME);
        EffectsVolume = PlayerPrefs.GetFloat(EFFECTS_VOLUME_KEY, DEFAULT_VOLUME);
        VoiceVolume = PlayerPrefs.GetFloat(VOICE_VOLUME_KEY, DEFAULT_VOLUME);
        UseMilitaryTime = PlayerPrefs.GetInt(MILITARY_TIME_KEY, DEFAULT_MILITARY_TIME ? 1 : 0) != 0;

        SetProperties();
    }

    /// <summary>
    /// Stores the current settings so the next start reads them back.
    /// </summary>
    public static void ConfirmSettings()
    {
        PlayerPrefs.SetInt(FULLSCREEN_KEY, Fullscreen ? 1 : 0);
        PlayerPrefs.SetFloat(MASTER_VOLUME_KEY, MasterVolume);
        PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, MusicVolume);
        PlayerPrefs.SetFloat(EFFECTS_VOLUME_KEY, EffectsVolume);
        PlayerPrefs.SetFloat(VOICE_VOLUME_KEY, VoiceVolume);
        PlayerPrefs.SetInt(MILITARY_TIME_KEY, UseMilitaryTime ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Applies the settings the engine owns. The volumes reach the audio players through
    /// AudioManager.UpdateVolume, and the clock format is read by FarmUIManager every frame.
    /// </summary>
    public static void SetProperties()
    {
        Screen.fullScreen = Fullscreen;
    }
}
