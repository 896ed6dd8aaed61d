/*
 * Spinning pickup that, when PickUp is called and the player lacks full ammo, plays its sound,
 * hides itself and grants ammo. It then destroys itself once the clip has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponPickup : MonoBehaviour
{
	private float ySpeed = 50f;
    public WeaponType WeaponType;
    public int AmmoCount;
    public bool rotate = true;
    public bool weaponPickup;
	private void Update()
	{
		if (rotate)
		{
			transform.Rotate(0f, ySpeed * Time.deltaTime, 0f);
		}
	}
	public void PickUp()
    {
        // At or above maximum ammo the pickup stays in the world untouched.
        if(GameController.Instance.GetAmmo(WeaponType) < GameController.Instance.GetMaxAmmo(WeaponType))
		{
            StartCoroutine(PlaySoundAndDelete());
        }
    }

    IEnumerator PlaySoundAndDelete()
	{
        gameObject.GetComponent<AudioSource>().Play();
        // Collider and renderer are switched off first, so the pickup can't be collected twice
        // while its sound plays.
        gameObject.GetComponent<Collider>().enabled = false;
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
        // Ammo pickups grant ammo only when the weapon isn't full; weapon pickups always call
        // AddAmmo and pass the weaponPickup flag.
        if (!weaponPickup)
        {
            if (!GameController.Instance.WeaponAmmoFull(WeaponType))
            {
                GameController.Instance.AddAmmo(WeaponType, AmmoCount, weaponPickup);
            }
        }
		else
		{
            GameController.Instance.AddAmmo(WeaponType, AmmoCount, weaponPickup);
        }
		// Destroying the object at once would cut off its AudioSource, so it waits for the clip's
		// full length in scaled time.
		yield return new WaitForSeconds(gameObject.GetComponent<AudioSource>().clip.length);
		Destroy(gameObject);
	}
}
