/*
 * Lets an enemy spit venom at the player. Every 1.5 s Update checks which way the object moved in
 * the last frame and casts a 4-unit ray that way. A hit on the player starts RayMechanism, which
 * stops the patrol component, starts SpawnItems, and resumes patrol after 3 s. SpawnItems clones
 * the venom object at instantiatePoint a set number of times with a set gap between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VenomAttack : MonoBehaviour
{
    private float interval = 1.5f;
    public bool canLaser = true;
    public Transform rayDetection;
    public Transform instantiatePoint;
    public GameObject venom;
    public AnimalPatrol4 animalPatrol4;
    public Animator animator;
    private string currentState;
    public Coroutine callCoroutine;
    public Coroutine riseCoroutine;

    private int numberOfVenoms;
    private float spawnInterval;

    private Vector3 lastPosition;
    private float timer;
    private const string SNAKE_IDLE = "Snake_Idle";
    private const string SNAKE_Walk = "Snake_Walk";
    private void Start()
    {
        lastPosition = transform.position;
        // With 4 venoms 0.5 s apart, the clones appear at 0, 0.5, 1 and 1.5 s, all inside the 3 s
        // pause.
        numberOfVenoms = 4; // Adjust the number of venoms as needed.
        spawnInterval = 0.5f; // Adjust the spawn interval as needed.
    }
    private void Update()
    {
        Vector3 currentPosition = transform.position;

        timer += Time.deltaTime;

        if (timer >= interval)
        {
            timer = 0;

            // The direction comes from the change since the previous frame. No x movement means no
            // ray.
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
            // Each Player collider in the cast starts its own coroutine while canLaser is true.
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
        animalPatrol4.enabled = false;
        ChangeAnimationState(SNAKE_IDLE);
        riseCoroutine = StartCoroutine(SpawnItems());
        // Patrol resumes after 3 s whether or not SpawnItems has finished. With the values set in
        // Start, the last clone appears at 1.5 s.
        yield return new WaitForSeconds(3f);
        animalPatrol4.enabled = true;
        ChangeAnimationState(SNAKE_Walk);
       
    }

    IEnumerator SpawnItems()
    {
        for (int i = 0; i < numberOfVenoms; i++)
        {
            InstantiateVenom();
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    void InstantiateVenom()
    {
        GameObject venomInstance = Instantiate(venom, instantiatePoint.position, Quaternion.identity);

        // The clone is activated explicitly, so the venom template can stay inactive in the scene
        // and still produce active copies.
        venomInstance.SetActive(true);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Only the rightward ray is shown in the editor.
        Gizmos.DrawRay(rayDetection.position, Vector2.right * 4f);
    }

    private void ChangeAnimationState(string newState)
    {
        if (currentState == newState) return;

        animator.Play(newState);

        currentState = newState;
    }
}
