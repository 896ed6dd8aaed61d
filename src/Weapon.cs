/*
 * Player weapon that fires while Fire is held and the game isn't paused, limited by firerate and
 * blocked while its attack animation plays. Knives sweep a sphere forward for melee damage,
 * tripled while rage is on, and use no ammo. Other types spend one ammo per shot and launch pooled
 * projectiles; the shotgun adds seven spread pellets. With no ammo, GameController's click sound
 * plays, and it never restarts while still playing. Awake records the local pose and OnEnable
 * restores it, so a weapon switched back in starts at rest.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public WeaponType weaponType;
    public GameObject projectile;
    public Transform projectileSpawn;
    public float firerate;
    public float projectileSpeed;
    [Tooltip("Used only in shotgun")]
    public float spreadFactor;
    public AudioSource audioSource;
    public AudioClip firingSound;
    /// <summary>
    /// The earliest Time.time, in seconds, at which the next shot may fire.
    /// </summary>
    private float nextTimeToFire = 0;
    public float spherecastsize = 1f;
    public GameObject weaponModel;
    public Animation attackAnimation;
    public Camera meleeCamera;
    public LayerMask meleeLayermask;
    public int meleeDamage;
    public AudioClip meleeHit;
    public AudioClip meleeHitMisc;
    public ParticleSystem muzzleFlash;
    Vector3 initialPosition;
    Vector3 initialRotation;
    void Awake()
    {
        initialPosition = transform.localPosition;
        initialRotation = transform.localEulerAngles;
    }
    private void OnEnable()
    {
        transform.localPosition = initialPosition;
        transform.localEulerAngles = initialRotation;
    }
    private void Update()
    {
        if(!DataController.gamePaused)
        {
            if(Input.GetButton("Fire") && Time.time >= nextTimeToFire && (attackAnimation == null || !attackAnimation.isPlaying))
            {
                if(GameController.Instance.GetAmmo(weaponType) > 0)
                {
                    // The gap between shots is 1/firerate seconds; a firerate of 4 allows the next
                    // shot 0.25 s later.
                    nextTimeToFire = Time.time + 1f / firerate;
                    Fire();
                }
                else if(!GameController.Instance.weaponClickSound.isPlaying)
                {
                    GameController.Instance.weaponClickSound.Play();
                }
            }      
        }      
    }

    void Fire()
    {
        if(weaponType == WeaponType.knife)
        {
            PlaySound(firingSound);
            // Tilts the Pivot child by a random −10 to 10 degrees so that each slash looks
            // different.
            transform.Find("Pivot").localEulerAngles = new Vector3(0f, 0f, Random.Range(-10f, 10f));
            // Sweeps a sphere of radius spherecastsize 0.65 units forward from the spawn point and
            // returns every hit on meleeLayermask, not only the first.
            RaycastHit[] hits = Physics.SphereCastAll(projectileSpawn.transform.position, spherecastsize, transform.forward, 0.65f, meleeLayermask);
            foreach (RaycastHit slash in hits)
            {
                var enemy = slash.transform.GetComponentInParent<EnemyScript>();
                if(enemy != null)
                {
                    PlaySound(meleeHit);
                    if (GameController.Instance.rageOn)
					{
                        enemy.TakeDamage(meleeDamage * 3);
                    }
                    else
					{
                        enemy.TakeDamage(meleeDamage);
                    }
                }
                // Each hit not tagged Enemy plays the misc sound, so one swing can start several
                // sounds, each cutting off the last on the same source.
                if(slash.transform.tag != "Enemy")
                {
                    PlaySound(meleeHitMisc);
                }
            }
            if (hits == null)
            {
                PlaySound(firingSound);
            }
        }  
        // The knife never enters this branch, so melee attacks never spend ammo.
        if(GameController.Instance.GetAmmo(weaponType) > 0 && weaponType != WeaponType.knife)
        {
            PlaySound(firingSound);
            if(muzzleFlash != null)
            {
                muzzleFlash.Play();
            }

            if (weaponType == WeaponType.shotgun)
            {
                var proj = SimplePool.Spawn(projectile,projectileSpawn.position,transform.rotation);
                proj.GetComponent<Rigidbody>().velocity = transform.forward * projectileSpeed;
                // Seven pellets plus the centre projectile make eight projectiles for one ammo.
                for(int i = 0; i < 7; i++)
                {
                    var spreadRotation = transform.rotation;
                    // The random offsets go straight into the quaternion's x and y components, not
                    // into Euler angles, so spreadFactor is not measured in degrees.
                    spreadRotation.x += Random.Range(-spreadFactor, spreadFactor);
                    spreadRotation.y += Random.Range(-spreadFactor, spreadFactor);
                    var pellet = SimplePool.Spawn(projectile, projectileSpawn.position, spreadRotation);
                    // Each pellet moves along its own forward axis, so it follows its spread
                    // rotation rather than the barrel.
                    pellet.GetComponent<Rigidbody>().velocity = pellet.transform.forward * projectileSpeed;

                }          
                GameController.Instance.RemoveAmmo(weaponType,1);
            }
            else
            {
                var proj = SimplePool.Spawn(projectile, projectileSpawn.position, transform.rotation);
                proj.GetComponent<Rigidbody>().velocity = transform.forward * projectileSpeed;
                GameController.Instance.RemoveAmmo(weaponType, 1);
            }
        }
        else if (GameController.Instance.GetAmmo(weaponType) <= 0 && weaponType != WeaponType.knife)
        {
            if (!GameController.Instance.weaponClickSound.isPlaying)
            {
                GameController.Instance.weaponClickSound.Play();
            }
        }
        if(attackAnimation != null)
        {
            attackAnimation.Play();
        }
    }

	void PlaySound(AudioClip sound)
	{
        if (sound != null)
        {
            // The clip is reassigned only when it differs. Play restarts the source and cuts off
            // whatever it was playing.
            if (audioSource.clip != sound)
            {
                audioSource.clip = sound;
            }
            // A random pitch of 0.9 to 1.1 keeps repeated shots from sounding identical.
            audioSource.pitch = Random.Range(0.9f, 1.1f);
            audioSource.Play();
        }
    }
}
