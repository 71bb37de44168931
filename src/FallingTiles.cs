/*
 * Keeps a tile in place until a Player enters its trigger. The tile then switches to a Dynamic
 * body so gravity pulls it down, and it is destroyed three seconds later.
 */
using UnityEngine;

public class FallingTiles : MonoBehaviour
{   
    Rigidbody2D rb;

    void Start()
    {      
        rb = GetComponent<Rigidbody2D>();
    }
    
    void OnTriggerEnter2D(Collider2D other)
    {   
        if (other.CompareTag("Player"))
        {   
            rb.bodyType = RigidbodyType2D.Dynamic;
            Destroy(gameObject, 3f);
        }
    }
}
