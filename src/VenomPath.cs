/*
 * Moves a venom projectile toward target at speed units per second. It is removed when it arrives
 * or when it touches the player, whom it damages by 10.
 */
using UnityEngine;

public class VenomPath : MonoBehaviour
{
    public float speed;
    public Transform target;
    public CharacterHealth characterHealth;

    void Start()
    {

    }

    void Update()
    {
        float step = speed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target.position, step);

        // MoveTowards lands exactly on the target's position, so this equality test passes on
        // arrival.
        if (transform.position == target.position)
        {
            Destroy(this.gameObject);
        }
    }

    //  Damage the player on contact
    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            characterHealth.TakeDamage(10);
            Destroy(this.gameObject);
        }
    }
}
