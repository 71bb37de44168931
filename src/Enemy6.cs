/*
 * Handles one enemy's health, hurt feedback and death. TakeDamage reduces health, moves the
 * HealthBar slider, and plays the hurt clip and sound. It then restarts a coroutine that shows the
 * floating bar for three seconds and another that resumes the walk clip after 0.5 s when the
 * animal moved and its patrol can move. Die runs once, on the first hit that brings health to zero
 * or below. It disables patrol and physics and deactivates the object after five seconds. An
 * object tagged "SFX" with a SoundEffectsManager must be present at Awake.
 */
using System.Collections;
using UnityEngine;

public class Enemy6 : MonoBehaviour
{   
    public int maxHealth = 100;
    /// <summary>
    /// Starts equal to maxHealth and is not clamped, e.g. 100 minus 45 three times ends at -35.
    /// </summary>
    int currentHealth;
    public AnimalPatrol6 animalPatrol6;
    public Animator animator;
    public HealthBar healthBar;
    public GameObject enemyHealthBar;
    /// <summary>
    /// Stored so a subsequent hit can stop the running timers first.
    /// </summary>
    Coroutine callCoroutine, callCoroutine2;
    /// <summary>
    /// lastPosition is captured on each hit for the moved-since test in WalkAfterHurt.
    /// </summary>
    string currentState; Vector3 lastPosition;
    bool isDead;
    SoundEffectsManager soundEffectsManager;
    const string FROG_HURT = "Frog_Hurt";
    const string FROG_WALK = "Frog_Walk";
    const string FROG_DEAD = "Frog_Dead";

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
        animator.Play(FROG_HURT);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.frogHurt);
        lastPosition = transform.position;
        // Only the latest hit's 0.5 s timer gets to resume the walk clip.
        if (callCoroutine2 != null) { StopCoroutine(callCoroutine2); }
        callCoroutine2 = StartCoroutine(WalkAfterHurt());
        if (callCoroutine != null) 
        { 
            StopCoroutine(callCoroutine); 
        }
        // The three-second window restarts with every hit.
        callCoroutine = StartCoroutine(DeactivateAfterSeconds());

        // isDead stops the death sequence from running a second time.
        if (currentHealth <= 0 && !isDead)
        {
            Die();
            ChangeAnimationState(FROG_DEAD);
        }
    }

    void Die()
    {   
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.frogDie);
        isDead = true;
        GetComponent<AnimalPatrol6>().Disable();
        // Turning off simulation takes the body out of movement and collisions.
        GetComponent<Rigidbody2D>().simulated = false;
        StartCoroutine(DisableAfterSeconds(5f));
    }

    IEnumerator DisableAfterSeconds(float seconds)
    {   
        yield return new WaitForSeconds(seconds);
        // SetActive(false) also cancels coroutines still running here.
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
        if (transform.position != lastPosition && animalPatrol6.canMove) 
        { 
            animator.Play(FROG_WALK);
        }
    }

    void ChangeAnimationState(string newState)
    {
        // Skips Play when asked for the state that is already current.
        if (currentState == newState) { return; }
        animator.Play(newState);
        currentState = newState;
    }
}
