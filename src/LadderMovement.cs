/*
 * Lets the character climb ladders. Trigger events with Ladder-tagged colliders set isLadder and
 * the animator's onLadder flag. Update reads vertical input and starts climbing when there is any.
 * FixedUpdate applies climbing velocity without gravity, or restores gravity when not climbing.
 */
using UnityEngine;

public class LadderMovement : MonoBehaviour
{      
    float vertical, speed = 5f;
    public bool isLadder, isClimbing;
    string currentState;
    public Animator animator;
    const string ALEX_IDLE = "Alex_Idle";
    const string ALEX_JUMP = "Alex_Jump";
    public Rigidbody2D rb2d;

    void Update()
    {   
        vertical = Input.GetAxis("Vertical");
        // Any nonzero vertical input starts climbing; releasing input does not stop it, so
        // isClimbing stays true until the ladder trigger is left.
        if (isLadder && Mathf.Abs(vertical) > 0f)
        {
            isClimbing = true;
        }
    }

    void FixedUpdate()
    {
        if (isClimbing)
        {   
            rb2d.gravityScale = 0f;
            // Vertical speed is input times speed, e.g. an axis value of 0.6 gives 3 units per
            // second; horizontal velocity is kept.
            rb2d.velocity = new Vector2(rb2d.velocity.x, vertical * speed);
        }
        else
        {
            // Written on every physics step when not climbing, so this value replaces any other
            // gravityScale set on rb2d.
            rb2d.gravityScale = 10;
        }
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {   
        if (other.CompareTag("Ladder"))
        {   
            isLadder = true;
            animator.SetBool("onLadder", true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Ladder"))
        {
            isLadder = false;
            // Leaving the ladder is the only place climbing ends, which returns gravity on the
            // next physics step.
            isClimbing = false;
            animator.SetBool("onLadder", false);
        }
    }

    void ChangeAnimationState(string newState)
    {
        if (currentState == newState) { return; }
        animator.Play(newState);
        currentState = newState;
    }
}
