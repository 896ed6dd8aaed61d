/*
 * Plays a sound the first time the player enters the trigger, then disables the trigger so it
 * never plays again.
 */
using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour
{
    public Collider trigger;
    public AudioSource audioSource;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            trigger.enabled = false;
            audioSource.Play();
        }
    }
}
