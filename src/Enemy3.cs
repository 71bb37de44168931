/*
 * Manages one enemy's health, hurt feedback and death. A call to TakeDamage reduces health,
 * refreshes the HealthBar slider, and plays the hurt clip and sound. It then restarts two
 * coroutines: one shows the floating bar for three seconds, and the other resumes the walk clip
 * 0.5 s later when the animal has moved and its patrol permits movement. The first time health
 * drops to zero or below, Die disables the patrol and physics and deactivates the object after
 * five seconds. The "SFX"-tagged object with a SoundEffectsManager must exist when Awake runs.
 */
using System.Collections;
using UnityEngine;

public class Enemy3 : MonoBehaviour
{   
    public int maxHealth = 100;
    /// <summary>
    /// Initialised to maxHealth in Start and never clamped, e.g. 100 after hits of 50, 30 and 30
    /// becomes -10.
    /// </summary>
    int currentHealth;
    public AnimalPatrol3 animalPatrol3;
    public Animator animator;
    public HealthBar healthBar;
    public GameObject enemyHealthBar;
    /// <summary>
    /// Remembered so a later hit can cancel the earlier timers before they act.
    /// </summary>
    Coroutine callCoroutine, callCoroutine2;
    /// <summary>
    /// lastPosition holds the position at the latest hit, for the moved-since check in
    /// WalkAfterHurt.
    /// </summary>
    string currentState; Vector3 lastPosition;
    bool isDead;
    SoundEffectsManager soundEffectsManager;
    const string SHEEP_Hurt = "Sheep_Hurt";
    const string SHEEP_WALK = "Sheep_Walk";
    const string SHEEP_DEAD = "Sheep_Dead";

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
        animator.Play(SHEEP_Hurt);
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.sheepHurt);
        lastPosition = transform.position;
        // Cancelling first ensures a stale resume timer cannot switch to walking mid-hurt after a
        // newer hit.
        if (callCoroutine2 != null) { StopCoroutine(callCoroutine2); }
        callCoroutine2 = StartCoroutine(WalkAfterHurt());
        if (callCoroutine != null) 
        { 
            StopCoroutine(callCoroutine); 
        }
        // Restarts the visibility window, so the bar stays shown three seconds past the last hit.
        callCoroutine = StartCoroutine(DeactivateAfterSeconds());

        // isDead makes this branch fire only once even when further hits arrive.
        if (currentHealth <= 0 && !isDead)
        {
            Die();
            ChangeAnimationState(SHEEP_DEAD);
        }
    }

    void Die()
    {   
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.sheepDie);
        isDead = true;
        GetComponent<AnimalPatrol3>().Disable();
        // Turning off simulation freezes the body and removes it from collisions.
        GetComponent<Rigidbody2D>().simulated = false;
        StartCoroutine(DisableAfterSeconds(5f));
    }

    IEnumerator DisableAfterSeconds(float seconds)
    {   
        yield return new WaitForSeconds(seconds);
        // Deactivation also halts any still-running coroutines on this object.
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
        if (transform.position != lastPosition && animalPatrol3.canMove) 
        { 
            animator.Play(SHEEP_WALK);
        }
    }

    void ChangeAnimationState(string newState)
    {
        // Avoids restarting a clip that is already the current state.
        if (currentState == newState) { return; }
        animator.Play(newState);
        currentState = newState;
    }
}
