/*
 * Destroys the linked object, not itself, when a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class DestroyOnTrigger : MonoBehaviour
{
    public GameObject objectToBeDestroyed;
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            Destroy(objectToBeDestroyed);
        }
    }
}
