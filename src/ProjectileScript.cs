/*
 * Pooled projectile whose reaction to a hit depends on projectileType. Each activation starts a
 * coroutine that turns the trail back on after one physics step and despawns the object after 20
 * seconds. Bullets damage enemies and may pierce, enemy shots hurt the player, rockets explode on
 * contact, and grenades explode at once on enemies or after a one-second fuse otherwise. Despawn
 * is the common exit: it clears the trail, stops coroutines, zeroes velocity, resets the fuse
 * latch and returns the object to SimplePool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
	public int damage;
    public ProjectileType projectileType;
    public TrailRenderer trail;
    public GameObject explosion;
    public bool canPierce;
    public bool explosionVisual;
    /// <summary>
    /// Fuse latch that is true while a delayed grenade explosion is pending, so further hits don't
    /// start more fuses. Despawn clears it, so a reused object starts fresh.
    /// </summary>
    private bool doOnce;
    void Start()
    {
        StartCoroutine(DespawnAfter());
    }

    private void OnEnable()
    {
        StartCoroutine(DespawnAfter());
    }

    IEnumerator DespawnAfter()
	{
        // Waiting one fixed step lets a reused object settle at its new spawn point before the
        // trail is cleared and shown, so no streak is drawn from where it was last despawned.
        yield return new WaitForFixedUpdate();
        if(trail != null)
        {
            trail.Clear();
            trail.enabled = true;
        }
        // Lifetime cap: a projectile that hits nothing returns to the pool after 20 seconds of
        // scaled time.
        yield return new WaitForSeconds(20);
        Despawn();
	}

	private void OnTriggerEnter(Collider collision)
	{
        if(projectileType == ProjectileType.bullet)
        {
            // Player bullets pass through the player's own layers and through Ignore Raycast
            // objects.
            if (collision.gameObject.layer != LayerMask.NameToLayer("Player") && collision.gameObject.layer != LayerMask.NameToLayer("PlayerWeapon")
           && collision.gameObject.layer != LayerMask.NameToLayer("PlayerProjectile") && collision.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
            {
                if (collision.gameObject.tag == "Enemy")
                {
                    var enemyscript = collision.gameObject.GetComponentInParent<EnemyScript>();
                    if(enemyscript != null)
                    {
                        enemyscript.TakeDamage(damage);
                    }
                }
                if (canPierce)
                {
                    // The integer Random.Range excludes its upper bound and returns 1 or 2, so a
                    // piercing bullet has an even chance to stop at each hit.
                    if(Random.Range(1,3) == 1)
                    {
                        Despawn();
                    }
                }
                else
                {
                    Despawn();
                }
            }
        }
        else if(projectileType == ProjectileType.enemy)
        {
         
            // Enemy shots react to every layer except player projectiles and Ignore Raycast, so
            // they also stop on walls.
            if (collision.gameObject.layer != LayerMask.NameToLayer("PlayerProjectile")
           && collision.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
            {
                if (collision.gameObject.tag == "Player")
                {
                    // When an explosion prefab is set, the hit itself damages the player only if
                    // explosionVisual is true.
                    if (explosion == null || explosionVisual)
                    {
                        GameController.Instance.RemoveHealth(damage);
                    }
                }
                if (explosion != null)
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    Despawn();

                }
                else
                {
                    Despawn();
                }
            }
        }
        else if (projectileType == ProjectileType.rocket)
        {
            if (collision.gameObject.layer != LayerMask.NameToLayer("Player") && collision.gameObject.layer != LayerMask.NameToLayer("PlayerWeapon")
           && collision.gameObject.layer != LayerMask.NameToLayer("PlayerProjectile") && collision.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
            {
                Instantiate(explosion, transform.position, transform.rotation);
                Despawn();
            }
        }        
        else if(projectileType == ProjectileType.grenade)
        {
            if (collision.gameObject.layer != LayerMask.NameToLayer("Player") && collision.gameObject.layer != LayerMask.NameToLayer("PlayerWeapon")
           && collision.gameObject.layer != LayerMask.NameToLayer("PlayerProjectile") && collision.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
            {
                // A grenade that strikes an Enemy-layer object explodes at once; anything else
                // starts the one-second fuse.
                if(collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
                {
                    Instantiate(explosion, transform.position, transform.rotation);
                    Despawn();
                }
                else
				{
                    StartCoroutine(StartGrenadeExplosion());
				}
            }
        }
    }

	/// <summary>
	/// Solid, non-trigger collisions follow the grenade rules whatever projectileType is set: an
	/// enemy hit explodes at once, and any other hit starts the fuse.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
        if (collision.gameObject.layer != LayerMask.NameToLayer("Player") && collision.gameObject.layer != LayerMask.NameToLayer("PlayerWeapon")
                    && collision.gameObject.layer != LayerMask.NameToLayer("PlayerProjectile") && collision.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
		{
            if(collision.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                Instantiate(explosion, transform.position, transform.rotation);
                doOnce = false;
                Despawn();
            }
            else
			{
                Debug.Log("explode later");
                StartCoroutine(StartGrenadeExplosion());
            }
        }
	}

    IEnumerator StartGrenadeExplosion()
	{
        // Only the first call starts a fuse; calls made while one is pending end at once.
        if (!doOnce)
        {
            doOnce = true;
            yield return new WaitForSeconds(1);
            Instantiate(explosion, transform.position, transform.rotation);
            doOnce = false;
            StopAllCoroutines();
            Despawn();
        }
    }
    private void Despawn()
	{
        if (trail != null)
        {
            trail.Clear();
            trail.enabled = false;
        }
        StopAllCoroutines();
        // Velocity is zeroed so a pooled object doesn't keep its old motion when reused; Weapon
        // sets a new velocity right after Spawn.
        gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        doOnce = false;
        SimplePool.Despawn(gameObject);
	}
}
