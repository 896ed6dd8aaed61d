/*
 * Starts one randomly chosen song the first time an object tagged Player enters the trigger, then
 * turns the trigger off. Once GameController reports the player dead, it switches a single time to
 * non-looping death music.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    private bool musicStarted;
    private bool dieOnce;
    public AudioClip[] songs;
    public AudioSource musicSource;
    public AudioClip deathMusic;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !musicStarted)
        {
            musicStarted = true;
            musicSource.clip = songs[Random.Range(0, songs.Length)];
            musicSource.priority = 0;
            gameObject.GetComponent<Collider>().enabled = false;
            musicSource.Play();
        }
    }

    private void Update()
    {
        // Update polls every frame, so dieOnce keeps the death clip from restarting.
        if (GameController.Instance.playerDead && !dieOnce)
        {
            dieOnce = true;
            musicSource.clip = deathMusic;
            musicSource.priority = 0;
            musicSource.loop = false;
            musicSource.Play();
        }
    }

}
