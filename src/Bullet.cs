/*
 * Player projectile that reads its damage and launch force from the object named Player when
 * spawned. It gets one push along the player's current facing and removes itself after five
 * seconds. It also removes itself on touching a Fighter, Bomber or Obstacle tag, and hits on
 * Fighter and Bomber pass the damage to that enemy's TakeHit.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private PlayerController playerController;
    private GameObject player;
    private float spd;
    private float dmg;
    private Rigidbody2D rb;
    
    private void Awake()
    {
        playerController = GameObject.Find("Player").GetComponent<PlayerController>();
        // The stats are copied once in Awake, so later changes to the player's bullet values only
        // affect bullets spawned after them.
        spd = playerController.bulletThrustForce;
        dmg = playerController.bulletDamage;
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");
    }
    private void Start()
    {
        DestroyObjectDelayed();
        // The push uses the player's up axis, not the bullet's own rotation.
        rb.AddForce(player.transform.up * spd, ForceMode2D.Impulse);
    }

    private void DestroyObjectDelayed()
    {
        Destroy(gameObject, 5f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Fighter"))
        {
            collision.gameObject.GetComponent<EnemyController_Fighter>().TakeHit(dmg);
            Destroy(gameObject);
        }
        if (collision.gameObject.CompareTag("Bomber"))
        {
            collision.gameObject.GetComponent<EnemyController_Bomber>().TakeHit(dmg);
            Destroy(gameObject);
        }
        if (collision.gameObject.CompareTag("Obstacle"))
        {
            Destroy(gameObject);
        }
    }
}
