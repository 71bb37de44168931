/*
 * Lets the player ride a swinging vine. On contact, the character's PlayerController is turned off
 * and the vine gets a preset velocity based on which way the character was moving. While swinging,
 * Update pins the character to the vine each frame. Space releases the character, turns
 * PlayerController back on, and launches the character from the vine's own velocity.
 */
using UnityEngine;

public class VineTransit : MonoBehaviour
{
    private bool isSwinging;
    public Vector3 vineVelocityWhenGrabbedRight;
    public Vector3 vineVelocityWhenGrabbedLeft;
    public GameObject character;
    public Animator animator;
    private string currentState;
    private const string ALEX_IDLE = "Alex_Idle";
    private const string ALEX_JUMP = "Alex_Jump";
    void Start()
    {
        isSwinging = false;
    }

    void Update()
    {
        if (isSwinging == true)
        {
            // Copying the position every frame holds the character on the vine while its
            // controller is off.
            character.transform.position = transform.position;

            if (Input.GetKeyDown(KeyCode.Space))
            {
                isSwinging = false;
                animator.SetBool("isSwinging", false);
                ChangeAnimationState(ALEX_JUMP);
                character.GetComponent<PlayerController>().enabled = true;
                // Release adds 15 in the vine's direction of travel and 25 upward, so a vine
                // velocity of (4, -2) gives (19, 23). An x velocity of zero or less sends the
                // character left.
                if (GetComponent<Rigidbody2D>().velocity.x > 0)
                {
                    character.GetComponent<Rigidbody2D>().velocity = new Vector3(GetComponent<Rigidbody2D>().velocity.x + 15,
                    GetComponent<Rigidbody2D>().velocity.y + 25, 0);
                }
                else
                {
                    character.GetComponent<Rigidbody2D>().velocity = new Vector3(GetComponent<Rigidbody2D>().velocity.x - 15,
                    GetComponent<Rigidbody2D>().velocity.y + 25, 0);
                }
            }

        }


    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isSwinging = true;
            animator.SetBool("isSwinging", true);
            character.GetComponent<PlayerController>().enabled = false;
            ChangeAnimationState(ALEX_IDLE);
            // A character x velocity of zero or less picks the left preset.
            if (character.GetComponent<Rigidbody2D>().velocity.x > 0)
            {
                GetComponent<Rigidbody2D>().velocity = vineVelocityWhenGrabbedRight;

            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = vineVelocityWhenGrabbedLeft;

            }
        }
    }

    private void ChangeAnimationState(string newState)
    {
        // This cache is separate from PlayerController's, so it only tracks states requested here.
        if (currentState == newState) return;

        animator.Play(newState);

        currentState = newState;
    }
}
