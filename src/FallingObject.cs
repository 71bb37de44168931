/*
 * Drops copies of a template object onto the player. Every interval seconds it casts a 12-unit ray
 * downward from detectionPoint. When the first collider below is tagged Player, it spawns a steel
 * copy at instantiatePoint and destroys that copy after 2.5 s.
 */
using UnityEngine;

public class FallingObject : MonoBehaviour
{   
    public Transform instantiatePoint, detectionPoint;
    public GameObject steel;
    public float interval = 0.3f;
    float timer;

    void Update()
    {   
        timer += Time.deltaTime;
        // Limits raycasts and spawns to one per interval, e.g. at 0.3 s a player who stays under
        // the point gets about three drops per second.
        if (timer >= interval)
        {   
            timer = 0f;
            PerformRaycast();
        }
    }

    void PerformRaycast()
    {
        RaycastHit2D hit = Physics2D.Raycast(detectionPoint.position, Vector2.down, 12f);
        if (hit.collider != null && hit.collider.CompareTag("Player")) 
        {
            GameObject newSteel = Instantiate(steel, instantiatePoint.position, Quaternion.identity);
            // Activating the copy lets the template be kept inactive in the scene while its clones
            // still appear.
            newSteel.SetActive(true);
            Destroy(newSteel, 2.5f);
        }
    }
    
    void OnDrawGizmos()
    {   
        Gizmos.color = Color.red;
        Gizmos.DrawRay(detectionPoint.position, Vector2.down * 12f);
    }
}
