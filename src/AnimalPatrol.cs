/*
 * Drives a cow that walks back and forth and attacks a player who stays near it. Update moves the
 * cow along its local right. It turns the cow around whenever an upward ray from
 * checkPointDetection crosses a collider tagged Invisible, and it deals damage on a cooldown while
 * canMove is false. The trigger callbacks set canMove: entering starts a requiredTime wait that
 * stops the cow if the player is still inside, and leaving starts a goTime wait that lets it walk
 * again. Animation changes go through ChangeAnimationState, except the repeated attack clip in
 * Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimalPatrol : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Current facing, flipped by each Invisible hit; Start sets it to true, which matches zero
    /// rotation.
    /// </summary>
    private bool moveRight;
    public Transform checkPointDetection;

    /// <summary>
    /// Seconds the player must stay inside the trigger before the cow stops to attack.
    /// </summary>
    public float requiredTime = 0.5f;
    /// <summary>
    /// Seconds after the player leaves before the cow may walk again.
    /// </summary>
    public float goTime = 0.5f; // Adjust this value as needed
    public Transform attackPoint;
    public float attackRange;
    public int attackDamage; // The amount of damage dealt to the player
    public LayerMask playerLayers;
    /// <summary>
    /// Attacks per second: the cooldown is 1 / attackRate, so the default 2 gives one hit every 0.5
    /// s, and 0 would push nextAttack to infinity.
    /// </summary>
    public float attackRate = 2f;
    public GameObject Checkpoint1;
    public GameObject Checkpoint2;

    public Animator animator;

    /// <summary>
    /// Last state sent through ChangeAnimationState, used to skip replaying the same state.
    /// </summary>
    private string currentState;

    /// <summary>
    /// True while walking and false while standing to attack; the trigger coroutines switch it.
    /// </summary>
    public bool canMove;
    private bool isInsideTrigger;
    /// <summary>
    /// Pending resume-walking coroutine, cancelled when the player comes back before goTime has
    /// passed.
    /// </summary>
    Coroutine callCoroutine;
    /// <summary>
    /// Pending stop-and-attack check, cancelled when the player leaves before requiredTime has
    /// passed.
    /// </summary>
    Coroutine stayCoroutine;

    /// <summary>
    /// Time.time from which the next hit is allowed; it starts at 0, so the first check after
    /// stopping can attack at once.
    /// </summary>
    private float nextAttack;

    // Animation States - Cow
    const string COW_IDLE = "Cow_Idle";
    const string COW_WALK = "Cow_Walk";
    const string COW_ATTACK = "Cow_Attack";

    void Start()
    {
        moveRight = true;
        canMove = true;
        isInsideTrigger = false;
    }

    void Attack()
    {
        // Detect enemies in range of attack
        Collider2D[] hitPlayers = Physics2D.OverlapCircleAll(attackPoint.position, attackRange, playerLayers);

        foreach (Collider2D player in hitPlayers)
        {
            // Each collider in the circle gets its own call, so a player with two colliders inside
            // attackRange takes attackDamage twice per attack.
            player.GetComponent<CharacterHealth>().TakeDamage(attackDamage);
        }
    }

    void Update()
    {
        if (canMove)
        {
            // Translate works in local space by default, so after the 180-degree yaw the same
            // positive x step moves the cow left; the factor 3 means speed 1 gives 3 units per
            // second.
            transform.Translate(Vector2.right * speed * 3 *Time.deltaTime);
            ChangeAnimationState(COW_WALK);
        }

        // Collects every collider along a 10-unit ray pointing straight up, not only the first one
        // hit.
        RaycastHit2D[] _hits = Physics2D.RaycastAll(checkPointDetection.position, Vector2.up, 10);
        foreach (RaycastHit2D hit in _hits)
        {
            // Each tagged hit toggles the facing once, so the direction flips once per Invisible
            // collider crossed in this frame.
            if (hit.collider.CompareTag("Invisible"))
            {
                if (moveRight)
                {
                    // A yaw of -180 mirrors the sprite and reverses the local right axis that
                    // Translate uses.
                    transform.eulerAngles = new Vector3(0, -180, 0);
                    moveRight = false;
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    moveRight = true;
                }
            }
        }
        
        // Hits only while stopped and after the cooldown; for example, with attackRate 2, an
        // attack at Time.time 10 sets nextAttack to 10.5.
        if (canMove == false && Time.time >= nextAttack)
        {
            Attack();
            // Calls the Animator directly because ChangeAnimationState would return early, since
            // CheckTimeInsideTrigger already left currentState at the attack state.
            animator.Play(COW_ATTACK);
            nextAttack = Time.time + 1f / attackRate;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // Keeps a player who steps out and back in within goTime from letting the cow resume
            // walking.
            if (callCoroutine != null)
            {
                StopCoroutine(callCoroutine);
            }

            isInsideTrigger = true;
            stayCoroutine = StartCoroutine(CheckTimeInsideTrigger());
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isInsideTrigger = false;
            // Stopping the timer means a short visit never halts the cow; for example, entering
            // and leaving after 0.3 s with the default 0.5 leaves canMove true.
            if (stayCoroutine != null)
            {
                StopCoroutine(stayCoroutine);
            }

            // The cow walks again goTime seconds after the player leaves, unless a new entry
            // cancels this first.
            callCoroutine = StartCoroutine(ActAfterSeconds());
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green; //color the ray in the
        // Draws the same 10-unit upward ray that Update casts, so the editor shows where turn
        // markers are detected.
        Gizmos.DrawRay(checkPointDetection.position, Vector2.up * 10); //drawn shooting up
    }

    private void ChangeAnimationState(string newState)
    {
        // Returning on an unchanged state keeps the per-frame walk request from restarting the
        // clip.
        if (currentState == newState)
        {
            return;
        }

        animator.Play(newState);
        currentState = newState;
    }

    IEnumerator CheckTimeInsideTrigger()
    {
        yield return new WaitForSeconds(requiredTime);

        // Acts only if no exit has cleared the flag during the wait.
        if (isInsideTrigger)
        {
            canMove = false;
            ChangeAnimationState(COW_ATTACK);
        }
    }

    IEnumerator ActAfterSeconds()
    {
        yield return new WaitForSeconds(goTime);
        // Sets canMove unconditionally once the wait ends; a new entry is what stops it.
        canMove = true;
    }

    void OnDrawGizmosSelected()
    {
        // Avoids using an unassigned attackPoint when the editor draws gizmos.
        if (attackPoint == null)
        {
            return;
        }

        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }

    public void Disable()
    {
        // Stops Update, so the animal no longer moves, turns or attacks; coroutines it has already
        // started are not stopped by disabling the component.
        this.enabled = false;
    }
}
