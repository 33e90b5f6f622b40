using UnityEngine;

public class PlatformPlayerController : MonoBehaviour
{
    public float speed = 8f;
    public float jumpForce = 12f;
    public float gravity = 25f;

    private Vector3 moveVector;
    private Vector3 lastMove;
    private float verticalVelocity;
    private CharacterController controller;

    public Animator animator;
    public Transform childModel;

    private AudioSource audioSource;
    public AudioClip[] jumpSnds;

    public bool backflipping;

    private void Start()
    {
        controller = GetComponent<CharacterController>();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {
        //Stop player character if the level has been completed, triggering the backflip unless already backflipping
        if(GameController.hasLevelCompleted) {
            if(!backflipping) {
                animator.SetTrigger("backflip");
                backflipping = true;
            }
            return;
        }

        moveVector = Vector3.zero;

        moveVector.x = Input.GetAxis("Horizontal") * speed;

        //Set the speed parameter on the animator
        animator.SetFloat("horizSpeed", Mathf.Abs(moveVector.x));

        //Set the rotation of the player model depending on the direction of movement
        if(moveVector.x > 0) {
            childModel.eulerAngles = new Vector3(0, 180f, 0);
        } else if(moveVector.x < 0) {
            childModel.eulerAngles = new Vector3(0, 0, 0);
        }

        if (controller.isGrounded)
        {
            // A small downward push keeps the controller against the ground so isGrounded stays
            // true.
            verticalVelocity = -1f;

            if (Input.GetButtonDown("Jump"))
            {
                PlayJumpSound();
                verticalVelocity = jumpForce;
            }
        }
        else
        {
            verticalVelocity -= gravity * Time.deltaTime;
        }

        moveVector.y = 0;
        // Caps horizontal speed at speed; an axis value of 0.3 moves at 0.3 of it.
        moveVector = Vector3.ClampMagnitude(moveVector, speed);

        // Applied after clamping, so jump and fall speeds aren't scaled by speed.
        moveVector.y = verticalVelocity;
        // Keeps movement in the side-view plane.
        moveVector.z = 0f;

        controller.Move(moveVector * Time.deltaTime);
        lastMove = moveVector;
    }

    void PlayJumpSound()
    {
        // The integer overload excludes the upper bound, so every index is valid. An empty array
        // throws.
        audioSource.PlayOneShot(jumpSnds[Random.Range(0, jumpSnds.Length)], 1);
    }

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
    }
}
