/*
 * Keeps one enemy's health and shows damage feedback. TakeDamage subtracts damage, updates the
 * HealthBar slider, and plays the hurt clip and sound. It restarts a three-second timer that shows
 * the floating health bar and a half-second timer that brings back the walk clip if the animal
 * moved and its patrol can move. At zero health, Die runs once, guarded by the public isDead flag.
 * Die stops the patrol, turns off physics and deactivates the object after five seconds. Awake
 * must find an object tagged "SFX" with a SoundEffectsManager.
 */
using System.Collections;
using UnityEngine;

public class Enemy2 : MonoBehaviour
{   
    public int maxHealth = 100;
    /// <summary>
    /// Starts at maxHealth; repeated hits can drive it below zero, e.g. 100 minus 60 twice gives
    /// -20.
    /// </summary>
    int currentHealth;
    public AnimalPatrol2 animalPatrol2;
    public Animator animator;
    public HealthBar healthBar;
    public GameObject enemyHealthBar;
    /// <summary>
    /// Stored so each new hit can stop the previous timers before starting fresh ones.
    /// </summary>
    Coroutine callCoroutine, callCoroutine2;
    /// <summary>
    /// lastPosition is saved on every hit so WalkAfterHurt can detect whether the animal moved in
    /// the 0.5 s that followed.
    /// </summary>
    string currentState; Vector3 lastPosition;
    /// <summary>
    /// Public field; becomes true in Die and never resets.
    /// </summary>
    public bool isDead;
    SoundEffectsManager soundEffectsManager;
    const string PIG_Hurt = "Pig_Hurt";
    const string PIG_WALK = "Pig_Walk";
    const string PIG_DEAD = "Pig_Dead";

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
        animator.Play(PIG_Hurt);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.pigHurt);
        lastPosition = transform.position;
        // Stopping the old resume timer means only the latest hit decides when walking resumes.
        if (callCoroutine2 != null) { StopCoroutine(callCoroutine2); }
        callCoroutine2 = StartCoroutine(WalkAfterHurt());
        if (callCoroutine != null) 
        { 
            StopCoroutine(callCoroutine); 
        }
        // The bar hides three seconds after the most recent hit, not the first.
        callCoroutine = StartCoroutine(DeactivateAfterSeconds());

        // The !isDead check lets death logic run only on the first hit that brings health to zero
        // or below.
        if (currentHealth <= 0 && !isDead)
        {
            Die();
            ChangeAnimationState(PIG_DEAD);
        }
    }

    void Die()
    {   
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.pigDie);
        isDead = true;
        GetComponent<AnimalPatrol2>().Disable();
        // Removes the body from physics so it stops moving and colliding.
        GetComponent<Rigidbody2D>().simulated = false;
        StartCoroutine(DisableAfterSeconds(5f));
    }

    IEnumerator DisableAfterSeconds(float seconds)
    {   
        yield return new WaitForSeconds(seconds);
        // SetActive(false) also ends any coroutines still pending on this object.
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
        if (transform.position != lastPosition && animalPatrol2.canMove) 
        { 
            animator.Play(PIG_WALK);
        }
    }

    void ChangeAnimationState(string newState)
    {
        // Returns early when the state is unchanged, so the same clip is not replayed.
        if (currentState == newState) { return; }
        animator.Play(newState);
        currentState = newState;
    }
}
