/*
 * Moves a character each physics step from a virtual joystick. The joystick angle, converted to
 * degrees, picks one of four sectors (forward, right, left or back) when the force is above 0.8.
 * Each sector plays the walk clip, sets a velocity in the character's local frame and moves it
 * through the CharacterController fetched in Start. moveDirection is shared across steps: its
 * horizontal part is only rebuilt while grounded, so in the air the last velocity carries on while
 * gravity builds up in y. The right and left sectors also turn the character relative to
 * backPivot.
 */
using UnityEngine;

// This script must be attached a GameObject that has a CharacterController

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Supplies outputAngleRad, in radians, and outputForce, which must exceed 0.8 before any
    /// sector acts.
    /// </summary>
    public JoystickCircle joystickCircle;

    private CharacterController controller;
    public GameObject backPivot;
    public Camera mainCamera;
    public GameObject player;
    public float maxForwardSpeed = 6f;
    public float maxBackwardSpeed = 3f;
    public float maxSidestepSpeed = 4f;
    /// <summary>
    /// Kept between steps so airborne motion and falling speed carry over.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Subtracted from y each step scaled by the step time, so with a 0.02 s step y drops by 0.4
    /// per step.
    /// </summary>
    public float gravity = 20F;

    void Start()
    {
        Time.timeScale = 1; // Just to be sure it isn't disturbed from any other scripts
        controller = GetComponent<CharacterController>();
    }

    void FixedUpdate()
    {
        // Zero degrees is up and positive angles turn right. Angles of exactly 45, 135 or 180
        // degrees, in either sign, fall in no sector, so they behave like no input.
        float outputAngle = joystickCircle.outputAngleRad * Mathf.Rad2Deg;
        float outputForce = joystickCircle.outputForce;

        if (outputAngle > -45f && outputAngle < 45f && outputForce > 0.8f)    // UP operation
        {
            UpOperation();
        }
        else if (outputAngle > 45f && outputAngle < 135f && outputForce > 0.8f)    // RIGHT operation
        {
            RightOperation();
        }
        else if (outputAngle > -135f && outputAngle < -45f && outputForce > 0.8f)    // Left operation
        {
            LeftOperation();
        }
        else if ((outputAngle < -135f && outputAngle > -180f && outputForce > 0.8f) ||
                 (outputAngle > 135f && outputAngle < 180f && outputForce > 0.8f))   // DOWN operation
        {
            DownOperation();
        }
        // While airborne the character falls even with no joystick input, and moveDirection keeps
        // its last horizontal part, so it drifts on the same way. The operations fall by themselves.
        else if (!controller.isGrounded)
        {
            moveDirection.y -= gravity * Time.deltaTime;
            controller.Move(moveDirection * Time.deltaTime);
        }
    }

    void UpOperation()
    {
        // 1) Enable camera
        mainCamera.enabled = true;

        // 2) Do Animation
        player.GetComponent<Animation>()["walk"].wrapMode = WrapMode.Once;
        // The forward clip plays at full speed, while the other three directions use 0.6.
        player.GetComponent<Animation>()["walk"].speed = 1f;
        player.GetComponent<Animation>().Play("walk");

        // 3) Move
        if (controller.isGrounded)
        {
            // A local forward of 0.5 times maxForwardSpeed 6 gives 3 units per second, turned into
            // world space by TransformDirection.
            moveDirection = new Vector3(0, 0, 0.5f);
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= maxForwardSpeed;
        }

        // When grounded, y was just reset to zero, so only one step of gravity presses the
        // character down. In the air, y keeps growing more negative.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
    }

    void RightOperation()
    {
        // 1) Enable camera
        mainCamera.enabled = true;

        // 2) Do Animation
        player.GetComponent<Animation>()["walk"].wrapMode = WrapMode.Once;
        player.GetComponent<Animation>()["walk"].speed = 0.6f;
        player.GetComponent<Animation>().Play("walk");

        // 3) Move
        if (controller.isGrounded)
        {
            // (0.5, 0, 0.5) times 4 gives (2, 0, 2), about 2.83 units per second, diagonally
            // forward and to the right.
            moveDirection = new Vector3(0.5f, 0, 0.5f);
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= maxSidestepSpeed;
        }

        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

        // Rotate Character
        RotateCharacter(0f, 15f, 0f);
    }

    void LeftOperation()
    {
        // 1) Enable camera
        mainCamera.enabled = true;

        // 2) Do Animation
        player.GetComponent<Animation>()["walk"].wrapMode = WrapMode.Once;
        player.GetComponent<Animation>()["walk"].speed = 0.6f;
        player.GetComponent<Animation>().Play("walk");

        // 3) Move
        if (controller.isGrounded)
        {
            moveDirection = new Vector3(-0.5f, 0, 0.5f);
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= maxSidestepSpeed;
        }

        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

        // Rotate Charaters
        RotateCharacter(0f, -15f, 0f);
    }

    void DownOperation()
    {
        // 1) Enable camera
        mainCamera.enabled = true;

        // 2) Do Animation
        player.GetComponent<Animation>()["walk"].wrapMode = WrapMode.Once;
        player.GetComponent<Animation>()["walk"].speed = 0.6f;
        player.GetComponent<Animation>().Play("walk");

        // 3) Move
        if (controller.isGrounded)
        {
            // 0.5 times maxBackwardSpeed 3 gives 1.5 units per second backward.
            moveDirection = new Vector3(0, 0, -0.5f);
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= maxBackwardSpeed;
        }

        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
    }

    void RotateCharacter(float x, float y, float z)
    {
        // This is the direction from backPivot to the character. Flattening y keeps the turn to
        // yaw only.
        Vector3 relativePos = gameObject.transform.position - backPivot.transform.position;
        relativePos.y = 0;

        Quaternion rotation = Quaternion.LookRotation(relativePos);
        // Adds the 15 degree yaw offset passed in by the caller on top of the pivot-facing
        // heading.
        rotation *= Quaternion.Euler(x, y, z);

        // Each step covers a fraction of the remaining turn, for example 0.02 times 2 = 0.04, so
        // the rotation eases in rather than snapping.
        gameObject.transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 2);
    }
}
