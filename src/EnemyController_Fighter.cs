/*
 * Ranged enemy that faces the player each frame and uses forces to hover around five units away.
 * It fires on a two-second countdown while within fireRange. When HP drops to zero or below, it
 * counts the kill, rolls for loot and destroys itself.
 */
using UnityEngine;

public class EnemyController_Fighter : MonoBehaviour
{
    public float moveSpd;
    public float fireSpd = 2f;
    public float HP = 20f;
    public GameObject player;
    public Transform enemyBulletSpawner;
    public GameObject enemyBullet;
    public LevelManager levelManager;

    public float distance;
    public float fireRange;
    
    private Rigidbody2D rb;

    private void Start()
    {
        player = GameObject.Find("Player");
        rb = GetComponent<Rigidbody2D>();
        levelManager = GameObject.Find("Level Manager").GetComponent<LevelManager>();
    }

    void Update()
    {
        
        Rotate();
        Move();
        Fire();
        StatCheck();
    }

    private void Rotate()
    {
        Vector2 dir = (player.transform.position - transform.position).normalized;
 
        transform.up = dir;
    }

    private void Move()
    {
        distance = Vector3.Distance(transform.position, player.transform.position);
        Vector3 pos = player.transform.position - transform.position;
        // The force scales with the offset vector, so the pull grows with distance. Inside 5 units
        // the force is reversed, which pushes the fighter back out.
        if(distance > 5)
        {
            rb.AddForce(pos * moveSpd*Time.deltaTime);
        }
        else
        {
            rb.AddForce(-pos * moveSpd * Time.deltaTime);
        }
        
    }

    private void Fire()
    {
        // fireSpd works as a countdown: it resets to 2 out of range and counts down in range, and
        // a bullet fires when it reaches zero. The first shot comes about two seconds after
        // entering range.
        if (distance > fireRange)
        {
            fireSpd = 2;
        }
        else
        {
            if (fireSpd <= 0f)
            {
                Instantiate(enemyBullet, enemyBulletSpawner.position, transform.rotation);
                fireSpd = 2f;
            }
            else if (fireSpd > 0)
            {
                fireSpd -= Time.deltaTime;
            }
        }


    }
    private void StatCheck()
    {
        if (HP <= 0)
        {
            levelManager.UpdateCount();
            GetComponent<EnemyController>().DropLoot();
            Destroy(gameObject);
        }
    }

    public void TakeHit(float damage)
    {
        HP -= damage;
    }

}
