/*
 * Makes a dropped object hurt the player only until it has done its job: the first Player contact
 * deals 15 damage, and any Platform contact also spends it. Platform contacts play a metal impact
 * sound, limited by a timer that counts up each frame.
 */
using UnityEngine;

public class FallDamage : MonoBehaviour
{
    public CharacterHealth characterHealth;
    bool hasDamaged = false;
    float interval = 0.1f, timer;
    SoundEffectsManager soundEffectsManager;

    void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }

    void Start()
    {
        hasDamaged = false;
    }

    void Update()
    {
        timer += Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D other)
    {   
        // Because hasDamaged is never reset, the object no longer hurts the player after hitting
        // the player or landing on a platform.
        if (other.CompareTag("Player") && !hasDamaged)
        {
            characterHealth.TakeDamage(15);
            hasDamaged = true;
        }
        else if (other.CompareTag("Platform"))
        {
            hasDamaged = true;
            // Throttles the sound: contacts less than 0.1 s after the last sound, or within 0.1 s
            // of start, play nothing.
            if (timer >= interval)
            {
                timer = 0f;
                SoundEffectsManager.instance.PlaySFX(soundEffectsManager.metalHit);
            }
        }
    }
}
