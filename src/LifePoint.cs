/*
 * Pickup that heals the player by healAmount on trigger contact, then removes itself.
 */
using UnityEngine;

public class LifePoint : MonoBehaviour
{
    public float healAmount;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().Heal(healAmount);
            Destroy(gameObject);
        }
    }


}
