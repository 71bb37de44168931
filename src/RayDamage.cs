/*
 * Deals 30 damage to the referenced CharacterHealth each time a Player-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class RayDamage : MonoBehaviour
{
    public CharacterHealth characterHealth;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            characterHealth.TakeDamage(30);
        }
    }
}
