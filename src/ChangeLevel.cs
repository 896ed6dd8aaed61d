/*
 * A level exit trigger: when the player enters while holding the key, it shows the loading panel,
 * clears rage, advances the level counter, consumes the key, and loads either the endless sewer
 * scene or the campaign scene whose build index is campaignLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeLevel : MonoBehaviour
{
    public bool campaign;

    public int campaignLevel;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && Singleton<GameController>.Instance.playerHasKey == true)
        {

            FindObjectOfType<HudScript>().loadingPanel.SetActive(true);
            Singleton<GameController>.Instance.rageOn = false;
            Singleton<GameController>.Instance.level++;
            Singleton<GameController>.Instance.playerHasKey = false;

            if (!campaign)
            {
                SceneManager.LoadScene((int)SceneList.SewerLevelEndless);

            }
            else
            {
                SceneManager.LoadScene(campaignLevel);
            }
            
        }
    }
}
