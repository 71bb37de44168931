/*
 * Opens a recurring window in which touching this object holds the player still for two seconds. A
 * coroutine started in Start loops forever. It turns triggerCollider and treeLight on for interval
 * seconds, then off for the same time, and resets hasTriggered at the start of each open phase.
 * The first Player contact in an open phase plays the branch sound and runs FreeAfterSeconds. That
 * coroutine disables the character's PlayerController, waits two seconds and enables it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CageMagic : MonoBehaviour
{
    public Collider2D triggerCollider; // Reference to the 2D collider component
    public GameObject character;
    private string currentState;
    public Animator animator;
    public GameObject treeLight;

    // Animation States - Alex
    const string ALEX_IDLE = "Alex_Idle";

    /// <summary>
    /// Limits the effect to one contact per open phase; DetectCollisionsPeriodically clears it each
    /// cycle.
    /// </summary>
    private bool hasTriggered;
    private SoundEffectsManager soundEffectsManager;

    void Awake()
    {
        // Used only to read the clip field; playback goes through the static
        // SoundEffectsManager.instance.
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
        
    }

    void Start()
    {
        // With interval 5, the trigger is on for 5 s and then off for 5 s, a 10 s cycle.
        StartCoroutine(DetectCollisionsPeriodically(5)); // Adjust the interval as needed
        // The coroutine has already run to its first yield, so hasTriggered is false here either
        // way.
        hasTriggered = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // You can perform actions when a collision is detected
        if (other.CompareTag("Player") && !hasTriggered)
        {
            SoundEffectsManager.instance.PlaySFX(soundEffectsManager.treeBranch);
            StartCoroutine(FreeAfterSeconds());
            hasTriggered = true;
        }
    }

    IEnumerator DetectCollisionsPeriodically(float interval)
    {
        while (true)
        {
            triggerCollider.enabled = true;
            treeLight.SetActive(true);
            // Each open phase allows one new catch, even if the previous phase already caught the
            // player.
            hasTriggered = false;
            
            yield return new WaitForSeconds(interval);
            
            // With the collider off, no OnTriggerEnter2D calls arrive during the closed phase.
            triggerCollider.enabled = false;
            treeLight.SetActive(false);
            
            yield return new WaitForSeconds(interval);
        }
    }

    IEnumerator FreeAfterSeconds()
    {
        // Input is cut for the whole 2-second wait, even if the open phase ends meanwhile.
        character.GetComponent<PlayerController>().enabled = false;
        ChangeAnimationState(ALEX_IDLE);
        yield return new WaitForSeconds(2);
        character.GetComponent<PlayerController>().enabled = true;
        ChangeAnimationState(ALEX_IDLE);
    }

    private void ChangeAnimationState(string newState)
    {
        // Only the idle state is ever passed here, so after the first call every later one returns
        // early.
        if (currentState == newState)
        {
            return;
        }

        animator.Play(newState);
        currentState = newState;
    }
}
