using System.Collections;
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    public int healthAmount = 25;

    public void PickUp()
    {
        // Like WeaponPickup: at full health nothing happens and the pickup stays.
        if (GameController.Instance.playerHealth < GameController.Instance.maxHealth)
        {
            GameController.Instance.playerHealth = Mathf.Min(GameController.Instance.playerHealth + healthAmount, GameController.Instance.maxHealth);
            StartCoroutine(PlaySoundAndDelete());
        }
    }

    IEnumerator PlaySoundAndDelete()
    {
        AudioSource sound = GetComponent<AudioSource>();
        sound.Play();
        GetComponent<Collider>().enabled = false;
        GetComponentInChildren<MeshRenderer>().enabled = false;
        yield return new WaitForSeconds(sound.clip.length);
        Destroy(gameObject);
    }
}
