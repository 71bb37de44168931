/*
 * Keeps one enemy's health and drives its hurt and death feedback. TakeDamage subtracts damage,
 * sets the HealthBar slider, and plays the hurt clip and sound. It restarts two coroutines: the
 * floating bar shows for three seconds, and the walk clip returns 0.5 s later if the animal has
 * moved and its patrol allows movement. When health first reaches zero or less, Die stops the
 * patrol and physics and hides the object five seconds later. Awake looks up the
 * SoundEffectsManager on the object tagged "SFX", which must exist.
 */
using System.Collections;
using UnityEngine;

public class Enemy5 : MonoBehaviour
{   
    public int maxHealth = 100;
    /// <summary>
    /// Filled from maxHealth in Start; may go negative, e.g. 100 after 80 and 80 is -60.
    /// </summary>
    int currentHealth;
    public AnimalPatrol5 animalPatrol5;
    public Animator animator;
    public HealthBar healthBar;
    public GameObject enemyHealthBar;
    /// <summary>
    /// Kept so each new hit can cancel the timers from the previous one.
    /// </summary>
    Coroutine callCoroutine, callCoroutine2;
    /// <summary>
    /// lastPosition records where the animal was hit, checked 0.5 s later to decide whether walking
    /// resumes.
    /// </summary>
    string currentState; Vector3 lastPosition;
    bool isDead;
    SoundEffectsManager soundEffectsManager;
    const string BEAR_HURT = "Bear_Hurt";
    const string BEAR_WALK = "Bear_Walk";
    const string BEAR_DEAD = "Bear_Dead";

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
        animator.Play(BEAR_HURT);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.bearHurt);
        lastPosition = transform.position;
        // Cancelling keeps an older resume timer from firing between rapid hits.
        if (callCoroutine2 != null) { StopCoroutine(callCoroutine2); }
        callCoroutine2 = StartCoroutine(WalkAfterHurt());
        if (callCoroutine != null) 
        { 
            StopCoroutine(callCoroutine); 
        }
        // Each hit extends the bar's visibility to three seconds from now.
        callCoroutine = StartCoroutine(DeactivateAfterSeconds());

        // The isDead guard limits death handling to the first lethal hit.
        if (currentHealth <= 0 && !isDead)
        {
            Die();
            ChangeAnimationState(BEAR_DEAD);
        }
    }

    void Die()
    {   
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.bearDie);
        isDead = true;
        GetComponent<AnimalPatrol5>().Disable();
        // With simulation off, the body neither moves nor collides.
        GetComponent<Rigidbody2D>().simulated = false;
        StartCoroutine(DisableAfterSeconds(5f));
    }

    IEnumerator DisableAfterSeconds(float seconds)
    {   
        yield return new WaitForSeconds(seconds);
        // Deactivating here also ends any remaining coroutines on this object.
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
        if (transform.position != lastPosition && animalPatrol5.canMove) 
        { 
            animator.Play(BEAR_WALK);
        }
    }

    void ChangeAnimationState(string newState)
    {
        // Returns without replaying when the state has not changed.
        if (currentState == newState) { return; }
        animator.Play(newState);
        currentState = newState;
    }
}
