/*
 * Every frame, casts a 400-unit ray to the left from detectionPoint. If the first collider hit is
 * tagged Player, the script applies 100 damage to the character and stops its physics simulation.
 */
using UnityEngine;

public class FallDetection2 : MonoBehaviour
{
    public Transform detectionPoint;
    public GameObject character;

    void Update()
    {
        PerformRaycast();
    }

    void PerformRaycast()
    {
        // Only the first collider along the ray is tested, so anything nearer than the player
        // hides it.
        RaycastHit2D hit = Physics2D.Raycast(detectionPoint.position, Vector2.left, 400f);
        if (hit.collider != null && hit.collider.CompareTag("Player")) 
        {
            character.GetComponent<CharacterHealth>().TakeDamage(100);
            // The frozen body stays on the ray, so the hit repeats on the following frames.
            character.GetComponent<Rigidbody2D>().simulated = false;
        }
    }
    
    void OnDrawGizmos()
    {   
        Gizmos.color = Color.green;
        Gizmos.DrawRay(detectionPoint.position, Vector2.left * 400f);
    }
}
