/*
 * Every frame, casts a 400-unit ray to the right from detectionPoint. When the first collider it
 * meets is tagged Player, the script deals 100 damage to the character and turns off its physics.
 */
using UnityEngine;

public class FallDetection : MonoBehaviour
{
    public Transform detectionPoint;
    public GameObject character;

    void Update()
    {
        PerformRaycast();
    }

    void PerformRaycast()
    {
        // Only the nearest collider counts, so any other collider on the ray in front of the
        // player blocks detection.
        RaycastHit2D hit = Physics2D.Raycast(detectionPoint.position, Vector2.right, 400f);
        if (hit.collider != null && hit.collider.CompareTag("Player")) 
        {
            character.GetComponent<CharacterHealth>().TakeDamage(100);
            // With physics off the body stays on the ray, so this branch keeps running on later
            // frames.
            character.GetComponent<Rigidbody2D>().simulated = false;
        }
    }
    
    void OnDrawGizmos()
    {   
        Gizmos.color = Color.green;
        Gizmos.DrawRay(detectionPoint.position, Vector2.right * 400f);
    }
}
