/*
 * Moves settings between the Settings store and the menu's controls. SetValues loads the stored
 * fullscreen, four volume and military-time values into the toggle and sliders. ApplySettings
 * writes the controls back, then calls Settings.ConfirmSettings and Settings.SetProperties, and
 * has the audio manager update its volumes.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI confirmation = default;

    [Header("Window Settings")]
    [SerializeField] private Toggle fullScreenToggle = default;
    [SerializeField] private TMP_Dropdown resolutionDropdown = default;
    [SerializeField] private TMP_Dropdown monitorDropdown = default;
    [SerializeField] private Slider brightnessSlider = default;

    [Header("Audio Settings")]
    [SerializeField] private Slider masterSlider = default;
    [SerializeField] private Slider musicSlider = default;
    [SerializeField] private Slider effectsSlider = default;
    [SerializeField] private Slider dialogueSlider = default;

    [Header("Window Settings")]
    [SerializeField] private Toggle militaryTimeToggle = default;




    public void SetValues()
    {
        
        fullScreenToggle.isOn = Settings.Fullscreen;
        masterSlider.value = Settings.MasterVolume;
        musicSlider.value = Settings.MusicVolume;
        effectsSlider.value = Settings.EffectsVolume;
        dialogueSlider.value = Settings.VoiceVolume;
        militaryTimeToggle.isOn = Settings.UseMilitaryTime;

        // Clearing the text removes any earlier "Settings Updated" message when the menu is loaded
        // again.
        confirmation.text = "";
    }

    public void ApplySettings()
    {
        Settings.Fullscreen = fullScreenToggle.isOn;
        Settings.MasterVolume = masterSlider.value;
        Settings.MusicVolume = musicSlider.value;
        Settings.EffectsVolume = effectsSlider.value;
        Settings.VoiceVolume = dialogueSlider.value;
        Settings.UseMilitaryTime = militaryTimeToggle.isOn;

        // These calls come after every field is assigned, so they see the full set of new values.
        Settings.ConfirmSettings();
        Settings.SetProperties();

        AudioManager.Instance.UpdateVolume();

        confirmation.text = "Settings Updated";
    }
}
