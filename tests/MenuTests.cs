/*
 * Tests of the main menu and the settings store. Each Save method in DataController writes the ES3
 * key of the same name. Each Load method and LoadSettings read those keys back from the save file.
 * The tests also cover the menu panels and sliders, the intro scroll, the activity presence kept
 * by DiscordHandler, and GetOrAddComponent. Each test relies on Play's constructor having started
 * the host on a new, empty folder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void SettingsStoreWritesDefaultsThenReadsTheFile()
    {
        // Starting on an empty folder has already created the save file with these default values.
        Assert.True(ES3.FileExists());
        Assert.Equal((1f, 0.8f, 100, 20, 0, true, false), (DataController.soundVolume, DataController.musicVolume,
            DataController.fieldOfView, DataController.mouseSensitivity, DataController.highScore, DataController.headBob, DataController.invertMouse));
        DataController.SaveSoundVolume(0.5f);
        DataController.SaveMusicVolume(0.25f);
        DataController.SaveFov(90);
        DataController.SaveMouseSensitivity(7);
        DataController.SaveHighscore(42);
        DataController.SaveHeadBob(false);
        DataController.SaveInvertMouse(true);
        Assert.Equal((0.5f, 0.25f, 90, 7, 42, false, true), (ES3.Load<float>("soundVolume"), ES3.Load<float>("musicVolume"),
            ES3.Load<int>("fieldOfView"), ES3.Load<int>("mouseSensitivity"), ES3.Load<int>("highScore"), ES3.Load<bool>("headBob"), ES3.Load<bool>("invertMouse")));
        // The key is written straight to ES3, so the Load calls must read the file rather than a
        // cached field.
        ES3.Save("fieldOfView", 80);
        Assert.Equal((0.5f, 0.25f, 80, 7, 42, false, true), (DataController.LoadSoundVolume(), DataController.LoadMusicVolume(),
            DataController.LoadFov(), DataController.LoadMouseSensitivity(), DataController.LoadHighscore(), DataController.LoadHeadBob(), DataController.LoadInvertMouse()));
        // Zeroing the static field shows that LoadSettings fills it again from the file.
        DataController.fieldOfView = 0;
        DataController.LoadSettings();
        Assert.Equal(80, DataController.fieldOfView);
    }

    [Fact]
    public void LoadingAMissingKeyThrows()
    {
        // With the save removed and only soundVolume written back, LoadSettings throws on the
        // first key it cannot find and does not fall back to a default.
        System.IO.File.Delete(System.IO.Path.Combine(Application.persistentDataPath, "SaveFile.es3"));
        ES3.Save("soundVolume", 1f);
        Assert.Throws<KeyNotFoundException>(() => DataController.LoadSettings());
    }

    [Fact]
    public void MenuSettingsShowMoveSaveAndCancel()
    {
        // Paused state and a locked cursor are set up first, so the assertion proves that loading
        // the menu clears all three.
        DataController.gamePaused = true;
        Time.timeScale = 0;
        Cursor.lockState = CursorLockMode.Locked;
        Load(0);
        Assert.Equal((1f, false, CursorLockMode.None), (Time.timeScale, DataController.gamePaused, Cursor.lockState));
        Assert.Equal(new[] { "Music volume: 80%", "Sound volume: 100%", "Field of view: 100", "Mouse sensitivity: 20", "Endless Highscore: 0" },
            new[] { Text("musicVolumeText"), Text("soundVolumeText"), Text("fovText"), Text("sensitivityText"), Text("highScoreText") });
        Assert.True(Get<Toggle>("headbobToggle").isOn);

        // Each slider is set and then its handler is clicked with that slider as argument. The
        // handler name SenstivitySliderMoved is spelled as the menu defines it.
        Run("click Menu SettingsMenu", "set musicVolumeSlider 0.5", "click Menu MusicSliderMoved musicVolumeSlider",
            "set soundVolumeSlider 0.1", "click Menu SoundSliderMoved soundVolumeSlider", "set fovSlider 72.9",
            "click Menu FovSliderMoved fovSlider", "set sensitivitySlider 33.5", "click Menu SenstivitySliderMoved sensitivitySlider",
            "set invertMouseToggle on");
        var menu = Get<MainMenuScript>("Menu");
        menu.masterMixer.GetFloat("MusicVolume", out float music);
        menu.masterMixer.GetFloat("SoundEffectVolume", out float sound);
        // The mixer values equal 20·log10 of the slider value: 0.5 gives −6.0206 and 0.1 gives
        // −20.
        Assert.Equal(-6.0206f, music, 3);
        Assert.Equal(-20f, sound, 3);
        // The labels show the raw slider values before saving, such as 72.9.
        Assert.Equal(new[] { "Music volume: 50%", "Sound volume: 10%", "Field of view: 72.9", "Mouse sensitivity: 33.5" },
            new[] { Text("musicVolumeText"), Text("soundVolumeText"), Text("fovText"), Text("sensitivityText") });

        Run("click Menu SaveSettingsButton");
        Assert.False(menu.settingsMenuPanel.activeSelf);
        // Fov and sensitivity are stored as whole numbers cut down, not rounded: 72.9 becomes 72
        // (rounding would give 73) and 33.5 becomes 33.
        Assert.Equal((0.5f, 72, 33, true), (DataController.LoadMusicVolume(), DataController.LoadFov(), DataController.LoadMouseSensitivity(), DataController.LoadInvertMouse()));

        // Cancel puts the controls back to the saved state: the slider at 72 and invert mouse on.
        Run("click Menu SettingsMenu", "set fovSlider 110", "set invertMouseToggle off", "click Menu CancelSettingsButton");
        Assert.Equal(72, menu.fovSlider.value);
        Assert.True(menu.invertMouseToggle.isOn);
        Assert.False(menu.settingsMenuPanel.activeSelf);
    }

    [Fact]
    public void MenuButtonsNavigate()
    {
        // Each tuple names the button that opens a panel, the button that closes it, and the panel
        // object.
        foreach (var (open, close, panel) in new[] { ("SettingsMenu", "CloseSettingsMenu", "settingsMenuPanel"),
            ("OpenControlsMenu", "CloseControlsMenu", "controlsPanel"), ("OpenCreditsPanel", "CloseCreditsPanel", "creditsPanel"),
            ("OpenLevelPanel", "CloseLevelPanel", "LevelPanel") })
        {
            Run("click Menu " + open);
            Assert.True(Host.Find(panel).activeSelf);
            Run("click Menu " + close);
            Assert.False(Host.Find(panel).activeSelf);
        }
        DataController.SaveHighscore(300);
        // The menu is reloaded so that its label reads the stored 300.
        Load(0);
        Assert.Equal("Endless Highscore: 300", Text("highScoreText"));
        // The two link buttons do not open a browser here; they log OpenURL lines into the
        // captured output.
        Run("click Menu ResetHighScore", "click Menu DiscordButton", "click Menu CalsatraButton");
        Assert.Equal(0, ES3.Load<int>("highScore"));
        Assert.Equal("Endless Highscore: 0", Text("highScoreText"));
        Assert.Contains("OpenURL https://chat.example/invite", output.ToString());
        Assert.Contains("OpenURL https://games.example/", output.ToString());

        Run("click Menu StartGame", "frames 1");
        Assert.Equal(1, Scene);
        Load(0);
        Run("click Menu StartEndlessMode", "frames 1");
        Assert.Equal(2, Scene);
        Load(0);
        // StartFromLevel creates the controller from a prefab at click time, before the scene
        // loads, and that clone survives into scene 4.
        Run("click Menu StartFromLevel 4");
        Assert.Equal("GameController(Clone)", Game.name);
        Run("frames 1");
        Assert.Equal(4, Scene);
        Assert.Equal("GameController(Clone)", Game.name);

        Load(0);
        // Quitting disposes the presence handler, which the captured output records.
        Run("click Menu QuitGame");
        Assert.Contains("Discord: disposed", output.ToString());
    }

    [Fact]
    public void IntroTextScrollsUntilClickedOverTheUi()
    {
        var menu = Get<MainMenuScript>("Menu");
        menu.scrollRect.normalizedPosition = new Vector2(0, 0.5f);
        Run("click Menu ShowIntroText");
        Assert.False(menu.mainMenuPanel.activeSelf);
        Assert.True(menu.introPanel.activeSelf);
        Run("frames 55");
        Assert.Equal(1, menu.scrollRect.normalizedPosition.y);
        Run("frames 15");
        Assert.True(menu.scrollRect.normalizedPosition.y < 0.995f);

        Run("pointer on", "hold Fire", "frames 1", "release Fire");
        float stopped = menu.scrollRect.normalizedPosition.y;
        Run("frames 10");
        Assert.Equal(stopped, menu.scrollRect.normalizedPosition.y);
        Run("click Menu CloseIntroText");
        Assert.True(menu.mainMenuPanel.activeSelf);
        Assert.False(menu.introPanel.activeSelf);
    }

    [Fact]
    public void DiscordPresenceFollowsTheScenes()
    {
        DiscordHandler handler = DiscordHandler.Instance;
        Discord.ActivityManager presence = handler.discord.GetActivityManager();
        // In the menu, Details shows the high score. State and LargeText are separate strings, and
        // their capitals differ: "In main menu" here and "In Main Menu" at the end of the test.
        Assert.Equal(("Endless Highscore: 0", "In main menu"), (presence.activity.Details, presence.activity.Assets.LargeText));
        Endless();
        Game.playerScore = 250;
        Run("frames 1");
        // After one frame in endless mode, State follows the current score.
        Assert.Equal(("Score: 250", "In Endless Mode"), (presence.activity.State, presence.activity.Assets.LargeText));
        Load(4);
        Run("frames 1");
        Assert.Equal("The Very Beginning", presence.activity.State);
        Load(0);
        Run("frames 1");
        Assert.Equal("In Main Menu", presence.activity.State);
        // The handler lives through every scene load and stays the single instance.
        Assert.Same(handler, Assert.Single(Object.FindObjectsOfType<DiscordHandler>()));
    }

    [Fact]
    public void GetOrAddComponentAddsOnlyWhenMissing()
    {
        // The second call returns the collider from the first one and adds no second collider.
        var go = new GameObject("Box");
        BoxCollider box = go.GetOrAddComponent<BoxCollider>();
        Assert.Same(box, go.GetOrAddComponent<BoxCollider>());
        Assert.Single(go.GetComponents<BoxCollider>());
    }
}
