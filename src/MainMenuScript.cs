/*
 * Drives the main menu: it shows and hides panels, copies stored settings into sliders and toggles
 * and writes them back through DataController, turns volume slider moves into audio mixer levels
 * in decibels, auto-scrolls the intro text and loads game scenes. Settings edits live only in the
 * widgets until SaveSettingsButton stores them, and CancelSettingsButton reloads the stored values
 * over them. ScrollDown, StopAutoScroll and CloseIntroText share scrollEnabled and scrollingDown
 * to run and cancel the intro scroll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    [Header("Panels")]
    public GameObject mainMenuPanel;
    public GameObject settingsMenuPanel;
    public GameObject controlsPanel;
    public GameObject creditsPanel;
    public GameObject LevelPanel;
    public GameObject introPanel;

    [Header("Buttons")]
    public Button startGameButton;
    public Button settingsMenuButton;
    public Button quitGameButton;
    public Button saveMenuButton;
    public Button cancelMenuButton;
    public Button openControlsPanel;
    public Button closeControlsPanel;
    public Button openCreditsButton;
    public Button closeCreditsButton;
    public Button openLevelPanelButton;
    public Button startEndlessModeButton;

    [Header("Texts")]
    public Text musicVolumeText;
    public Text soundVolumeText;
    public Text fovText;
    public Text sensitivityText;
    public Text highScoreText;

    [Header("Sliders")]
    public Slider musicVolumeSlider;
    public Slider soundVolumeSlider;
    public Slider fovSlider;
    public Slider sensitivitySlider;

    [Header("Toggles")]
    public Toggle headbobToggle;
    public Toggle invertMouseToggle;
    [Header("Mixer")]
    public AudioMixer masterMixer;
    [Header("For level loading")]
    public GameObject gameControllerPrefab;
    [Header("For intro text")]
    public ScrollRect scrollRect;
    public float scrollAmount = -0.001f;
    /// <summary>
    /// Cleared by StopAutoScroll and set back only by CloseIntroText, so a halted intro stays still
    /// until its panel is closed.
    /// </summary>
    private bool scrollEnabled = true;

    EventSystem eventSystem;
    /// <summary>
    /// True while ScrollDown is running, so a second call cannot start another scroll loop.
    /// </summary>
    bool scrollingDown;

    /// <summary>
    /// Removes one object tagged GameController, if one is found, before Start runs; StartFromLevel
    /// creates a new one from the prefab.
    /// </summary>
    void Awake()
    {
        // Destroy game controllers to avert dumbness
        DestroyImmediate(GameObject.FindGameObjectWithTag("GameController"));
    }

    void Start()
    {
        // Reset time scale to 1 if it's not and load settings
        if (Time.timeScale != 1)
            Time.timeScale = 1;

        LoadSettings();

        // Make sure every script releases gamePaused value
        if (DataController.gamePaused)
            DataController.gamePaused = false;

        // Set cursor free from degenerative entropy
        if (Cursor.lockState != CursorLockMode.None)
            Cursor.lockState = CursorLockMode.None;

        eventSystem = FindObjectOfType<EventSystem>();
    }

    /// <summary>
    /// Has DataController read the stored settings, copies each one into its widget, then rebuilds
    /// the labels from the widgets. The percent labels use normalizedValue, so a slider from 0 to 1
    /// at 0.456 shows "46%", because "0" rounds to a whole number.
    /// </summary>
    private void LoadSettings()
    {
        DataController.LoadSettings();

        musicVolumeSlider.value = DataController.LoadMusicVolume();
        soundVolumeSlider.value = DataController.LoadSoundVolume();

        fovSlider.value = DataController.LoadFov();

        sensitivitySlider.value = DataController.LoadMouseSensitivity();

        headbobToggle.isOn = DataController.LoadHeadBob();

        invertMouseToggle.isOn = DataController.LoadInvertMouse();

        float musicPercent = musicVolumeSlider.normalizedValue * 100f;
        musicVolumeText.text = "Music volume: " + musicPercent.ToString("0") + "%";

        float soundEffectPercent = soundVolumeSlider.normalizedValue * 100f;
        soundVolumeText.text = "Sound volume: " + soundEffectPercent.ToString("0") + "%";

        float fov = fovSlider.value;
        fovText.text = "Field of view: " + fov;

        float senstivity = sensitivitySlider.value;
        sensitivityText.text = "Mouse sensitivity: " + senstivity;

        highScoreText.text = "Endless Highscore: " + DataController.highScore;
    }

    /// <summary>
    /// Fov and sensitivity are cast to int, so a slider at 75.8 is stored as 75.
    /// </summary>
    private void SaveSettings()
    {
        DataController.SaveMusicVolume(musicVolumeSlider.value);
        DataController.SaveSoundVolume(soundVolumeSlider.value);
        DataController.SaveFov((int)fovSlider.value);
        DataController.SaveMouseSensitivity((int)sensitivitySlider.value);
        DataController.SaveHeadBob(headbobToggle.isOn);
        DataController.SaveInvertMouse(invertMouseToggle.isOn);
    }

    public void ShowIntroText()
    {
        // Starts the view at the top (y = 1) so ScrollDown travels the full height down to 0.
        scrollRect.normalizedPosition = new Vector2(0, 1);
        mainMenuPanel.SetActive(false);
        introPanel.SetActive(true);
        StartCoroutine(ScrollDown());
    }

    public void StopAutoScroll()
    {
        scrollEnabled = false;
        // This also stops any other coroutine on this behaviour. scrollingDown is reset here
        // because the stopped coroutine never reaches its own reset.
        StopAllCoroutines();
        scrollingDown = false;
    }

    void Update()
    {
        // A Fire press over any UI object halts the auto scroll.
        if (Input.GetButtonDown("Fire") && eventSystem.IsPointerOverGameObject())
        {
            StopAutoScroll();
        }
    }

    private IEnumerator ScrollDown()
    {
        if (!scrollingDown)
        {
            scrollingDown = true;
            yield return new WaitForSeconds(1f);

            // Each fixed step adds scrollAmount to y. At -0.001, going from 1 to 0 takes about
            // 1000 fixed steps, which is 20 seconds at 50 steps per second. The loop ends once y
            // is 0 or below, or when scrollEnabled is cleared.
            while (scrollRect.normalizedPosition.y > 0)
            {
                if (!scrollEnabled) break;
                scrollRect.normalizedPosition += new Vector2(0, scrollAmount);
                yield return new WaitForFixedUpdate();
            }
            scrollingDown = false;
        }
    }

    public void CloseIntroText()
    {
        StopAutoScroll();
        mainMenuPanel.SetActive(true);
        introPanel.SetActive(false);
        // Re-arms scrolling after StopAutoScroll, so the next ShowIntroText scrolls again.
        scrollEnabled = true;
    }

    public void StartGame() // Starts from intro
    {
        SceneManager.LoadScene((int)SceneList.Intro);
    }

    public void StartFromLevel(int level) // Start from specific level
    {
        // The controller object is created before the load. The level argument is a build index.
        Instantiate(gameControllerPrefab);
        SceneManager.LoadScene(level);
    }

    public void OpenLevelPanel()
    {
        LevelPanel.SetActive(true);
    }

    public void CloseLevelPanel()
    {
        LevelPanel.SetActive(false);
    }

    public void StartEndlessMode()
    {
        SceneManager.LoadScene((int)SceneList.SewerLevelEndless);
    }

    public void SettingsMenu()
    {
        settingsMenuPanel.SetActive(true);
    }

    public void CloseSettingsMenu()
    {
        settingsMenuPanel.SetActive(false);
    }

    public void OpenControlsMenu()
    {
        controlsPanel.SetActive(true);
    }

    public void CloseControlsMenu()
    {
        controlsPanel.SetActive(false);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void SaveSettingsButton()
    {
        SaveSettings();
        CloseSettingsMenu();
    }

    public void CancelSettingsButton()
    {
        // Reading the stored values back over the widgets discards any unsaved slider and toggle
        // changes.
        LoadSettings();
        CloseSettingsMenu();
    }

    public void OpenCreditsPanel()
    {
        creditsPanel.SetActive(true);
    }

    public void CloseCreditsPanel()
    {
        creditsPanel.SetActive(false);
    }

    public void MusicSliderMoved(Slider slider)
    {
        // Converts the linear slider value to decibels: 1 gives 0 dB, 0.5 gives about -6 dB and
        // 0.1 gives -20 dB.
        masterMixer.SetFloat("MusicVolume", Mathf.Log10(slider.value) * 20);
        float percent = slider.normalizedValue * 100f;
        musicVolumeText.text = "Music volume: " + percent.ToString("0") + "%";
    }

    public void SoundSliderMoved(Slider slider)
    {
        masterMixer.SetFloat("SoundEffectVolume", Mathf.Log10(slider.value) * 20);
        float percent = slider.normalizedValue * 100f;
        soundVolumeText.text = "Sound volume: " + percent.ToString("0") + "%";
    }

    public void FovSliderMoved(Slider slider)
    {
        fovText.text = "Field of view: " + slider.value;
    }

    public void SenstivitySliderMoved(Slider slider)
    {
        sensitivityText.text = "Mouse sensitivity: " + slider.value;
    }

    public void HeadBobToggle(Toggle toggle)
    {

    }

    public void InvertMouseToggle(Toggle toggle)
    {

    }

    public void ResetHighScore()
    {
        DataController.SaveHighscore(0);
        // Reloading refreshes DataController.highScore from storage before the label reads it.
        DataController.LoadHighscore();
        highScoreText.text = "Endless Highscore: " + DataController.highScore;

    }

    public void DiscordButton()
    {
        Application.OpenURL("https://chat.example/invite");
        Debug.Log("Opening Ixleno Games -discord https://chat.example/invite");

    }

    public void CalsatraButton()
    {
        Application.OpenURL("https://games.example/");
        Debug.Log("Opening https://games.example/");

    }
}
