/*
 * Gameplay tests that start in the main menu, drive the running game through Play's text commands,
 * and then assert on the static state in GameController, DataController, Time and Cursor and on
 * the active scene index. Most tests call Endless() first so they run in build index 2. Effects
 * that Update handles only show after a "frames" command, so each assertion comes after the frames
 * its effect needs. Objects are fetched again after any reload because the old references are
 * destroyed with the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void CancelPausesAndBlocksFireAndMovement()
    {
        Endless();
        var pause = Get<PauseMenu>("HUD");
        // The pistol is picked up before pausing so that Fire would spend ammo if the pause let it
        // through. The frame between hold and release lets the pause script see Cancel down.
        Run("touch Player pistolPickup", "hold Cancel", "frames 1", "release Cancel", "frames 1");
        Assert.Equal((0f, CursorLockMode.None, true, true), (Time.timeScale, Cursor.lockState, pause.pauseMenuPanel.activeSelf, DataController.gamePaused));
        Run("axis Mouse X 10");
        Fire(5);
        // Still 60 after five frames of Fire means no round was spent while paused.
        Assert.Equal(60, Game.GetAmmo(WeaponType.pistol));
        // The Mouse X axis of 10 was fed while paused, so a yaw of 0 shows looking is blocked too.
        Assert.Equal(0, Host.Find("Player").transform.localEulerAngles.y);
        // The axis is zeroed before unpausing, so the player does not turn once input is live
        // again.
        Run("axis Mouse X 0");
        Run("hold Cancel", "frames 1", "release Cancel", "frames 1");
        Assert.Equal((1f, CursorLockMode.Locked, false, false), (Time.timeScale, Cursor.lockState, pause.pauseMenuPanel.activeSelf, DataController.gamePaused));
    }

    [Fact]
    public void PauseSettingsRetryAndQuit()
    {
        Endless();
        var pause = Get<PauseMenu>("HUD");
        // A fresh save folder gives the default field of view of 100.
        Assert.Equal((100f, "Field of view: 100"), (pause.fovSlider.value, pause.fovText.text));
        Run("click HUD SettingsMenu", "set fovSlider 90", "click HUD SaveSettingsButton");
        Assert.Equal(90, DataController.LoadFov());
        Assert.False(pause.settingsMenuPanel.activeSelf);
        // Cancel puts the slider back to the saved 90 and drops the unsaved 70.
        Run("click HUD SettingsMenu", "set fovSlider 70", "click HUD CancelSettingsButton");
        Assert.Equal(90, pause.fovSlider.value);

        Game.playerScore = 300;
        Get<EnemyScript>("Zombie").enemyHealth = 5;
        // Retry reloads scene 2 and resets the score set above. The zombie is fetched again after
        // the reload, and it has health 20 instead of the 5 set on the old one.
        Run("hold Cancel", "frames 1", "release Cancel", "click HUD RetryLevel", "frames 1");
        Assert.Equal((0, 2, 20), (Game.playerScore, Scene, Get<EnemyScript>("Zombie").enemyHealth));
        Assert.Equal((1f, false), (Time.timeScale, DataController.gamePaused));
        Run("click HUD QuitGame", "frames 1");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void DeathStopsTheGameAndStoresABeatenHighScoreOnce()
    {
        Endless();
        Game.playerScore = 500;
        Game.kills = 3;
        Game.level = 2;
        // Taking 150 damage here leads to death, which is only handled on the next frames.
        Game.RemoveHealth(150);
        Run("frames 2");
        Assert.True(Game.playerDead);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "Score: 500", "You survived 2 levels", "Kills: 3" }, new[] { Text("deathScore"), Text("deathLevels"), Text("deathKills") });
        Assert.True(Host.Find("deathScreen").activeSelf);
        Assert.False(Host.Find("hudPanel").activeSelf);
        // The score of 500 beats the stored 0, so it is written as the high score.
        Assert.Equal(500, DataController.LoadHighscore());
        // The stored value is zeroed and two more frames are run, so a second write would show up
        // as 500 again.
        DataController.SaveHighscore(0);
        Run("hold Cancel", "frames 2");
        Assert.Equal(0, DataController.LoadHighscore());
        // Cancel on the death screen does not open the pause menu.
        Assert.False(Get<PauseMenu>("HUD").gamePaused);
    }

    [Fact]
    public void RetryOnTheDeathScreenReloadsAPlayableLevel()
    {
        Endless();
        // The Pit kills the player. After Retry, 30 frames of forward input must move the player
        // past z 3, which needs time to run again.
        Run("touch Player Pit", "frames 2", "click HUD RetryLevel", "frames 2", "axis Vertical 1", "frames 30");
        Assert.Equal((2, false), (Scene, DataController.gamePaused));
        Assert.True(Host.Find("Player").transform.position.z > 3);
    }

    [Fact]
    public void EndlessDeathWithTenThousandPointsLoadsTheFinale()
    {
        Endless();
        Game.playerScore = 10000;
        // Unlike the death at 500 points, 10000 points leads to scene 3 with time running
        // (timeScale 1 rather than 0).
        Game.RemoveHealth(100);
        Run("frames 3");
        Assert.Equal(3, Scene);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Score: 10000", Text("deathScore"));
        Assert.False(Host.Find("hudPanel").activeSelf);
    }

    [Fact]
    public void ExitNeedsTheKeyThenLoadsTheNextLevel()
    {
        Endless();
        GameObject player = Host.Find("Player");
        // Without the key the exit does nothing: the level counter stays 0, the scene stays 2 and
        // the player object survives.
        Run("touch Player Exit", "frames 1");
        Assert.Equal((0, 2), (Game.level, Scene));
        // A destroyed Unity object converts to false, so this checks the player still exists.
        Assert.True(player);

        // Rage is switched on so the test can show that the exit clears it.
        Game.rageOn = true;
        Run("touch Player Key", "touch Player Exit");
        // The loading panel and the counters change at once, and the scene reload comes one frame
        // later.
        Assert.True(Host.Find("loadingPanel").activeSelf);
        Assert.Equal((false, false, 1), (Game.rageOn, Game.playerHasKey, Game.level));
        Run("frames 1");
        Assert.Equal(2, Scene);
        Assert.False(player);
        // The controller outlives the reload as the one and only instance, with the level counter
        // at 1.
        Assert.Same(Game, Assert.Single(Object.FindObjectsOfType<GameController>()));
        Assert.Equal(1, Game.level);

        Load(0);
        // In the campaign the exit loads the next build index, so leaving scene 6 gives 7.
        Run("click Menu StartFromLevel 6", "frames 2", "touch Player Key", "touch Player Exit", "frames 1");
        Assert.Equal(7, Scene);
    }

    [Fact]
    public void CampaignStartLinksTheGameControllerToThisScene()
    {
        // The shotgun and key are taken in scene 4, and the game is then paused.
        Run("click Menu StartFromLevel 4", "frames 2", "touch Player shotgunPickup", "touch Player Key", "hold Cancel", "frames 1");
        // Using the exit after resuming still moves on, to scene 5.
        Run("release Cancel", "touch Player Exit", "frames 2");
        Assert.Equal(5, Scene);
        Assert.False(Host.Find("loadingPanel").activeSelf);
        Assert.True(Host.Find("hudPanel").activeSelf);
        // The controller is linked to the player of the new scene, and the shotgun is carried over
        // in place of the knife.
        Assert.Same(Host.Find("Player"), Game.GetPlayer());
        Assert.True(Host.Find("shotgun").activeSelf);
        Assert.False(Host.Find("knife").activeSelf);
        Assert.Equal((1f, false), (Time.timeScale, DataController.gamePaused));
        // Retry resets the loadout to the knife.
        Run("hold Cancel", "frames 1", "release Cancel", "click HUD RetryLevel", "frames 2");
        Assert.True(Host.Find("knife").activeSelf);

        // A zombie killed in the campaign counts as a kill but gives no score and spawns no
        // floating score text.
        Get<EnemyScript>("Zombie").TakeDamage(20);
        Assert.Equal((0, 1), (Game.playerScore, Game.kills));
        Assert.Empty(Object.FindObjectsOfType<FloatScoreText>());
    }

    [Fact]
    public void PitTriggersMusicAndDoorButton()
    {
        Endless();
        var zombie = Get<EnemyScript>("Zombie");
        var music = Get<MusicPlayer>("MusicTrigger");
        AudioSource roar = Get<AudioSource>("SoundTrigger");
        GameObject wall = Host.Find("Wall");
        // In one frame the zombie dies in the Pit, the sound trigger plays its source, the music
        // trigger picks a clip from its songs, and the destroy trigger removes the wall.
        Run("touch Zombie Pit", "touch Player SoundTrigger", "touch Player MusicTrigger", "touch Player DestroyTrigger", "frames 1");
        Assert.True(zombie.dead);
        Assert.True(roar.isPlaying);
        Assert.True(music.musicSource.isPlaying);
        Assert.Contains(music.musicSource.clip, music.songs);
        Assert.False(wall);
        // After 130 frames, touching the triggers again does not start the roar again.
        Run("frames 130", "touch Player SoundTrigger", "touch Player MusicTrigger");
        Assert.False(roar.isPlaying);

        Run("touch Player Pit", "frames 1");
        Assert.True(Game.playerDead);
        // The player's death switches to the death music, which plays once without looping.
        Assert.Equal((music.deathMusic, true, false), (music.musicSource.clip, music.musicSource.isPlaying, music.musicSource.loop));

        // The controller is reset before the campaign scene 4 is loaded.
        Game.ResetGameController();
        Load(4);
        GameObject button = Host.Find("DoorButton");
        Run("touch Player pistolPickup");
        Fire();
        // The bullet spawned by Fire is moved onto the button, which starts the door animation and
        // destroys the button.
        Run("touch Bullet(Clone) DoorButton", "frames 1");
        Assert.True(Get<Animation>("Door").isPlaying);
        Assert.False(button);
        // ButtonLight survives under its Switch parent.
        Assert.Equal("Switch", Host.Find("ButtonLight").transform.parent.name);
    }

    [Theory]
    [InlineData(18, true)]
    [InlineData(1, false)]
    public void EndlessDoorButtonStaysOnlyAtRollsZeroAndOne(int seed, bool stays)
    {
        Endless();
        var button = new GameObject("Button").AddComponent<Buttonscript>();
        // The reseed comes after AddComponent but before the first frame, so the button's roll in
        // that frame uses the seeded sequence. Seed 18 keeps the button and seed 1 removes it.
        Random.InitState(seed);
        Run("frames 1");
        // The bool cast on a Unity object is false once the object is destroyed.
        Assert.Equal(stays, (bool)button);
    }

    [Fact]
    public void ZoomHalvesTheFieldOfViewWhileHeld()
    {
        Endless();
        Camera main = Get<Camera>("MainCamera"), gun = Get<Camera>("WeaponCamera");
        Assert.Equal(100, main.fieldOfView);
        // Holding Zoom for three frames takes the view from 100 down to 50 and turns off the
        // weapon camera.
        Run("hold Zoom", "frames 3");
        Assert.Equal((50f, false), (main.fieldOfView, gun.enabled));
        Run("release Zoom", "frames 1");
        Assert.Equal((100f, true), (main.fieldOfView, gun.enabled));
    }

    [Fact]
    public void EpilogueScrollsUntilClickedAndGoesToTheMenu()
    {
        // The cursor is locked first, so the assertion proves that loading scene 12 unlocks it.
        Cursor.lockState = CursorLockMode.Locked;
        Load(12);
        var scroll = Get<ScrollRect>("scrollRect");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The text stays at the top (y = 1) for the first 55 frames and starts moving by frame 65.
        Run("frames 55");
        Assert.Equal(1, scroll.normalizedPosition.y);
        Run("frames 10");
        Assert.True(scroll.normalizedPosition.y < 0.99f);
        // Fire pressed over the UI stops the scroll, and the position then holds for five frames.
        Run("pointer on", "hold Fire", "frames 1");
        float stopped = scroll.normalizedPosition.y;
        Run("frames 5");
        Assert.Equal(stopped, scroll.normalizedPosition.y);
        Run("click Epilogue GoToMenu", "frames 1");
        Assert.Equal(0, Scene);
    }
}
