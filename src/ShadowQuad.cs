/*
 * Keeps this object under the player as a blob shadow. After movement each frame, it casts a ray
 * along the player's local down axis and moves to the hit point, raised by yOffset.
 */
using UnityEngine;

public class ShadowQuad : MonoBehaviour
{
    public Transform playerTransform;
    Transform rayCasterObj;
    public LayerMask shadowLayerMask;
    public float yOffset;

    void Start()
    {
        rayCasterObj = gameObject.transform;
    }

    void LateUpdate()
    {
        Debug.DrawRay(playerTransform.position, -playerTransform.up, Color.green);
        RaycastHit hit;
        // If nothing on shadowLayerMask lies below, the quad stays where it was last placed.
        if (Physics.Raycast(playerTransform.position, -playerTransform.up, out hit, Mathf.Infinity, shadowLayerMask))
            rayCasterObj.position = hit.point + new Vector3(0, yOffset, 0); 
    }
}
