/*
 * Works once: the first entry by any collider plays the button sound and starts trick moving
 * toward destination. Update then advances it at speed units per second until it reaches
 * destination.
 */
using UnityEngine;

public class Trigger2 : MonoBehaviour
{
    public Transform trick;
    public Transform destination;
    public float speed;
    private bool shouldMove;
    private bool hasTriggered = false; // Flag to track whether the trigger has occurred once

    private SoundEffectsManager soundEffectsManager;

    private void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!hasTriggered)
        {
            shouldMove = true;
            SoundEffectsManager.instance.PlaySFX(soundEffectsManager.buttonPress);
            hasTriggered = true;
        }
    }

    private void Update()
    {
        if (shouldMove)
        {
            // The step is speed times frame time, so speed 6 at 30 fps moves 0.2 per frame.
            // Because MoveTowards lands exactly on the target, the equality check ends the motion.
            trick.position = Vector3.MoveTowards(trick.position, destination.position, speed * Time.deltaTime);
            if (trick.position == destination.position)
            {
                shouldMove = false;
            }
        }
    }
}
