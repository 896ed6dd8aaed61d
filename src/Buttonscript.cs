/*
 * A trigger button that opens a door: touched by the player or a player projectile, it plays the
 * door animation and optional sound, hands its light to its parent, and removes itself.
 */
using UnityEngine;

public class Buttonscript : MonoBehaviour
{
    public Animation doorAnimation;
    public Light light;
    public bool campaignButton;
    public AudioSource doorSound;
    private void Start()
    {
        if (!campaignButton)
        {
            // Range(0, 11) yields 0 to 10, so values 2 to 10 destroy it; outside the campaign a
            // button survives with a 2-in-11 chance.
            if (Random.Range(0, 11) >= 2)
            {
                Destroy(gameObject);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("PlayerProjectile") || other.gameObject.tag == "Player")
        {
            doorAnimation.Play();
            if(doorSound != null)
            {
                doorSound.Play();
            }
            if(light != null)
            {
                // Reparenting the light to this object's parent keeps it alive when this object is
                // destroyed below.
                light.transform.parent = gameObject.transform.parent;
            }
            
            Destroy(gameObject);
        }
    }
}
