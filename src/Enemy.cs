/*
 * Tracks one enemy's health, gives hurt feedback and handles its death. TakeDamage lowers health,
 * moves the HealthBar slider, and plays the hurt clip and sound. It also restarts two timers: one
 * shows the floating health bar for three seconds, and the other brings back the walk clip after
 * half a second if the animal has moved and its patrol still allows movement. When health reaches
 * zero, Die runs once: it stops the patrol and physics, then hides the object five seconds later.
 * Awake needs an object tagged "SFX" that carries a SoundEffectsManager.
 */
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour
{   
    public int maxHealth = 100;
    /// <summary>
    /// Set from maxHealth in Start and can go below zero, e.g. 100 after hits of 40, 40 and 40 ends
    /// at -20; the Slider clamps what it shows.
    /// </summary>
    int currentHealth;
    public AnimalPatrol animalPatrol;
    public Animator animator;
    public HealthBar healthBar;
    public GameObject enemyHealthBar;
    /// <summary>
    /// Handles of the running health-bar and walk-resume coroutines, kept so a new hit can stop the
    /// older timer before it hides the bar early.
    /// </summary>
    Coroutine callCoroutine, callCoroutine2;
    /// <summary>
    /// lastPosition is where the animal stood at the latest hit; WalkAfterHurt compares against it
    /// to tell whether it has moved since.
    /// </summary>
    string currentState; Vector3 lastPosition;
    bool isDead;
    SoundEffectsManager soundEffectsManager;
    const string COW_Hurt = "Cow_Hurt";
    const string COW_WALK = "Cow_Walk";
    const string COW_DEAD = "Cow_Dead";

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
        animator.Play(COW_Hurt);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.cowHurt);
        lastPosition = transform.position;
        // Restarting here means rapid hits only resume walking 0.5 s after the last one.
        if (callCoroutine2 != null) { StopCoroutine(callCoroutine2); }
        callCoroutine2 = StartCoroutine(WalkAfterHurt());
        if (callCoroutine != null) 
        { 
            StopCoroutine(callCoroutine); 
        }
        // Each hit resets the three-second window, so the bar stays visible while hits keep
        // coming.
        callCoroutine = StartCoroutine(DeactivateAfterSeconds());

        // isDead keeps Die from running again when an already dead enemy takes more damage.
        if (currentHealth <= 0 && !isDead)
        {
            Die();
            ChangeAnimationState(COW_DEAD);
        }
    }

    void Die()
    {   
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.cowDie);
        isDead = true;
        GetComponent<AnimalPatrol>().Disable();
        // With simulation off, the body stops moving and no longer takes part in collisions.
        GetComponent<Rigidbody2D>().simulated = false;
        StartCoroutine(DisableAfterSeconds(5f));
    }

    IEnumerator DisableAfterSeconds(float seconds)
    {   
        yield return new WaitForSeconds(seconds);
        // Deactivating the object also stops any coroutines still running on it.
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
        if (transform.position != lastPosition && animalPatrol.canMove) 
        { 
            animator.Play(COW_WALK);
        }
    }

    void ChangeAnimationState(string newState)
    {
        // Skips Play when the state is already current, so the clip is not restarted.
        if (currentState == newState) { return; }
        animator.Play(newState);
        currentState = newState;
    }
}
