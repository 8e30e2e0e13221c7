/*
 * Enemy projectile that flies straight along its own up axis at bulletSpd. It damages the Player
 * on contact and disappears after five seconds or on touching an Obstacle.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float bulletSpd;
    public float bulletDamage;
    private Rigidbody2D rb;

    private void Start()
    {
        DestroyObjectDelayed();
        rb = GetComponent<Rigidbody2D>();
        // Velocity is set directly rather than through a force, so the speed is exactly bulletSpd
        // whatever the body's mass.
        rb.velocity = transform.up * bulletSpd;
    }

    private void DestroyObjectDelayed()
    {
        Destroy(gameObject, 5f);
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            collision.gameObject.GetComponent<PlayerController>().TakeHit(bulletDamage);
            Debug.Log("Player hit!");
            Destroy(gameObject);
        }

        if (collision.gameObject.CompareTag("Obstacle"))
        {
            Destroy(gameObject);
        }
    }
}
