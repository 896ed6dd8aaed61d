/*
 * Kills anything tagged Enemy or Player that touches this trigger by dealing damage far above
 * normal amounts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PitDeath : MonoBehaviour
{
    private void OnTriggerEnter(Collider collision)
    {
        if(collision.gameObject.tag == "Enemy")
        {
            collision.transform.GetComponentInParent<EnemyScript>().TakeDamage(999999);
        }
        if(collision.gameObject.tag == "Player")
        {
            GameController.Instance.RemoveHealth(9999999);
        }
    }

    /// <summary>
    /// Repeats the check on every physics step while an object is inside, which also catches
    /// objects that were already overlapping when the trigger appeared.
    /// </summary>
    private void OnTriggerStay(Collider collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            collision.transform.GetComponentInParent<EnemyScript>().TakeDamage(999999);
        }
        if (collision.gameObject.tag == "Player")
        {
            GameController.Instance.RemoveHealth(9999999);
        }
    }
}
