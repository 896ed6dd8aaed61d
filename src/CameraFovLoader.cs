/*
 * Drives the main camera's field of view from the saved setting and, while the Zoom button is
 * held, halves it and hides the weapon camera; input is ignored while the game is paused.
 */
using UnityEngine;

public class CameraFovLoader : MonoBehaviour
{
    private Camera mainCamera;
    public Camera gunCamera;

    public bool zoom;

    public float defaultCameraFov;
    public float zoomAmount;

    // Start is called before the first frame update
    void Start()
    {
        zoom = false;

        // Both cameras are found by child name, replacing any inspector value for gunCamera; a
        // missing child makes GetComponent throw here.
        mainCamera = transform.Find("MainCamera").GetComponent<Camera>();
        gunCamera = mainCamera.transform.Find("WeaponCamera").GetComponent<Camera>();

        defaultCameraFov = DataController.fieldOfView;
        zoomAmount = DataController.fieldOfView / 2f;
        // Example: a saved FOV of 100 zooms to 50, while 16 halves to 8 and is clamped up to 10.
        zoomAmount = Mathf.Clamp(zoomAmount, 10, 100);

        
    }

    // Update is called once per frame
    void Update()
    {
        if (!DataController.gamePaused)
        {
            if (!zoom)
            {
                // Reapplied on every unzoomed frame, so FOV changes saved through DataController
                // take effect at once.
                mainCamera.fieldOfView = DataController.fieldOfView;
            }

            if (Input.GetButtonDown("Zoom"))
            {
                mainCamera.fieldOfView = zoomAmount;
                gunCamera.enabled = false;
                zoom = true;
            }
            else if (Input.GetButtonUp("Zoom"))
            {
                mainCamera.fieldOfView = defaultCameraFov;
                gunCamera.enabled = true;
                zoom = false;
            }
        }
    }

}
