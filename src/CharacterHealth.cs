/*
 * Tracks the player's health, shows it on a HealthBar and handles death. TakeDamage subtracts the
 * damage, updates the bar and plays a hurt sound on every call. On the first drop to zero or
 * below, it sets isDead, calls gameManager.GameOver and then Die. Die plays the dead animation and
 * disables the PlayerController, and half a second later it stops physics simulation on player's
 * Rigidbody2D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterHealth : MonoBehaviour
{
    public GameObject player;
    public int maxHealth = 100;
    /// <summary>
    /// Set to maxHealth in Start and never clamped, so 10 health taking 25 damage becomes -15, and
    /// the bar receives -15.
    /// </summary>
    private int currentHealth;
    public HealthBar healthBar;

    /// <summary>
    /// Keeps GameOver and Die to a single run when hits keep arriving after death.
    /// </summary>
    public bool isDead;

    private string currentState;
    public Animator animator;

    public GameManager gameManager;

    private SoundEffectsManager soundEffectsManager;

    // Animation States - Alex
    const string ALEX_DEAD = "Alex_Dead";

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

        // Plays on every hit, including fatal ones and hits taken after death.
        SoundEffectsManager.instance.PlaySFX(soundEffectsManager.alexHurt);

        if (currentHealth <= 0 && !isDead)
        {
            isDead = true;
            gameManager.GameOver();
            Die();
        }
    }

    public void Die()
    {
        // Physics keeps running for 0.5 s, then simulated = false takes the body out of the
        // simulation, so it stops falling and colliding.
        StartCoroutine(DisableAfterSeconds());
        ChangeAnimationState(ALEX_DEAD);
        GetComponent<PlayerController>().Disable();
    }

    IEnumerator DisableAfterSeconds()
    {
        yield return new WaitForSeconds(0.5f);
        player.GetComponent<Rigidbody2D>().simulated = false;
    }

    private void ChangeAnimationState(string newState)
    {
        if (currentState == newState)
        {
            return;
        }

        animator.Play(newState);
        currentState = newState;
    }
}
