/*
 * Keeps player settings and the endless high score in static fields backed by Easy Save, so every
 * scene reads the same values. LoadSettings fills the fields at startup, writing defaults first
 * when no save file exists; each Save method updates a field and the file together, and each Load
 * method rereads one key and refreshes its field. gamePaused is shared runtime state and is never
 * written to disk.
 */
using UnityEngine;

public static class DataController
{
   
    public static float soundVolume;
    public static float musicVolume;
    public static int fieldOfView;
    public static int mouseSensitivity;
    public static int highScore;
    public static bool headBob;
    public static bool invertMouse;

    public static bool gamePaused;

    // Load settings
    public static void LoadSettings()
    {
       
        // Checks the default save file, the same file every key below is read from and written to.
        if(ES3.FileExists())
        {
            
             Debug.Log("File exists! Loading settings from file.");

            soundVolume = ES3.Load<float>("soundVolume");
            musicVolume = ES3.Load<float>("musicVolume");
            fieldOfView = ES3.Load<int>("fieldOfView");
            mouseSensitivity = ES3.Load<int>("mouseSensitivity");
            highScore = ES3.Load<int>("highScore");
            headBob = ES3.Load<bool>("headBob");
            invertMouse = ES3.Load<bool>("invertMouse");

        }
        else
        {
            Debug.Log("File doesn't exist! Loading defaults.");

            // Defaults are written before being read back, so the fields and the file agree and
            // later Load calls find every key.
            ES3.Save("soundVolume", 1f);
            ES3.Save("musicVolume", 0.8f);
            ES3.Save("fieldOfView", 100);
            ES3.Save("mouseSensitivity", 20);
            ES3.Save("highScore", 0);
            ES3.Save("headBob", true);
            ES3.Save("invertMouse", false);

            soundVolume = ES3.Load<float>("soundVolume");
            musicVolume = ES3.Load<float>("musicVolume");
            fieldOfView = ES3.Load<int>("fieldOfView");
            mouseSensitivity = ES3.Load<int>("mouseSensitivity");
            highScore = ES3.Load<int>("highScore");
            headBob = ES3.Load<bool>("headBob");
            invertMouse = ES3.Load<bool>("invertMouse");
        }
    }


    /// <summary>
    /// The cached field is set along with the file, so readers of the static field see the new
    /// value without reloading.
    /// </summary>
    public static void SaveSoundVolume(float volume)
    {

        soundVolume = volume;
        // Key strings must match those in LoadSettings and the Load methods; a different spelling
        // would store the value under a separate key.
        ES3.Save("soundVolume", volume);
    }
    public static void SaveMusicVolume(float volume)
    {
        musicVolume = volume;
        ES3.Save("musicVolume", volume);
    }
    public static void SaveFov(int value)
    {
        fieldOfView = value;
        ES3.Save("fieldOfView", value);
    }
    public static void SaveMouseSensitivity(int value)
    {
        mouseSensitivity = value;
        ES3.Save("mouseSensitivity", value);
    }
    public static void SaveHighscore(int value)
    {
        highScore = value;
        ES3.Save("highScore", value);
    }
    public static void SaveHeadBob(bool value)
    {
        headBob = value;
        ES3.Save("headBob", value);
    }
    public static void SaveInvertMouse(bool value)
    {
        invertMouse = value;
        ES3.Save("invertMouse", value);
    }

    /// <summary>
    /// Each Load method overwrites its cached field with the stored value, discarding any change
    /// made directly to the field without saving.
    /// </summary>
    public static float LoadSoundVolume()
    {
       
        soundVolume = ES3.Load<float>("soundVolume");
        return soundVolume;
    }
    public static float LoadMusicVolume()
    {
        musicVolume = ES3.Load<float>("musicVolume");
        return musicVolume;
    }
    public static int LoadFov()
    {
        fieldOfView = ES3.Load<int>("fieldOfView");
        return fieldOfView;
    }
    public static int LoadMouseSensitivity()
    {
        mouseSensitivity = ES3.Load<int>("mouseSensitivity");
        return mouseSensitivity;
    }
    public static int LoadHighscore()
    {
        highScore = ES3.Load<int>("highScore");
        return highScore;
    }
    public static bool LoadHeadBob()
    {
        headBob = ES3.Load<bool>("headBob");
        return headBob;
    }
    public static bool LoadInvertMouse()
    {
        invertMouse = ES3.Load<bool>("invertMouse");
        return invertMouse;
    }
}
