/*
 * Drives one enemy. Each frame, Update checks the distance and line of sight to the player and
 * plays idle sounds. Once the player has been seen, it calls MoveToPlayer and FaceTarget.
 * MoveToPlayer either chases through the NavMeshAgent or, once close enough, starts the melee or
 * ranged attack coroutine. TakeDamage lowers health and either starts a flinch or calls Death.
 * Death awards score, kills and rage, then explodes, gibs or plays a death animation before
 * DestroyAfter removes the object. The dead, flinching and attacking flags are shared across these
 * methods to block movement, sounds and repeated attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI; //needed for the 'NavMeshAgent'

public class EnemyScript : MonoBehaviour
{
    public EnemyType enemyType;
    public string enemyName;
    /// <summary>
    /// Lowered by TakeDamage. At or below zero the enemy dies, and at or below gibHealth (with gibs
    /// assigned) it gibs instead.
    /// </summary>
    public int enemyHealth = 10;

    public GameObject target; //this is the player object

    /// <summary>
    /// RangedAttack only fires when the player is within this distance, checked in addition to the
    /// stopping range MoveToPlayer uses.
    /// </summary>
    public float rangedAttackDistance = 10f;
    public GameObject projectile;
    public float projectileSpeed;
    public Transform rangedAttackSpawn;

    private NavMeshAgent navMeshAgent;
    public bool attacking;
    /// <summary>
    /// Health removed from the player by each melee hit that lands.
    /// </summary>
    public int damage;

    /// <summary>
    /// Seconds after an attack ends before the attacking flag clears and another attack can start.
    /// </summary>
    public float attackCoolDown = 1f;
    /// <summary>
    /// Divides the current animator state length for attack waits, e.g. a 1.2 s clip with 2 gives
    /// 0.6 s waits.
    /// </summary>
    public float animCoolDownMod = 2f;

    /// <summary>
    /// Slerp rate per second used by FaceTarget, set in Start: 6, or 8 for melee.
    /// </summary>
    private float turnRate;
    public float destroyAfterSeconds = 13f;

    public bool dead;
    public bool campaignEnemy;

    [Header("Enemy death settings")]
    [Tooltip("If enemy death animation makes it float, enable this")]
    public bool ifDeadFloats;
    /// <summary>
    /// Selects which collider shrink Death applies to a corpse.
    /// </summary>
    public bool bossFightCapsuleCollider;

    public bool spawnItemOnDeath;
    public Transform spawnPosition;
    public GameObject item;

    [Header("Player check")]
    public bool seePlayer;

    /// <summary>
    /// Sight checks run only within this radius, and the player is lost at lookRadius + 10.
    /// TakeDamage raises it to 100.
    /// </summary>
    public float lookRadius = 20f;

    public LayerMask raycastMask;
    /// <summary>
    /// Added to the agent's stopping distance, both when deciding to stop and when testing melee
    /// range.
    /// </summary>
    private float stopModifier = 1.75f;

    public Animator animator;

    public int score;

    [Header("Gibs and blood and epxlosioso")]
    public bool exploding;

    public GameObject explosion;
    public Transform explosionSpawn;
    public GameObject gibs;
    public GameObject bloodSplat;
    public ParticleSystem bloodParticle;
    public GameObject floatingScore;

    /// <summary>
    /// Death gibs when health is at or below this, e.g. 10 health hit for 45 gives -35, which is at
    /// or below -30.
    /// </summary>
    public float gibHealth = -30f;

    [Header("Audio")]
    public AudioSource enemyAudioSource;

    public AudioClip enemyIdle;
    public AudioClip enemyHit;
    public AudioClip enemyAttack;
    public AudioClip enemyDie;

    /// <summary>
    /// Time.time at which the next idle sound may start.
    /// </summary>
    private float idleSoundCooldown;
    /// <summary>
    /// Projectiles fired per ranged attack, spaced 0.2 s apart.
    /// </summary>
    public int rangedShots = 1;

    /// <summary>
    /// Reused by the sight raycast in Update.
    /// </summary>
    RaycastHit hit;

    private bool gibOnce;

    /// <summary>
    /// TakeDamage calls Death on every hit while health is at or below zero, even after death, so
    /// these flags keep score, sound and gibs to one time each.
    /// </summary>
    private bool addScoreOnce;

    private bool playDeathSoundOnce;

    private bool sinking;

    /// <summary>
    /// True while FlinchAnim runs. It stops movement, idle sounds and ranged attacks.
    /// </summary>
    private bool flinching;

    // Start is called before the first frame update
    void Start()
    {
        //This is the point that they go towards
        target = Singleton<GameController>.Instance.GetPlayer();

        // The agent is fetched once here. The movement, attack and death code all assume it
        // exists.
        navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
        turnRate = 6f;

        if (enemyType == EnemyType.melee)
        {
            turnRate = 8f;
        }

        // Non-campaign enemies get the controller's speed modifier added once, on top of the
        // agent's own speed.
        if (!campaignEnemy) {
            navMeshAgent.speed += Singleton<GameController>.Instance.speedMod;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Re-fetches the player if the reference was lost, since every distance check below needs
        // it.
        if (target == null) {
            target = Singleton<GameController>.Instance.GetPlayer();
        }

        if (Vector3.Distance(transform.position, target.transform.position) <= lookRadius) {

            // The ray uses raycastMask, so only objects on those layers can block sight. The
            // player counts as seen only if the first hit is tagged Player.
            if (Physics.Raycast(transform.position, (target.transform.position - transform.position), out hit, Mathf.Infinity, raycastMask))
            {
                if (!seePlayer && hit.transform.tag == "Player") {
                    seePlayer = true;
                }
            }

            // Nearby, the idle sound repeats at most every 2.5 s, and only while alive, not
            // flinching, not attacking and not paused. Play is called only if nothing is currently
            // playing.
            if (!dead && !flinching && !attacking && !DataController.gamePaused && Time.time >= idleSoundCooldown) {
                idleSoundCooldown = Time.time + 2.5f;
                enemyAudioSource.clip = enemyIdle;

                if (!enemyAudioSource.isPlaying) {
                    enemyAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                    enemyAudioSource.Play();
                }
            }
        }
        else {
            // Out of range, the idle check runs every 5 s and ignores pause, flinch and attack
            // state.
            if (!dead && Time.time >= idleSoundCooldown)
            {
                idleSoundCooldown = Time.time + 5f;
                enemyAudioSource.clip = enemyIdle;

                if (!enemyAudioSource.isPlaying) {
                    enemyAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                    enemyAudioSource.Play();
                }
            }
        }

        // Facing continues during a flinch, but chasing and attacking do not.
        if (!dead && seePlayer) {
            if (!flinching)
            {
                MoveToPlayer();
            }
            
            FaceTarget();
        }

        // Sight is gained inside lookRadius but lost only beyond lookRadius + 10, e.g. 20 and 30,
        // or 100 and 110 after being hit.
        if (Vector3.Distance(transform.position, target.transform.position) >= lookRadius+10f) {
            seePlayer = false;
            animator.SetBool("Walking", false);
        }
    }

    void MoveToPlayer()
    {
        // Chases while farther than the stopping distance plus 1.75, e.g. stoppingDistance 2 gives
        // 3.75. The destination is refreshed every frame.
        if (Vector3.Distance(transform.position, target.transform.position) > navMeshAgent.stoppingDistance + stopModifier) //The player has moved
        {
            animator.SetBool("Walking", true);
            navMeshAgent.SetDestination(target.transform.position);
            navMeshAgent.isStopped = false;
        }
        else if ((Vector3.Distance(transform.position, navMeshAgent.destination) <= navMeshAgent.stoppingDistance + stopModifier || navMeshAgent.path.status != NavMeshPathStatus.PathComplete) && !navMeshAgent.isOnOffMeshLink) //close enough to player
        {

            // Reached when the destination is within that range or the path is incomplete, and the
            // agent is not on an off-mesh link. Zeroing velocity stops the agent from sliding on.
            navMeshAgent.velocity = Vector3.zero;
            navMeshAgent.isStopped = true;
            animator.SetBool("Walking", false);

            // A coroutine starts every frame in this state. The attacking flag makes the repeats
            // return at once.
            if (enemyType == EnemyType.melee)
            {
                StartCoroutine(MeleeAttack());
            }

            if (enemyType == EnemyType.ranged)
            {
                StartCoroutine(RangedAttack());
            }
        }
    }

    void FaceTarget() //faces the player
    {

        Vector3 direction = (target.transform.position - transform.position).normalized; //direction facing
        // The y component is dropped so the enemy only turns around the vertical axis. Slerp eases
        // it toward the player instead of snapping.
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnRate);
    }

    public void TakeDamage(int damageAmount){
        // Any hit widens sight to 100 units, so the enemy reacts even from far away.
        lookRadius = 100f;

        if (Singleton<GameController>.Instance.rageOn) {
            // Rage mode doubles the damage, e.g. 5 becomes 10.
            damageAmount *= 2;
        }

        enemyHealth -= damageAmount;
        if (bloodParticle != null) {
            bloodParticle.Play();
        }

        // This runs on every hit that leaves health at or below zero, so further hits on a corpse
        // call Death again, including the gib check.
        if(enemyHealth <= 0){
            dead = true;
            Death();
        }

        if (!dead) {
            if (bloodSplat != null)
            {
                Instantiate(bloodSplat, transform.position, transform.rotation);
            }

            // A hit forces chasing even if the player was never in sight.
            seePlayer = true;
            enemyAudioSource.clip = enemyHit;

            // Stopping first means the isPlaying check passes, so the hit sound always restarts.
            enemyAudioSource.Stop();

            if (!enemyAudioSource.isPlaying) {
                enemyAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                enemyAudioSource.Play();
            }

            StartCoroutine(FlinchAnim());
        }
    }

    void Death()
    {
        // The death sound plays only on the first call to Death.
        if (!playDeathSoundOnce) {
            enemyAudioSource.Stop();
            enemyAudioSource.clip = enemyDie;
            enemyAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            enemyAudioSource.Play();
            playDeathSoundOnce = true;
        }
        
        string text = "";
        // Exploding enemies award score (non-campaign only) plus a kill and rage once, then spawn
        // the explosion and are destroyed at once.
        if (exploding) {
            if (!addScoreOnce) {
                addScoreOnce = true;

                if (!campaignEnemy) {
                    Singleton<GameController>.Instance.playerScore += score;

                    text = "+" + score;
                    GameObject g = Instantiate(floatingScore, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                    g.GetComponent<FloatScoreText>().SetText(text);
                }

                Singleton<GameController>.Instance.kills += 1;
                Singleton<GameController>.Instance.AddRage(true);
            }
            
            Instantiate(explosion, explosionSpawn.position, transform.rotation);
            Destroy(gameObject);
            
        }
        else {
            // Gibbing needs health at or below gibHealth, a gibs prefab, and no earlier gib. It
            // pays double score, e.g. 50 becomes +100.
            if (enemyHealth <= gibHealth && gibs != null && !gibOnce) {
                gibOnce = true;

                if (!addScoreOnce) {
                    addScoreOnce = true;

                    if (!campaignEnemy) {
                        Singleton<GameController>.Instance.playerScore += score * 2;

                        text = "+" + score * 2;
                        GameObject g = Instantiate(floatingScore, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                        g.GetComponent<FloatScoreText>().SetText(text);
                    }

                    Singleton<GameController>.Instance.kills += 1;
                    Singleton<GameController>.Instance.AddRage(true);
                }

                if (bloodSplat != null)
                {
                    // Five blood splats are spawned at the same spot.
                    for (int i = 0; i < 5; i++)
                        Instantiate(bloodSplat, transform.position, transform.rotation);
                }
                Instantiate(gibs, transform.position, transform.rotation);
                Destroy(gameObject);
            }
            else {
                // Ordinary death leaves a corpse that plays the death animation.
                if (!addScoreOnce) {
                    addScoreOnce = true;

                    if (!campaignEnemy) {
                        Singleton<GameController>.Instance.playerScore += score;

                        text = "+" + score;
                        GameObject g = Instantiate(floatingScore, transform.position + new Vector3(0, 1, 0), Quaternion.identity);
                        g.GetComponent<FloatScoreText>().SetText(text);
                    }

                    Singleton<GameController>.Instance.kills += 1;
                    Singleton<GameController>.Instance.AddRage(true);
                }

                // The agent is stopped while still enabled, because isStopped is only set on an
                // enabled agent.
                navMeshAgent.updatePosition = false;
                navMeshAgent.velocity = Vector3.zero;
                if (navMeshAgent.enabled)
                {
                    navMeshAgent.isStopped = true;
                }

                navMeshAgent.enabled = false;

                // Shrinks the collider so the corpse does not block others. The boss variant keeps
                // the centre's x and z and only lowers its height to 0.1.
                if (bossFightCapsuleCollider)
                {
                    CapsuleCollider cc = gameObject.GetComponent<CapsuleCollider>();
                    cc.radius = 0.1f;
                    cc.height = 0.1f;
                    cc.center = new Vector3(cc.center.x, 0.1f, cc.center.z);
                }
                else
                {
                    CapsuleCollider cc = gameObject.GetComponent<CapsuleCollider>();
                    cc.radius = 0.1f;
                    cc.height = 0.5f;
                    cc.center = new Vector3(0, 0, 0);
                }

                // Freezing rotation and X/Z position leaves the body free to move only vertically.
                gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;


                // Root motion lets the death animation move the body.
                if (ifDeadFloats)
                {
                    animator.applyRootMotion = true;
                }

                animator.SetBool("Death", true);
                animator.SetBool("Walking", false);

                // Clearing the flag keeps repeated Death calls from spawning more items.
                if (spawnItemOnDeath)
                {
                    GameObject spawnedItem = Instantiate(item);
                    spawnedItem.transform.position = spawnPosition.position;
                    spawnItemOnDeath = false;
                }

                StartCoroutine(DestroyAfter());
            }
        }
    }

    IEnumerator DestroyAfter() {
        RaycastHit groundHit;
        // With ground within 2 units below, the corpse lies for destroyAfterSeconds, then loses
        // its collider for 3 s before removal. Otherwise the rigidbody is made non-kinematic so it
        // can fall.
        if (Physics.Raycast(transform.position, Vector3.down, out groundHit, 2f))
        {
            yield return new WaitForSeconds(destroyAfterSeconds);
            sinking = true;
            GetComponent<Collider>().enabled = false;
            yield return new WaitForSeconds(3f);
            Destroy(gameObject);
        }
        else {
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            yield return new WaitForSeconds(destroyAfterSeconds);
            Destroy(gameObject);
        }
    }

    IEnumerator MeleeAttack() {

        // The attacking flag is set at once, so the per-frame calls from MoveToPlayer are ignored
        // until the cooldown ends.
        if (!attacking) {
            attacking = true;

            navMeshAgent.velocity = Vector3.zero;
            if (!dead && navMeshAgent.enabled)
            {
                navMeshAgent.isStopped = true;
            }

            animator.SetBool("Attacking", true);
            enemyAudioSource.clip = enemyAttack;
            enemyAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            enemyAudioSource.Play();

            // Waits a frame before reading the state length, so the length comes from the animator
            // after Attacking was set.
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length / animCoolDownMod);
            

            // Damage lands only if the player is still in range and in front at that moment. For a
            // 1.2 s state with mod 2, the hit comes at about 0.6 s, Attacking clears about 0.6 s
            // later, and a new attack may start after attackCoolDown.
            if (PlayerInAttackRange() && !dead)
            {
                Singleton<GameController>.Instance.RemoveHealth(damage);
            }

            // Resumes the agent only when it is enabled and on the NavMesh, so a corpse's disabled
            // agent is left alone.
            if (navMeshAgent.isOnNavMesh && navMeshAgent.enabled)
            {
                navMeshAgent.isStopped = false;
            }

            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length / animCoolDownMod);
            animator.SetBool("Attacking", false);

            yield return new WaitForSeconds(attackCoolDown);
            attacking = false;
        }
    }

    IEnumerator RangedAttack()
    {
        // Distance is measured once, so a player who leaves range mid-attack is still fired at.
        float distFromTarget = Vector3.Distance(target.transform.position, transform.position);
        Vector3 direction = (target.transform.position - transform.position);

        if (distFromTarget <= rangedAttackDistance && !dead && !flinching && !attacking)
        {
            attacking = true;

            navMeshAgent.velocity = Vector3.zero;
            if (!dead && navMeshAgent.enabled)
            {
                navMeshAgent.isStopped = true;
            }

            animator.SetBool("Attacking", true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length/animCoolDownMod);

            enemyAudioSource.Stop();

            // Each shot re-aims the spawn point at the player and leaves the loop if the enemy
            // died. With 3 shots, the volley spans 0.6 s.
            for (int i = 0; i < rangedShots; i++) {
                rangedAttackSpawn.LookAt(target.transform);
                if (dead)
                {
                    break;
                }
                else
                {
                    // Projectiles come from SimplePool, with velocity set along the spawn point's
                    // forward axis.
                    GameObject g = SimplePool.Spawn(projectile, rangedAttackSpawn.position, rangedAttackSpawn.rotation);
                    Rigidbody rb = g.GetComponent<Rigidbody>();
                    rb.velocity = rangedAttackSpawn.transform.forward * projectileSpeed;

                    enemyAudioSource.clip = enemyAttack;
                    enemyAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                    enemyAudioSource.Play();

                    yield return new WaitForSeconds(0.2f);
                }
            }

            yield return new WaitForEndOfFrame();
            
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length / animCoolDownMod);
            animator.SetBool("Attacking", false);

            // The agent resumes only if alive with an enabled agent.
            if (!dead && navMeshAgent.enabled)
            {
                navMeshAgent.isStopped = false;
            }
            yield return new WaitForSeconds(attackCoolDown);
            attacking = false;

        }

    }

    IEnumerator FlinchAnim()
    {

        // Ignored while a flinch is running, so rapid hits do not stack flinches.
        if (!flinching && !dead)
        {
            flinching = true;
            animator.SetBool("Flinch", true);

            navMeshAgent.velocity = Vector3.zero;
            // Agents on an off-mesh link are not stopped or restarted.
            if (!dead && navMeshAgent.enabled && !navMeshAgent.isOnOffMeshLink)
            {
                navMeshAgent.isStopped = true;
            }

            yield return new WaitForEndOfFrame();
            // Waits the full state length, without the animCoolDownMod divisor.
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

            if (!dead && navMeshAgent.enabled && !navMeshAgent.isOnOffMeshLink)
            {
                navMeshAgent.isStopped = false;
            }
            animator.SetBool("Flinch", false);
            flinching = false;
        }

    }

    private bool PlayerInAttackRange() {

        bool returnBool = false;

        // Two tests: the player is closer than the stopping distance plus 2.05, and the forward
        // axis dotted with the unnormalised offset is at least 1. For example, 2 units straight
        // ahead gives 2 (true), 2 units to the side gives 0 (false), and 0.5 units straight ahead
        // gives 0.5 (false).
        if ((Vector3.Distance(transform.position, target.transform.position) < (navMeshAgent.stoppingDistance + stopModifier + 0.3f)) && Vector3.Dot(transform.TransformDirection(Vector3.forward), target.transform.position - transform.position) >= 1f){
            returnBool = true;
        }

        return returnBool;
    }
}
