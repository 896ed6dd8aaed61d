/*
 * Runs an explosion's damage sphere. Start scales the sphere to radius and sets its speed to 1.5 ×
 * radius. Update shrinks the sphere to zero, or in reverse grows it from zero, then disables the
 * collider and destroys the object once its audio has finished. Trigger contacts damage enemies by
 * explosionDamage and the player by half of that, at most once per 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionScript : MonoBehaviour
{
    public float radius = 5f;
    AudioSource explosionAudioS;

    public GameObject explosionSphere;

    Vector3 start = Vector3.zero;
    Vector3 temp;

    private float explosionSphereSpeed;

    public int explosionDamage;

    public bool reverse;

    private bool takingDamage;

    // Start is called before the first frame update
    void Start()
    {
        explosionSphere.transform.localScale = Vector3.one * radius;

        explosionAudioS = GetComponent<AudioSource>();
        // E.g. radius 5 gives 7.5 units per second, so shrinking from 5 to 0 takes about 0.67 s.
        explosionSphereSpeed = radius*1.5f;

        if (reverse) {
            // The reverse target is the already scaled localScale times radius, e.g. 5 × 5 = 25
            // per axis, reached in about 3.3 s at 7.5 per second.
            temp = explosionSphere.transform.localScale*radius;
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Enemy") {
            // Looks up the parent EnemyScript, so hits on child colliders still reach the enemy.
            EnemyScript eScript = collision.transform.GetComponentInParent<EnemyScript>();
            eScript.TakeDamage(explosionDamage);
        }

        if (collision.gameObject.tag == "Player")
        {
            StartCoroutine(PlayerTakeDamage());
        }
    }

    IEnumerator PlayerTakeDamage() {
        // The takingDamage flag limits player damage to once per 3 s, even if the player leaves
        // and re-enters.
        if (!takingDamage)
        {
            takingDamage = true;
            // Integer division halves the damage rounding down, e.g. 15 gives 7.
            Singleton<GameController>.Instance.RemoveHealth(explosionDamage / 2);
            yield return new WaitForSeconds(3f);
            takingDamage = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (reverse) {
            if (start.x < temp.x && start.y < temp.y && start.z < temp.z)
            {
                start.x += Time.deltaTime * explosionSphereSpeed;
                start.y += Time.deltaTime * explosionSphereSpeed;
                start.z += Time.deltaTime * explosionSphereSpeed;
                explosionSphere.transform.localScale = start;
            }
            else
            {
                // The reverse finish hides the whole object, but it stays alive until the audio
                // stops.
                transform.localScale = Vector3.zero;
                gameObject.GetComponent<Collider>().enabled = false;
                if (!explosionAudioS.isPlaying) {
                    Destroy(gameObject);
                }
            }
        }
        else {
            temp = explosionSphere.transform.localScale;
            // Each axis shrinks until any one reaches zero or below.
            if (temp.x > 0 && temp.y > 0 && temp.z > 0)
            {
                temp.x -= Time.deltaTime * explosionSphereSpeed;
                temp.y -= Time.deltaTime * explosionSphereSpeed;
                temp.z -= Time.deltaTime * explosionSphereSpeed;
                explosionSphere.transform.localScale = temp;
            }
            else
            {
                gameObject.GetComponent<Collider>().enabled = false;
                if (!explosionAudioS.isPlaying)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
