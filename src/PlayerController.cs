/*
 * Drives the player character. Update reads raw axis input each frame, handles the space-key
 * attack and its cooldown, and picks the idle or run animation. FixedUpdate turns the stored input
 * into impulses for running and jumping. The platform trigger callbacks keep isJumping current,
 * and that flag gates both jumping and the animation choice. Attacks look for one collider in a
 * circle and pass damage on by tag, and every animation change goes through ChangeAnimationState.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rb2D;
    private float moveSpeed;
    private float jumpForce;
    public bool isJumping;
    private bool facingRight = true;
    private float moveHorizontal;
    private float moveVertical;
    private string currentState;

    public float attackRange = 0.5f; //  to adjust the range manually.
    public int attackDamage = 10; 
    public LayerMask enemyLayers;  // implement a layer mask to including only animal layers.
    public Transform groundCheck;  
    public Transform attackPoint;  
    public CharacterHealth characterHealth;
    public Animator animator;

    /// <summary>
    /// Time.time after which the next attack is allowed. It starts at zero, so the first press is
    /// accepted at once.
    /// </summary>
    float nextAttack;
    /// <summary>
    /// timer1 and timer2 grow every frame in Update. timer1 limits the landing sound to once per
    /// 0.1 s, and timer2 limits jumps to once per 0.3 s.
    /// </summary>
    private float timer1;
    private float timer2;
    private float interval1 = 0.1f;
    private float interval2 = 0.3f;
    public float attackRate;  // to set the attack speed.
    private bool isAttacking;
    private bool hitSFX;

    private SoundEffectsManager soundEffectsManager;

    private const string ALEX_JUMP = "Alex_Jump";
    private const string ALEX_IDLE = "Alex_Idle";
    private const string ALEX_RUN = "Alex_Run";
    private const string ALEX_ATTACK = "Alex_Attack";

    private void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }
    private void Start()
    {
        rb2D = this.gameObject.GetComponent<Rigidbody2D>();
        moveSpeed = 1.5f;
        jumpForce = 35f;
        isJumping = false;
        isAttacking= false;
        hitSFX = false;
    }

    private void Attack()
    {
        // OverlapCircle returns a single collider, so each swing damages at most one enemy. The
        // hit sound plays for any collider on enemyLayers, even one without a listed tag.
        Collider2D hitEnemy = Physics2D.OverlapCircle(attackPoint.position, attackRange, enemyLayers);//  detect hit
        if (hitEnemy)
        {
            SoundEffectsManager.instance.PlaySFX(soundEffectsManager.onHit);
            // Each tag is checked on its own, and each expects the matching component on the hit
            // object.
            if (hitEnemy.CompareTag("Enemy"))
            {
                hitEnemy.GetComponent<Enemy>().TakeDamage(attackDamage);
            }

            if (hitEnemy.CompareTag("Enemy2"))
            {
                hitEnemy.GetComponent<Enemy2>().TakeDamage(attackDamage);
            }

            if (hitEnemy.CompareTag("Enemy3"))
            {
                hitEnemy.GetComponent<Enemy3>().TakeDamage(attackDamage);
            }

            if (hitEnemy.CompareTag("Enemy4"))
            {
                hitEnemy.GetComponent<Enemy4>().TakeDamage(attackDamage);
            }

            if (hitEnemy.CompareTag("Enemy5"))
            {
                hitEnemy.GetComponent<Enemy5>().TakeDamage(attackDamage);
            }

            if (hitEnemy.CompareTag("Enemy6"))
            {
                hitEnemy.GetComponent<Enemy6>().TakeDamage(attackDamage);
            }
        }
    }

    void OnDrawGizmosSelected()   // visualize the attack range manually in editor view.
    {
        if (attackPoint == null) { return; }
        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }

    void Update()
    {
        timer1 += Time.deltaTime;
        timer2 += Time.deltaTime;
        // The raw axes are stored here and used in FixedUpdate, so input is read at frame rate but
        // applied at physics rate.
        moveHorizontal = Input.GetAxisRaw("Horizontal");
        animator.SetFloat("Speed", Mathf.Abs(moveHorizontal));
        moveVertical = Input.GetAxisRaw("Vertical");

        if (Time.time >= nextAttack)
        {
            // Attacks are refused while the LadderMovement on this object reports climbing.
            if (Input.GetKeyDown("space") && !GetComponent<LadderMovement>().isClimbing)
            {
                Attack();
                // hitSFX alternates, so consecutive swings play hit1, then hit2, then hit1 again.
                if (!hitSFX)
                {
                    SoundEffectsManager.instance.PlaySFX(soundEffectsManager.hit1);
                    hitSFX = true;
                }
                else
                {
                    SoundEffectsManager.instance.PlaySFX(soundEffectsManager.hit2);
                    hitSFX = false;
                }
                isAttacking = true;
                ChangeAnimationState(ALEX_ATTACK);
                // With attackRate 2, the next swing is allowed 0.5 s later. An attackRate of zero
                // gives positive infinity, and after that no swing passes the time check.
                nextAttack = Time.time + 1f / attackRate;
            }
            else
            {
                // isAttacking is cleared only after the cooldown has passed and space is not
                // pressed. This keeps idle and run from replacing the attack animation for the
                // whole cooldown.
                isAttacking = false;
            }
        }

        // && binds tighter than ||, so climbing alone forces idle. Idle needs an x velocity of
        // exactly zero while run needs more than 0.01, so speeds in between leave the current
        // state unchanged.
        if (rb2D.velocity.x == 0 && !isJumping && !isAttacking && !characterHealth.isDead
            || GetComponent<LadderMovement>().isClimbing)
        {
            ChangeAnimationState(ALEX_IDLE);
        }
        if (Mathf.Abs(rb2D.velocity.x) > 0.01f && !isJumping && !isAttacking
            && !GetComponent<LadderMovement>().isClimbing)
        {
            ChangeAnimationState(ALEX_RUN);
        }
    }


    private void FixedUpdate()
    {
        // Input within 0.1 of zero is ignored. Otherwise an impulse of moveHorizontal times 1.5 is
        // added every physics step, so full right adds 1.5 per step.
        if (moveHorizontal > 0.1f || moveHorizontal < -0.1f)
            rb2D.AddForce(new Vector2(moveHorizontal * moveSpeed, 0f), ForceMode2D.Impulse);

        // Flipping reacts to any nonzero input, even inside the 0.1 dead zone used for movement.
        if (moveHorizontal > 0.0f && !facingRight)
        {
            Flip();
        }
        else if (moveHorizontal < 0.0f && facingRight)
        {
            Flip();
        }

        // A jump needs isJumping to be false (set by the platform triggers), upward input, a
        // living character, no ladder contact and 0.3 s since the last jump. Full upward input
        // gives an impulse of 35.
        if(!isJumping && moveVertical > 0.1f && !characterHealth.isDead
            && !GetComponent<LadderMovement>().isLadder && timer2>=interval2)
        {
            timer2 = 0f;
            rb2D.AddForce(new Vector2(0f, moveVertical * jumpForce), ForceMode2D.Impulse);
            ChangeAnimationState(ALEX_JUMP);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Entering a platform marks the player as grounded. The landing sound plays only if 0.1 s
        // have passed since the previous one, so quick re-contacts stay silent.
        if (collision.gameObject.tag == "Platform")
        {
            isJumping = false;

            if(timer1 >= interval1)
            {
                timer1 = 0f;
                SoundEffectsManager.instance.PlaySFX(soundEffectsManager.landing);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // If leaving one platform sets isJumping while the player still overlaps another, the next
        // Stay call on that other platform sets it back to false.
        if (collision.gameObject.tag == "Platform")
        {
            isJumping = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Platform")
        {
            isJumping = true;
        }
    }

    private void Flip()
    {
        facingRight = !facingRight;
        // Negating the x scale mirrors the object while keeping its size.
        Vector3 theScale = transform.localScale; //  local scale before the flip, and we reverse it   
        theScale.x *= -1;
        transform.localScale = theScale;
    }

    public void Disable()   //  for game manager
    {
        // Turning the component off stops Update and FixedUpdate, which ends input, attacks and
        // movement forces.
        this.enabled = false;
    }

    private void ChangeAnimationState(string newState)
    {
        // currentState records only the states requested through this method. Play is skipped when
        // the same state is asked for again, such as idle being requested every frame.
        if (currentState == newState) return;

        animator.Play(newState);

        currentState = newState;
    }

}
