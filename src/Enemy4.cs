/*
 * Tracks one enemy's health, shows hurt feedback and handles death, which also stops the enemy's
 * VenomAttack. TakeDamage lowers health, updates the HealthBar slider, and plays the hurt clip. It
 * restarts a three-second coroutine that shows the floating bar and a half-second coroutine that
 * resumes the walk clip if the animal moved and its patrol can move. At zero health, Die runs
 * once: it plays the death sound, halts venom coroutines, disables patrol and physics, and
 * deactivates the object after five seconds. Awake requires an "SFX"-tagged object with a
 * SoundEffectsManager.
 */
using System.Collections;
using UnityEngine;

public class Enemy4 : MonoBehaviour
{   
    public int maxHealth = 100;
    /// <summary>
    /// Begins at maxHealth; can fall below zero, e.g. 100 minus 70 twice gives -40.
    /// </summary>
    int currentHealth;
    public AnimalPatrol4 animalPatrol4;
    public Animator animator;
    public VenomAttack venomAttack;
    public HealthBar healthBar;
    public GameObject enemyHealthBar;
    /// <summary>
    /// Kept so the next hit can stop these timers before starting new ones.
    /// </summary>
    Coroutine callCoroutine, callCoroutine2;
    /// <summary>
    /// lastPosition is the position at the latest hit, used by WalkAfterHurt to see whether the
    /// animal has moved.
    /// </summary>
    string currentState; Vector3 lastPosition;
    bool isDead;
    SoundEffectsManager soundEffectsManager;
    const string SNAKE_HURT = "Snake_Hurt";
    const string SNAKE_WALK = "Snake_Walk";
    const string SNAKE_DEAD = "Snake_Dead";

    void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }

    void Start()
    {   
        currentHealth = maxHealth;
        healthBar.SetMaxHealth(maxHealth);
    }

    public void TakeDamage(int damage)
    {   
        currentHealth -= damage;
        healthBar.SetHealth(currentHealth);
        animator.Play(SNAKE_HURT);
        lastPosition = transform.position;
        // Only the most recent hit's timer can resume walking.
        if (callCoroutine2 != null) { StopCoroutine(callCoroutine2); }
        callCoroutine2 = StartCoroutine(WalkAfterHurt());
        if (callCoroutine != null) 
        { 
            StopCoroutine(callCoroutine); 
        }
        // Resets the three-second display window on every hit.
        callCoroutine = StartCoroutine(DeactivateAfterSeconds());

        // isDead keeps the death sequence from repeating on later hits.
        if (currentHealth <= 0 && !isDead)
        {
            Die();
            ChangeAnimationState(SNAKE_DEAD);
        }
    }

    void Die()
    {   
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.snakeDie);
        isDead = true;
        // VenomAttack's coroutines are stopped only when both of these handles are set;
        // StopAllCoroutines ends every coroutine on that component.
        if (venomAttack.riseCoroutine != null && venomAttack.callCoroutine != null)
        {
            venomAttack.StopAllCoroutines();
        }
        GetComponent<AnimalPatrol4>().Disable();
        // Disabling simulation stops movement and collisions for the body.
        GetComponent<Rigidbody2D>().simulated = false;
        StartCoroutine(DisableAfterSeconds(5f));
    }

    IEnumerator DisableAfterSeconds(float seconds)
    {   
        yield return new WaitForSeconds(seconds);
        // SetActive(false) also stops coroutines still running on this object.
        gameObject.SetActive(false);
        enabled = false;
    }

    IEnumerator DeactivateAfterSeconds()
    {
        enemyHealthBar.SetActive(true);
        yield return new WaitForSeconds(3f);
        enemyHealthBar.SetActive(false);
    }

    IEnumerator WalkAfterHurt()
    {
        yield return new WaitForSeconds(0.5f);
        if (transform.position != lastPosition && animalPatrol4.canMove) 
        { 
            animator.Play(SNAKE_WALK);
        }
    }

    void ChangeAnimationState(string newState)
    {
        // Leaves the animator alone when the requested state is already playing.
        if (currentState == newState) { return; }
        animator.Play(newState);
        currentState = newState;
    }
}
