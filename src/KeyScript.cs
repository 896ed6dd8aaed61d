/*
 * Sets the controller's key flag, then plays and removes the pickup.
 */
using UnityEngine;

public class KeyScript : Pickup
{
    public void PickUp()
    {
        GameController.Instance.playerHasKey = true;
        StartCoroutine(PlaySoundAndDelete());
    }
}
