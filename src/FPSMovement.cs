/*
 * Drives a first-person character on each unpaused frame. Mouse yaw turns the body and clamped
 * pitch turns the main camera, then Crouch sets speed, capsule size and slide state before ground
 * or air movement goes to the CharacterController. Speed is shared state: crouching bleeds it
 * toward crouchSpeed, standing ramps it back to speedNormal, and each grounded jump adds
 * bhopMultiplier while BhopTimer pauses that ramp. Footstep, jump, landing and slide audio follow
 * the grounded, jumping and crouchSliding flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class FPSMovement : MonoBehaviour
{
    public AudioClip[] FootstepSounds;
    public AudioClip JumpSound;
    public AudioClip LandSound;
    public AudioSource AudioSource;
    public AudioSource LandingAudioSource;
    public AudioSource slideAudioSource;

    CharacterController characterController;
    public Animation weaponHolderAnim;
    /// <summary>
    /// Kept between frames so that, while airborne, its y part carries the jump speed and the
    /// gravity gathered so far.
    /// </summary>
    Vector3 moveDirection = Vector3.zero;

    /// <summary>
    /// Awake never sets this, so it starts at 0 and Crouch raises it by deceleration each grounded
    /// frame until it reaches speedNormal; with deceleration 0.5 and speedNormal 10 that takes 20
    /// frames.
    /// </summary>
    float speed;
    public float speedNormal;
    public float deceleration;
    public float jumpSpeed;
    public float crouchSpeed;
    public float gravity;
    public float bhopMultiplier;
    public float mouseSens;
    public float upDownRange;
    float verRotate;

    public bool crouch;
    public bool jumping;
    public bool canJump;
    public bool bHopping;
    public bool crouchSliding;
    float mouseInvert = 1;

    bool previouslyGrounded;
    float stepInterval;
    float stepCycle;
    float nextStep;
    float crouchHeight;
    float normalHeight;

    public float horizontalSpeed;
    public float verticalSpeed;
    public float overallSpeed;
    public float impactMagnitude;
    public LayerMask ignoreLayer;
    public LayerMask crouchLayerMask;

    float crouchSlideMod;
    float rageSpeedBonus;

    // Use this for initialization
    void Awake()
    {
        characterController = GetComponent<CharacterController>();
        stepCycle = 0f;
        nextStep = stepCycle / 2f;
        verRotate = 0; // facing forwards
        crouch = false;
        jumping = false;
        canJump = true;
        previouslyGrounded = true;
        crouchHeight = 0.9f;
        normalHeight = 1.8f;
    }
    void Start()
    {
      
    }
    // Update is called once per frame
    void Update()
    {
        if (!DataController.gamePaused)
        {
            // While sliding, yaw turns at a quarter of the normal rate.
            if (crouchSliding)
            { crouchSlideMod = 0.25f; }
            else { crouchSlideMod = 1; }
            mouseSens = DataController.mouseSensitivity / 10;

            float rotLeftRight = Input.GetAxis("Mouse X") * mouseSens;
            transform.Rotate(0, rotLeftRight * crouchSlideMod, 0);

            if (DataController.invertMouse)
            { mouseInvert = -1; }
            else { mouseInvert = 1; }

            if (GameController.Instance.rageOn)
            { rageSpeedBonus = 4; }
            else { rageSpeedBonus = 0; }
 
            // Pitch accumulates in verRotate and is clamped to plus or minus upDownRange degrees.
            verRotate -= Input.GetAxis("Mouse Y") * mouseSens * (mouseInvert);
            verRotate = Mathf.Clamp(verRotate, -upDownRange, upDownRange);
            Camera.main.transform.localRotation = Quaternion.Euler(verRotate, 0, 0);
            Crouch();
            SlideSound();

            Vector3 horizMove = new Vector3(characterController.velocity.x, 0, characterController.velocity.z);
            horizontalSpeed = horizMove.magnitude;
            verticalSpeed = characterController.velocity.y;
            overallSpeed = characterController.velocity.magnitude;
         
            // A landing is the frame the grounded check flips to true; a crouched landing plays no
            // sound and leaves jumping set.
            if (!previouslyGrounded && IsPlayerGrounded() && !crouch)
            {
                PlayLandingSound();
                jumping = false;
            }
            previouslyGrounded = IsPlayerGrounded();

            // Grounded movement is rebuilt from input each frame, so only a fresh jump gives
            // upward speed; sliding drops strafing and rage adds 4.
            if (IsPlayerGrounded())
            {
                moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
                if(crouchSliding) { moveDirection.x = 0; }
                moveDirection *= speed + rageSpeedBonus;

                if (Input.GetButton("Jump") && canJump)
                {
                    moveDirection.y = jumpSpeed;
                    jumping = true;
                    PlayJumpSound();
                    // Each jump below the 17 cap adds bhopMultiplier and starts its own BhopTimer.
                    if (speed <= 17.0)
                    { speed += bhopMultiplier; }
                    StartCoroutine(BhopTimer());
                }
                
            }
            else if (!IsPlayerGrounded())
            {
                // Only the horizontal parts are replaced in the air, so y keeps falling frame by
                // frame.
                moveDirection.x = Input.GetAxis("Horizontal") * speed;
                moveDirection.z = Input.GetAxis("Vertical") * speed;
            }

            // Input is in local axes, so it is turned into world space before gravity comes off
            // the world y.
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection.y -= gravity * Time.deltaTime;
            characterController.Move(moveDirection * Time.deltaTime);

            PlayFootStepAudio();

        }
    }

    private void PlayJumpSound()
    {
        if (JumpSound != null)
        {
            AudioSource.clip = JumpSound;
            AudioSource.pitch = Random.Range(0.95f, 1.05f);
            AudioSource.Play();
        }
    }
    private void PlayLandingSound()
    {
        if (LandSound != null)
        {
            // Plays only after a jump, and never over a landing sound still playing.
            if (jumping && !LandingAudioSource.isPlaying)
            {
                LandingAudioSource.clip = LandSound;
                LandingAudioSource.PlayOneShot(LandingAudioSource.clip);
            }
        }
    }

    private void SlideSound()
    {
        if (crouchSliding)
        {
            if (!slideAudioSource.isPlaying)
            {
                slideAudioSource.Play();
            }
        }
        else
        {
            slideAudioSource.Stop();
        }
    }

    void PlayFootStepAudio()
    {
        if (AudioSource != null)
        {
            if (IsPlayerGrounded())
            {
                if (characterController.velocity.magnitude > 2 && !AudioSource.isPlaying && !jumping)
                {
                    // Integer Random.Range excludes its upper bound, so this picks slot 1 to the
                    // last. The played clip is then swapped into slot 0, so it cannot repeat on
                    // the next step. A new step starts only when AudioSource is silent.
                    int n = Random.Range(1, FootstepSounds.Length);
                    AudioSource.clip = FootstepSounds[n];
                    AudioSource.pitch = Random.Range(0.95f, 1.1f);
                    AudioSource.PlayOneShot(AudioSource.clip);
                    FootstepSounds[n] = FootstepSounds[0];
                    FootstepSounds[0] = AudioSource.clip;
                }
            }
        }
    }

    void Crouch()
    {
        Vector3 headCheckDirection = transform.TransformDirection(Vector3.up);
        Debug.DrawRay(transform.position, headCheckDirection * 1.1f, Color.green);
        RaycastHit hit;

        // The button wins; otherwise an obstacle within 1.1 units overhead keeps the player
        // crouched and blocks jumping. A hit tagged Enemy leaves crouch and canJump as they were.
        if (Input.GetButton("Crouch"))
        {
            crouch = true;
        }
        else if (Physics.Raycast(transform.position, headCheckDirection, out hit, 1.1f, crouchLayerMask) && !jumping)
        {
            if (hit.transform.tag != "Enemy")
            {
                crouch = true;
                canJump = false;
            }

        }
        else
        {
            crouch = false;
            canJump = true;
        }

        if (IsPlayerGrounded())
        {
            if (crouch)
            {
                // While both speed and measured horizontal speed stay above crouchSpeed the player
                // is sliding; crouching also ends any bunny hop.
                speed -= deceleration;
                if (speed <= crouchSpeed || horizontalSpeed <= crouchSpeed)
                {
                    speed = crouchSpeed;
                    crouchSliding = false;
                }
                else
                { crouchSliding = true;}
                bHopping = false;
                SetControllerCrouch(true);
            }
            else if (!crouch && !bHopping)
            {
                speed += deceleration;
                crouchSliding = false;
                if (speed >= speedNormal)
                {
                    speed = speedNormal;
                }
                SetControllerCrouch(false);
            }

        }
        else
        {
            SetControllerCrouch(crouch);
        }
    }


    /// <summary>
    /// Shrinks the capsule from 1.8 to 0.9, lowers its center by 0.5 and drops the camera from 0.8
    /// to 0.3.
    /// </summary>
    void SetControllerCrouch(bool crouching)
    {
        if (crouching)
        {
            characterController.height = crouchHeight;
            characterController.center = new Vector3(0, (-0.5f), 0);
            Camera.main.transform.localPosition = new Vector3(0, 0.3f, 0);
        }
        else
        {
            characterController.height = normalHeight;
            characterController.center = new Vector3(0, 0f, 0);
            Camera.main.transform.localPosition = new Vector3(0, 0.8f, 0);
        }
    }

    IEnumerator BhopTimer()
    {
        bHopping = true;
        yield return new WaitForSeconds(1.5f);
        // If a jump or crouch is under way when the 1.5 seconds end, the reset is skipped and left
        // to a later timer.
        if (!jumping && !crouch)
        {
            bHopping = false;
            speed = speedNormal;
        }
    }
         
    bool IsPlayerGrounded()
    {
        Vector3 groundDirection = transform.TransformDirection(Vector3.down);
        RaycastHit groundHit;
        // Grounded means the controller reports it or a 1.2-unit ray straight down hits something
        // in ignoreLayer.
        Physics.Raycast(transform.position, groundDirection, out groundHit, 1.2f, ignoreLayer);
        Debug.DrawRay(transform.position, groundDirection, Color.red);

            if (characterController.isGrounded || groundHit.transform != null)
            {
                return true;
            }
            else
            {
                return false;
            }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Each component type is checked separately, so one object carrying several gets each
        // PickUp call.
        if (other.tag == "Pickup")
        {
            WeaponPickup pickup = other.gameObject.GetComponent<WeaponPickup>();
            HealthPickup health = other.gameObject.GetComponent<HealthPickup>();
            KeyScript key = other.gameObject.GetComponent<KeyScript>();
            if (pickup != null)
            {
                pickup.PickUp();
            }
            if (health != null)
            {
                health.PickUp();
            }
            if (key != null)
            {
                key.PickUp();
            }
        }
    }
}
