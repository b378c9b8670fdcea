using UnityEngine;
using Xunit;

public class SettingsTests
{
    static float MenuMusicVolume()
    {
        return Commands.FindObject("MenuMusic").GetComponent<AudioSource>().volume;
    }

    [Fact]
    public void SettingsApplied_SetTheVolumes_AreKept_AndReadBackWhenStartedAgain()
    {
        Play.Boot();
        // Nothing saved yet: full volume and a 12-hour clock.
        Assert.Equal(1f, MenuMusicVolume());
        Play.Run("ui MainMenu ToggleSettings", "set MasterSlider 0.5", "set MusicSlider 0.4", "set MilitaryTimeToggle on",
            "ui SettingsMenu ApplySettings");
        Assert.Contains("Confirmation: Settings Updated", Play.Show("SettingsMenu"));
        Assert.Equal(0.2f, MenuMusicVolume(), 4);

        // Started again on the same data folder.
        Play.Restart();
        Assert.Equal(0.2f, MenuMusicVolume(), 4);
        Play.Run("ui MainMenu ToggleSettings");
        string panel = Play.Show("SettingsMenu");
        Assert.Contains("MasterSlider: 0.5", panel);
        Assert.Contains("MusicSlider: 0.4", panel);
        Assert.Contains("EffectsSlider: 1", panel);
        Assert.Contains("MilitaryTimeToggle: on", panel);

        // The farm's clock in 24-hour form, and its players at the kept volumes.
        Play.Run("ui MainMenu ToggleSettings");
        Play.StartNewFarm("Clover", 1);
        Play.Run("wait 65");
        Assert.Matches(@"TimeText: 13:\d\d$", Play.Show("TimeText"));
        Assert.Equal(0.2f, Commands.FindObject("MusicPlayer").GetComponent<AudioSource>().volume, 4);
        Assert.Equal(0.5f, Commands.FindObject("SoundEffectManager").GetComponent<AudioSource>().volume, 4);

        // The pause menu's settings panel shows the kept settings too.
        Play.Run("ui FarmUI OpenPauseMenu", "ui PauseMenu ToggleSettings");
        Assert.Contains("MasterSlider: 0.5", Play.Show("PauseMenu"));
        Assert.Contains("MilitaryTimeToggle: on", Play.Show("PauseMenu"));
        Play.NoErrors();
    }

    // Issue 35: after the switch to night music, a track that ends on its own is followed, after the music
    // player's 2-second gap, by the next track in the list (a short track, so that it ends within the night).
    [Fact]
    public void AfterDayTurnsToNight_ATrackThatEnds_IsFollowedAfterTheGapByTheNextTrack()
    {
        Play.NewFarm();
        AudioSource music = Commands.FindObject("MusicPlayer").GetComponent<AudioSource>();
        Play.Run("ui FarmUI SkipDay", "wait 4");
        AudioClip track = music.clip;
        Assert.True(music.isPlaying);
        track.length = 5f;
        Play.Run("wait 5");
        Assert.False(music.isPlaying);
        Play.Run("wait 2");
        Assert.True(music.isPlaying);
        Assert.Equal(track.name == "NightCritters" ? "MoonlitRows" : "NightCritters", music.clip.name);
        Play.NoErrors();
    }
}
