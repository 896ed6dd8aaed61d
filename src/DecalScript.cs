/*
 * Places a ground decal at spawn: jitters it up to one unit sideways, raycasts along its down axis
 * onto groundLayer to tilt it toward the surface and drop it by the hit distance, randomizes its
 * width and depth, then destroys it after 260 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecalScript : MonoBehaviour
{
    public LayerMask groundLayer;
    private Quaternion smoothTilt;

    Vector3 startPos;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
        transform.position = new Vector3(startPos.x + Random.Range(-1f, 1f), transform.position.y, startPos.z + Random.Range(-1f, 1f));

        RaycastHit hit;
        Vector3 direction = transform.TransformDirection(Vector3.down);

        // With no ground within 50 units, the decal keeps its jittered height and rotation.
        if (Physics.Raycast(transform.position, direction, out hit, 50f, groundLayer))
        {

            float distance = hit.distance;

            Quaternion normalRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

            smoothTilt = Quaternion.Slerp(smoothTilt, normalRotation, Time.deltaTime * 2f);
            transform.rotation = smoothTilt * transform.rotation;

            Vector3 mod = transform.localPosition;
            // Subtracts the ray length from the local height, e.g. a hit 1.2 units away lowers y
            // by 1.2.
            mod.y = transform.localPosition.y - distance;
            transform.localPosition = mod;
        }

        transform.localScale = new Vector3(Random.Range(0.5f, 1.5f), transform.localScale.y, Random.Range(0.5f, 1.5f));

        StartCoroutine(Cleanup());

    }


    IEnumerator Cleanup()
    {
        yield return new WaitForSeconds(260f);
        Destroy(gameObject);
    }

}
