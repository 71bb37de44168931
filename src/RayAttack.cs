/*
 * Lets an enemy fire a short laser at the player. Every 1.5 s it checks which way the object moved
 * during the last frame and casts a 4-unit ray in that direction, and a hit on the player starts
 * RayMechanism. The coroutine halts the patrol component, shows the xRay object briefly with a
 * sound, and then resumes patrol.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RayAttack : MonoBehaviour
{
    private float interval = 1.5f;
    public bool canLaser = true;
    public Transform rayDetection;
    public GameObject xRay;
    public AnimalPatrol2 animalPatrol2;
    public Animator animator;
    private string currentState;
    private SoundEffectsManager soundEffectsManager;
    public Coroutine callCoroutine;
    private Vector3 lastPosition;
    private float timer;
    private const string PIG_IDLE = "Pig_Idle";
    private const string PIG_Walk = "Pig_Walk";
    private void Awake()
    {
        soundEffectsManager = GameObject.FindGameObjectWithTag("SFX").GetComponent<SoundEffectsManager>();
    }
    private void Start()
    {
        lastPosition = transform.position;
    }
    private void Update()
    {
        Vector3 currentPosition = transform.position;

        timer += Time.deltaTime;

        if (timer >= interval)
        {
            timer = 0;

            // lastPosition is refreshed every frame, so the direction comes from the latest
            // frame's movement. With no x movement, no ray is cast.
            if (currentPosition.x - lastPosition.x < 0)
            {
                PerformRaycast2();
            }
            else if (currentPosition.x - lastPosition.x > 0)
            {
                PerformRaycast();
            }
        }
        lastPosition = currentPosition;
    }

    private void PerformRaycast()
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(rayDetection.position, Vector2.right, 4f);
        foreach (RaycastHit2D hit in hits)
        {
            // RaycastAll returns every collider along the ray, so the player is found even behind
            // other colliders.
            if (hit.collider.CompareTag("Player") && canLaser)
            {
                Debug.LogError(1);
                callCoroutine = StartCoroutine(RayMechanism());
            }
        }
    }

    private void PerformRaycast2()
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(rayDetection.position, Vector2.left, 4f);

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.CompareTag("Player") && canLaser)
            {
                Debug.LogError(1);
                callCoroutine = StartCoroutine(RayMechanism());
            }
        }
    }

    private IEnumerator RayMechanism()
    {
        animalPatrol2.enabled = false;
        ChangeAnimationState(PIG_IDLE);
        yield return new WaitForSeconds(1f);
        // After the 1 s wind-up, the laser fires only if Enemy2 is not dead. Otherwise the
        // coroutine ends with patrol still turned off.
        if (!GetComponent<Enemy2>().isDead)
        {
            xRay.SetActive(true);
            SoundEffectsManager.instance.PlaySFX(soundEffectsManager.laserShooting);
            // The xRay object stays active for 0.1 s, and its trigger can reach the player only
            // during that window.
            yield return new WaitForSeconds(0.1f);
            xRay.SetActive(false);
            animalPatrol2.enabled = true;
            ChangeAnimationState(PIG_Walk);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Only the rightward ray is drawn in the editor, although casts also go left.
        Gizmos.DrawRay(rayDetection.position, Vector2.right * 4f);
    }

    private void ChangeAnimationState(string newState)
    {
        if (currentState == newState) return;

        animator.Play(newState);

        currentState = newState;
    }
}
