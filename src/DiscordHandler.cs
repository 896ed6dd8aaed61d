/*
 * Publishes Discord rich presence for the whole game from one object that survives scene loads.
 * Each frame it pumps the Discord SDK callbacks and pushes an activity built from cached text;
 * scene loads rewrite that text per build index, and outside the menu and campaign scenes the
 * current player score is copied in every frame. The Discord object is released on application
 * quit.
 */
using UnityEngine;

using System.Runtime.InteropServices;
using Discord;
using UnityEngine.SceneManagement;

public class DiscordHandler : MonoBehaviour
{
	public Discord.Discord discord;//our main discord object

    private string playerStatus;
    private string imageKey;
    private string imageText;
    private string playerDetails;
    /// <summary>
    /// Build indices treated as menu or campaign; Update skips the score for these, and they must
    /// stay in step with the cases in OnLevelWasLoaded.
    /// </summary>
    private int[] campaignLevels = new int[10] { 0, 4, 5, 6, 7, 8, 9,10,11,12};
    private int score;

    public static DiscordHandler Instance;
    private void Awake()
    {
        // A second copy arriving with a later scene destroys its own object at once, leaving the
        // first instance as the one that persists.
        if (Instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
        }
       
        discord = new Discord.Discord(0, (System.UInt64)Discord.CreateFlags.NoRequireDiscord);
    }

    void Start()
    {
        DataController.LoadHighscore();
        imageKey = "icon";
        imageText = "In main menu";
        playerDetails = "";
        playerStatus = "Endless Highscore: " + DataController.highScore;
       
    }

    void Update()
    {
        // Example: in build index 2, which is not in the list, a playerScore of 1200 sets the
        // state text to "Score: 1200"; in index 5 the level name stays.
        if (!System.Array.Exists(campaignLevels, element => element == SceneManager.GetActiveScene().buildIndex))
        {
            score = Singleton<GameController>.Instance.playerScore;
            playerDetails = "Score: " + score;
        }

        // RunCallbacks must be pumped regularly for the SDK to deliver results such as the
        // UpdateActivity callback below.
        discord.RunCallbacks();
        Discord.ActivityManager activityManager = discord.GetActivityManager();

        // Details shows playerStatus on the top line and State shows playerDetails beneath it, the
        // reverse of what the field names suggest.
        Activity activity = new Activity()
        {
            State = playerDetails,
            Details = playerStatus,
            Assets =
            {
                LargeImage = imageKey,
                LargeText = imageText,
            },
            Instance = true,
        };

        activityManager.UpdateActivity(activity, (result) =>
        {
            if (result != Result.Ok)
            {
                Debug.Log("Discord connection broke!");
            }
        });
    }

    void OnLevelWasLoaded(int level)
    {
        imageText = "";
        switch(level)
        {
            case 0:
                // The high score here is the value cached in DataController, last refreshed by
                // LoadHighscore in Start or by a Save call.
                playerStatus = "Endless Highscore: " + DataController.highScore;
                imageText = "In main menu";
                playerDetails = "In Main Menu";
                break; 
            case 4:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level:";
                playerDetails = "The Very Beginning";
                break;
            case 5:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level";
                playerDetails = "Church of Calamity";
                break;
            case 6:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level";
                playerDetails = "Dungeons of Dread";
                break;
            case 7:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level";
                playerDetails = "Maze of Misery";
                break;
            case 8:
                playerStatus = "In Campaign Level:";
                imageText = "In campaign level";
                playerDetails = "Pit of Pain";
                break;
            case 9:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level";
                playerDetails = "Towers of Turmoil";
                break;
            case 10:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level";
                playerDetails = "Flesh of Forsaken";
                break;
            case 11:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level";
                playerDetails = "Source of Sin";
                break;
            case 12:
                playerStatus = "In Campaign Level:";
                imageText = "In Campaign Level";
                playerDetails = "Epilogue";
                break;
            // Any index without a case, such as endless scenes, falls here and shows the last
            // cached score.
            default:
                playerStatus = "Endless Highscore: " + DataController.highScore;
                imageText = "In Endless Mode";
                playerDetails = "Score: " + score;
                break;
        }
    }
    void OnApplicationQuit()
    {
        discord.Dispose();
    }
}
