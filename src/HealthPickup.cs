using UnityEngine;

public class HealthPickup : Pickup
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
}
