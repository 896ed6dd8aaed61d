/*
 * Turns the skybox by setting _Rotation to Time.time × rotationSpeed, so it stops while time scale
 * is 0.
 */
using UnityEngine;

public class SkyboxRotator : MonoBehaviour
{
    public float rotationSpeed = 2f;

    void Update()
    {
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * rotationSpeed);
    }
}
