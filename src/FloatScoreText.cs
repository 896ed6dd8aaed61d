/*
 * Shows a floating score popup. Death creates it and calls SetText. Start nudges it to a random
 * nearby spot and starts FloatEffect, which moves and fades it each frame and then destroys it.
 * Update keeps the text turned toward the player and scales it by its distance from the camera
 * plane, so its on-screen size stays about the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FloatScoreText : MonoBehaviour
{
    private Transform player;
    public TextMeshPro textMesh;
    public Vector3 movement;
    float coolDown;
    public Camera cam;
    public float objectScale = 1f;
    private Vector3 initialScale;

    // Start is called before the first frame update
    void Start()
    {
        player = Singleton<GameController>.Instance.GetPlayer().transform;
        StartCoroutine(FloatEffect());

        initialScale = new Vector3(1f,1f,1f);
        // Random offset of up to 1 unit sideways and up to 1 unit upward.
        transform.localPosition += new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1f), Random.Range(-1f, 1f));

        if (cam == null) {
            cam = Camera.main;
        }
    }

    public void SetText(string text) {
        textMesh.text = text;
    }

    // Update is called once per frame
    void Update()
    {
        // Points the forward axis away from the player, which faces the text's readable side
        // toward them.
        transform.rotation = Quaternion.LookRotation(transform.position - player.position);

        Plane p = new Plane(cam.transform.forward, cam.transform.position);
        var distance = p.GetDistanceToPoint(transform.position);

        // Scale grows with distance from the camera plane, e.g. 8 units with objectScale 1 gives
        // scale 8.
        transform.localScale = initialScale * distance * objectScale;
    }

    IEnumerator FloatEffect() {
        // Alpha starts at 1.25 and falls by 1.25 per second, so the fade lasts about one second.
        // Movement is added once per frame in local space.
        for (float a = 1.25f; a >= 0; a -= Time.deltaTime * 1.25f) {
            transform.Translate(movement);
            textMesh.color = new Color(1, 1, 1, a);

            yield return null;
        }
        Destroy(gameObject);
    }
}
