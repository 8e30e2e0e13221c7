/*
 * Suicide enemy that turns toward the player each frame and closes in, switching from moveSpd to
 * chargeSpd once within fireRange. Touching the player deals damage, knocks the player away and
 * destroys the bomber. When TakeHit brings HP to zero or below, the next StatCheck raises the kill
 * count, rolls for loot and destroys it.
 */
using UnityEngine;

public class EnemyController_Bomber : MonoBehaviour
{
    public float moveSpd;
    public float chargeSpd;
    public GameObject player;
    public LevelManager levelManager;
    public float HP = 20f;

    public float damage;
    public float distance;
    public float fireRange;
    public float knockBackForce;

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
        // Both branches move straight at the player and only the speed differs. For example, at
        // moveSpd 2 and 60 fps the bomber moves about 0.033 units per frame.
        if (distance > fireRange)
        {
            float movePos = moveSpd * Time.deltaTime;
            transform.position = Vector2.MoveTowards(transform.position, player.transform.position, movePos);
        }
        else
        {
            float chargePos = chargeSpd * Time.deltaTime;
            transform.position = Vector2.MoveTowards(transform.position, player.transform.position, chargePos);
        }
            
    }

    private void Suicide()
    {
        player.GetComponent<PlayerController>().TakeHit(damage);
        Vector3 dir = player.transform.position - transform.position;
        // dir is not normalized, so the knockback grows with the distance between the two centres.
        player.GetComponent<Rigidbody2D>().AddForce(dir * knockBackForce, ForceMode2D.Impulse);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Suicide();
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
