/*
 * Moves trick to destination and back whenever the player enters, playing the button sound at the
 * start of a trip. Unlike Trigger4 there is no Stay callback, so the player must enter again to
 * start a new trip.
 */
using UnityEngine;

public class Trigger5 : MonoBehaviour
{
    public Transform trick;
    public Transform destination;
    public float speed;
    private bool shouldMove;
    private bool shouldReturn;
    private bool hasTriggered = false; // Flag to track whether the trigger has occurred once
    private Vector3 initialPoint;
    private SoundEffectsManager soundEffectsManager;

    private void Start()
    {
        initialPoint = trick.position;   
    }
    private void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // shouldMove is set on every entry. An entry during the return leg does not reverse
            // the motion, because shouldReturn stays true until trick is back at the start.
            shouldMove = true;
            // Only play the sound effect if it hasn't been played already
            if (!hasTriggered)
            {
                SoundEffectsManager.instance.PlaySFX(soundEffectsManager.buttonPress);
                hasTriggered = true;
            }
        }
    }

    private void Update()
    {
        if (shouldMove)
        {
            if (!shouldReturn)
            {
                trick.position = Vector3.MoveTowards(trick.position, destination.position, speed * Time.deltaTime);
            }

            if (trick.position == destination.position)
            {
                shouldReturn = true;
                // Clearing hasTriggered at destination lets an entry during the return leg play
                // the sound again.
                hasTriggered = false;
            }

            if (shouldReturn)
            {
                trick.position = Vector3.MoveTowards(trick.position, initialPoint, speed * Time.deltaTime);
            }

            if (trick.position == initialPoint)
            {
                shouldMove = false;
                shouldReturn = false;
                hasTriggered = false;
            }
        }
    }
}
