using System.Collections;
using UnityEngine;

public class KeyScript : MonoBehaviour
{
    public void PickUp()
    {
        GameController.Instance.playerHasKey = true;
        StartCoroutine(PlaySoundAndDelete());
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
