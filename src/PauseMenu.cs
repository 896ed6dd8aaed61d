/*
 * Runs the in-game pause, settings and death-screen UI. Start loads the stored settings into the
 * sliders and toggles, restores normal time and a locked cursor, and hides every overlay.
 * PauseHandler flips the pause state and sets time scale, cursor, panels and the static
 * DataController.gamePaused flag together; Weapon.Update reads that flag to block firing. Update
 * watches the Cancel button and GameController's playerDead flag, and on death either loads scene
 * 3 or fills in the death screen and saves a new highscore. Slider handlers apply edits at once to
 * the mixer and labels, Save writes them through DataController, and Cancel reloads the stored
 * values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class PauseMenu : MonoBehaviour
{
    public bool campaignHud;
    [Header("Panels")]
    public GameObject hudPanel;
    public GameObject pauseMenuPanel;
    public GameObject settingsMenuPanel;
    public GameObject controlsPanel;
    public GameObject deathScreen;

    [Header("Buttons")]
    public Button continueGameButton;
    public Button settingsMenuButton;
    public Button openControlsButton;
    public Button closeControlsButton;
    public Button quitGameButton;
    public Button saveMenuButton;
    public Button cancelMenuButton;

    [Header("Texts")]
    public Text musicVolumeText;
    public Text soundVolumeText;
    public Text fovText;
    public Text sensitivityText;
    public Text deathScore;
    public Text deathKills;
    public Text deathLevels;

    [Header("Sliders")]
    public Slider musicVolumeSlider;
    public Slider soundVolumeSlider;
    public Slider fovSlider;
    public Slider sensitivitySlider;

    [Header("Toggles")]
    public Toggle headbobToggle;
    public Toggle invertMouseToggle;

    public bool gamePaused;

    [Header("Mixer")]
    public AudioMixer masterMixer;

    [Header("Image")]
    public Image hurtImage;
    public Image pickupImage;

    /// <summary>
    /// Limits the highscore save to one write, because Update runs the death branch on every frame
    /// after the player dies; only Start resets it, so each scene load allows one save.
    /// </summary>
    private bool saveOnce;
    // Use this for initialization
    void Start()
    {
        saveOnce = false;
        LoadSettings();

		// Time.timeScale is global and outlives a scene load, so a pause or death in the previous
		// scene could otherwise leave this scene frozen at 0.
		Time.timeScale = 1f;
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
        pauseMenuPanel.SetActive(false);
        controlsPanel.SetActive(false);
        settingsMenuPanel.SetActive(false);

        deathScreen.SetActive(false);
    }

    public void PauseHandler()
    { 
        // Each call flips the state, so the Cancel key and ContinueGame share one path and two
        // calls return to where they started.
        gamePaused = !gamePaused;
        if (gamePaused)
        {
            // A scale of 0 halts physics and deltaTime-based motion, and stalls WaitForSeconds
            // coroutines, which count scaled time.
            Time.timeScale = 0;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            pauseMenuPanel.SetActive(true);
            DataController.gamePaused = true;
        }
        else
        {
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            pauseMenuPanel.SetActive(false);
            // Unpausing also closes the submenus, so the next pause opens on the main panel only.
            controlsPanel.SetActive(false);
            settingsMenuPanel.SetActive(false);
            DataController.gamePaused = false;
        }
    }

    private void Update()
    {
        // Cancel is ignored once the player is dead, so pausing can't toggle away the death state.
        if (Input.GetButtonDown("Cancel") && !GameController.Instance.playerDead)
        {
            PauseHandler();
        }
        if (GameController.Instance.playerDead)
        {
            // Scene build index 3 takes the other branch, where time keeps running and this script
            // doesn't activate deathScreen.
            if (SceneManager.GetActiveScene().buildIndex != 3)
            {
                Time.timeScale = 0;
                // Outside campaign mode, a score of 10000 or more skips the death screen and loads
                // scene 3 instead. For example, 12000 loads it and 9999 shows the death screen.
                if (GameController.Instance.playerScore >= 10000 && !campaignHud)
                {
                    SceneManager.LoadScene(3);
                    Time.timeScale = 1f;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                    Cursor.visible = true;
                    pauseMenuPanel.SetActive(false);
                    DataController.gamePaused = true;
                    deathScore.text = "Score: " + GameController.Instance.playerScore;
                    deathLevels.text = "You survived " + GameController.Instance.level + " levels";
                    deathKills.text = "Kills: " + GameController.Instance.kills;
                    deathScreen.SetActive(true);
                    hudPanel.SetActive(false);
                    // Only a score strictly above the stored highscore is written, so an equal
                    // score saves nothing.
                    if (DataController.LoadHighscore() < GameController.Instance.playerScore && saveOnce == false)
                    {
                        DataController.SaveHighscore(GameController.Instance.playerScore);
                        saveOnce = true;
                    }
                }
            }
            else
            {
                Time.timeScale = 1f;
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                pauseMenuPanel.SetActive(false);
                DataController.gamePaused = true;
                deathScore.text = "Score: " + GameController.Instance.playerScore;
                deathLevels.text = "You survived " + GameController.Instance.level + " levels";
                deathKills.text = "Kills: " + GameController.Instance.kills;
                hudPanel.SetActive(false);
                if (DataController.LoadHighscore() < GameController.Instance.playerScore && saveOnce == false)
                {
                    DataController.SaveHighscore(GameController.Instance.playerScore);
                    saveOnce = true;
                }
            }
        }
    }

    void LoadSettings()
    {
        DataController.LoadSettings();
        musicVolumeSlider.value = DataController.LoadMusicVolume();
        soundVolumeSlider.value = DataController.LoadSoundVolume();
        fovSlider.value = DataController.LoadFov();
        sensitivitySlider.value = DataController.LoadMouseSensitivity();
        headbobToggle.isOn = DataController.LoadHeadBob();
        invertMouseToggle.isOn = DataController.LoadInvertMouse();

        // normalizedValue maps the slider's range onto 0 to 1, so the label shows a share of the
        // span, not the raw value. For a range of 0.0001 to 1, a value of 0.5 gives (0.5 − 0.0001)
        // / 0.9999 ≈ 0.49995, which reads 50%.
        var musicPercent = musicVolumeSlider.normalizedValue * 100;
        musicVolumeText.text = "Music volume: " + musicPercent.ToString("0") + "%";
        var soundPercent = soundVolumeSlider.normalizedValue * 100;
        soundVolumeText.text = "Sound volume: " + soundPercent.ToString("0") + "%";
        var fov = fovSlider.value;
        fovText.text = "Field of view: " + fov; 
        var sensitivity = sensitivitySlider.value;
        sensitivityText.text = "Mouse sensitivity: " + sensitivity;
    }
	void SaveSettings()
	{
        DataController.SaveMusicVolume(musicVolumeSlider.value);
        DataController.SaveSoundVolume(soundVolumeSlider.value);
        // FOV and sensitivity are stored as ints, so casting truncates fractional slider values;
        // 74.8 is saved as 74.
        DataController.SaveFov((int)fovSlider.value);
        DataController.SaveMouseSensitivity((int)sensitivitySlider.value);
        DataController.SaveHeadBob(headbobToggle.isOn);
        DataController.SaveInvertMouse(invertMouseToggle.isOn);
	}

    /* Button & slider Methods Below */

    public void ContinueGame(){
        PauseHandler();
	}

    public void SettingsMenu(){
        // Opening settings closes the controls panel so the two submenus never show at once.
        controlsPanel.SetActive(false);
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

    /// <summary>
    /// The scene is captured before the reset so the same build index reloads. From the death
    /// screen PauseHandler pauses rather than unpauses, so the pause is cleared after it.
    /// </summary>
    public void RetryLevel(){
        Scene scene = SceneManager.GetActiveScene();
        GameController.Instance.ResetGameController();
        PauseHandler();
        DataController.gamePaused = false;
        SceneManager.LoadScene(scene.buildIndex);
    }

    public void QuitGame(){
        // The static pause flag survives scene loads, so it is cleared before the menu scene
        // loads.
        DataController.gamePaused = false;
        SceneManager.LoadScene(0);
	}

	public void SaveSettingsButton()
	{
		SaveSettings();
		CloseSettingsMenu();
	}

	public void CancelSettingsButton()
	{
		// Cancel discards unsaved edits by reloading the stored values into the sliders, toggles
		// and labels.
		LoadSettings();
		CloseSettingsMenu();
	}

    public void MusicSliderMoved(Slider slider){
        // Converts the linear slider value to decibels with 20·log10(v): 1 gives 0 dB, 0.5 about
        // −6 dB and 0.1 gives −20 dB. A value of 0 would give negative infinity.
        masterMixer.SetFloat("MusicVolume",Mathf.Log10(slider.value) * 20);
		var percent = slider.normalizedValue * 100;
        musicVolumeText.text = "Music volume: " + percent.ToString("0") + "%";
	}

    public void SoundSliderMoved(Slider slider){
        // Uses the same decibel conversion, applied to the sound-effect group's exposed mixer
        // parameter.
        masterMixer.SetFloat("SoundEffectVolume", Mathf.Log10(slider.value) * 20);
		var percent = slider.normalizedValue * 100;
        soundVolumeText.text = "Sound volume: " + percent.ToString("0") + "%";
	}

    public void FovSliderMoved(Slider slider)
    {
        // Only the label changes here; the value is stored when SaveSettingsButton runs.
        fovText.text = "Field of view: " + slider.value;    
    }

    public void SenstivitySliderMoved(Slider slider){
        sensitivityText.text = "Mouse sensitivity: " + slider.value;
    }

    public void HeadBobToggle(Toggle toggle){
        
    }

    public void InvertMouseToggle(Toggle toggle){
        
    }

}
