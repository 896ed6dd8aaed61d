using System.Collections;
using UnityEngine;

/// <summary>
/// Shared by HealthPickup and KeyScript: taken in the manner of WeaponPickup.
/// </summary>
public abstract class Pickup : MonoBehaviour
{
    /// <summary>
    /// Plays the pickup's sound, hides it and disables its collider at once, and removes it when
    /// the sound ends, so it needs an AudioSource with a clip.
    /// </summary>
    protected IEnumerator PlaySoundAndDelete()
    {
        AudioSource sound = GetComponent<AudioSource>();
        sound.Play();
        GetComponent<Collider>().enabled = false;
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
        yield return new WaitForSeconds(sound.clip.length);
        Destroy(gameObject);
    }
}
