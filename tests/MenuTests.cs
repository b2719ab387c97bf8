/*
 * Tests for the main menu, the intro and their scripts, run through Game's helpers. Each test
 * starts a scene, issues text commands such as click, set, press and send, and then checks panel
 * activity, component state, Unity's audio, screen and render settings, or the PlayerPrefs.txt
 * file. These tests share Host's state, and the assembly setting in Game runs them one at a time.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;

public class MenuTests
{
    [Fact]
    public void MainMenuButtons()
    {
        Start(0);
        // Removing the file after Start means the Exists check below can only pass if the settings
        // round trip wrote it again.
        File.Delete("PlayerPrefs.txt");
        Run("click SettingsButton");
        Assert.False(Find("MainMenuPanel").activeSelf);
        Assert.True(Find("SettingsPanel").activeSelf);
        Run("click BackButton");
        Assert.True(Find("MainMenuPanel").activeSelf);
        Assert.False(Find("SettingsPanel").activeSelf);
        Assert.True(File.Exists("PlayerPrefs.txt"));
        Run("click StartButton");
        Assert.Equal(1, Host.Scene);

        // A fresh start is needed because StartButton moved the game to scene 1.
        Start(0);
        Run("click ExitButton");
        Assert.True(Host.quit);
    }

    [Fact]
    public void Settings()
    {
        Start(0);
        var dropdown = Get<TMP_Dropdown>("ResolutionDropdown");
        Assert.Equal(Screen.resolutions.Select(r => r.width + " x " + r.height), dropdown.options.Select(o => o.text));
        // The dropdown lists every Screen.resolutions entry as "width x height" in the same order,
        // with 1920 x 1080 preselected.
        Assert.Equal("1920 x 1080", dropdown.options[dropdown.value].text);

        Run("click SettingsButton", "set VolumeSlider 0.3", "set FullscreenToggle false", "set ResolutionDropdown 0", "click BackButton");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1280, Screen.currentResolution.width);
        // Option 0 becomes 1280 x 720, the toggle is saved as 0, and the file holds exactly these
        // four lines in this order.
        Assert.Equal(new[] { "Volume=0.3", "Fullscreen=0", "ResolutionWidth=1280", "ResolutionHeight=720" }, File.ReadAllLines("PlayerPrefs.txt"));
    }

    [Fact]
    public void IntroEnterLoadsTheExploration()
    {
        Start(0);
        Run("press Return");
        // Return leaves scene 0 as it is, while in scene 1 it loads scene 2.
        Assert.Equal(0, Host.Scene);
        Start(1);
        Run("press Return");
        Assert.Equal(2, Host.Scene);
    }

    [Fact]
    public void Music()
    {
        Start(0);
        var audio = Get<AudioSource>("MusicManager");
        Run("send MusicManager PlayMusic", "send MusicManager SetVolume 0.4");
        Assert.True(audio.isPlaying);
        Assert.Equal(0.4f, audio.volume);
        Run("send MusicManager PauseMusic");
        Assert.False(audio.isPlaying);
        Run("send MusicManager ResumeMusic");
        Assert.True(audio.isPlaying);
        Run("send MusicManager StopMusic");
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void SecondMusicManagerIsDestroyedAndFirstSurvivesSceneLoads()
    {
        Start(0);
        var first = Find("MusicManager");
        Run("click StartButton");
        SceneManager.LoadScene(0);
        Host.Frame();
        Host.Frame();
        Assert.Equal(0, Host.Scene);
        // Scene 0 is loaded again, which adds another MusicManager, yet only the object found at
        // the start remains.
        Assert.Equal(new[] { first }, Host.Objects.Where(o => o.name == "MusicManager"));
    }

    [Fact]
    public void Skybox()
    {
        Start(0);
        Run("set SkyboxDropdown 1");
        Assert.Equal("Night", RenderSettings.skybox.name);
    }

    [Fact]
    public void DropdownSampleShowsTheSelection()
    {
        Start(0);
        Run("click SampleButton");
        Assert.Equal("Error: Please make a selection", Get<TMP_Text>("SampleText").text);
        Run("set DropdownWithPlaceholder 2", "click SampleButton");
        // After option 2 of the placeholder dropdown is chosen, the error text is replaced by the
        // selection line.
        Assert.Equal("Selected values:\n0 - 2", Get<TMP_Text>("SampleText").text);
    }
}
