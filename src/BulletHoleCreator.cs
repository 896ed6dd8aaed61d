/*
 * Every frame, casts a half-unit ray along the object's forward axis against layerMask and, on a
 * hit, spawns a bulletHole at the hit point facing out along the surface normal.
 */
using UnityEngine;

public class BulletHoleCreator : MonoBehaviour
{
    public GameObject bulletHole;
    public LayerMask layerMask;
    private void Update()
    {
        Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 0.5f, Color.red);
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 0.5f, layerMask))
        {
            GameObject hole = Instantiate(bulletHole, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
            hole.transform.SetParent(null);
        }
    }
}
