using UnityEngine;

/// <summary>
/// Hides the loading panel on start. In campaign scenes, it also re-links GameController to this
/// scene's player and weapons and clears pause state carried over from before.
/// </summary>
public class PlayerWeaponFinder : MonoBehaviour
{
    public bool EnableForCampaign;
    public GameObject weapon1;
    public GameObject weapon2;
    public GameObject weapon3;
    public GameObject weapon4;
    public GameObject weapon5;
    public GameObject weapon6;
    public GameObject weapon7;
    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<HudScript>().loadingPanel.SetActive(false);
        if (EnableForCampaign)
        {
            GameController.Instance.GetPlayer();
            // The HUD may start hidden, and a tag search skips inactive objects.
            System.Array.Find(FindObjectsOfType<Transform>(true), hud => hud.tag == "PlayerHUD").gameObject.SetActive(true);
            GameController.Instance.FindAllWeapons();
            // Undoes a timeScale of 0 that a previous scene may have left set.
            Time.timeScale = 1f;
            DataController.gamePaused = false;
        }
    }
}
