/*
 * Player ship logic, split across Update and FixedUpdate. FixedUpdate handles force-based movement
 * with an optional sprint and firing while the mouse is held. Update handles the death check and a
 * Space-key dash. Both of them turn the ship toward the cursor. Shooting and dashing run as
 * coroutines on PlayerShoot and PlayerDash. HP changes go to UIManager, and bullets read
 * bulletDamage and bulletThrustForce from here.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float HP = 50f;
    public float thrustForce;
    public float sprintForce;
    public float dashForce;
    public int Count;

    [SerializeField] private bool isSprint;
    [SerializeField] private bool isMove;

    private Vector3 moveDir;
    private Vector2 rotateDir;
    
    [Header("Bullet")]
    public GameObject bullet;
    public GameObject bulletSpawner;
    public float bulletDamage;
    public float bulletThrustForce;

    [Header("Reference")]
    [SerializeField] private UIManager uiManager;
    [SerializeField] private LevelManager levelManager;
    [SerializeField] private PlayerDash playerDash;
    [SerializeField] private PlayerShoot playerShoot;
    [SerializeField] private Rigidbody2D rb;

    private void Awake()
    {
        uiManager = GameObject.Find("UI Manager").GetComponent<UIManager>();
        levelManager = GameObject.Find("Level Manager").GetComponent<LevelManager>();
        playerDash = GetComponent<PlayerDash>();
        playerShoot = GetComponent<PlayerShoot>();
        rb = GetComponent<Rigidbody2D>();

    }

    
    void Update()
    {
        StatCheck();
        Dash();
        Rotate();

    }

    private void FixedUpdate()
    {
        Move();
        Rotate();
        Fire();
    }

    private void Fire()
    {
        // Sprinting blocks firing. A Shoot coroutine starts on every physics step while the button
        // is held, and PlayerShoot's canUse flag limits the real shots to one per cooldown.
        if (Input.GetMouseButton(0) && !isSprint)
        {
            StartCoroutine(playerShoot.Shoot());
        }

        if (Input.GetMouseButtonUp(0))
        {
            StopCoroutine(playerShoot.Shoot());
        }
    }

    private void Move()
    {
        float hor = Input.GetAxis("Horizontal");
        float ver = Input.GetAxis("Vertical");

        moveDir = new Vector3(hor, ver, 0f);

        // isMove makes Shift count as sprinting only while a movement axis is nonzero, so holding
        // Shift while standing still does not block firing.
        if(hor != 0 || ver != 0)
        {
            isMove = true;
        }
        else
        {
            isMove = false;
        }
        


        if (Input.GetKey(KeyCode.LeftShift) && isMove)
        {
            isSprint = true;
            GetComponent<Rigidbody2D>().AddForce(moveDir * sprintForce);
        }
        else
        {
            isSprint = false;
            GetComponent<Rigidbody2D>().AddForce(moveDir * thrustForce);
        }
    }

    private void Dash()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log("Space pressed.");
            // The dash uses the last moveDir set in FixedUpdate. With no input that vector is
            // zero, so the impulse does nothing but the cooldown still starts.
            StartCoroutine(playerDash.StartDash(moveDir));
        }
    }

    private void Rotate()
    {
        Vector3 posToScreen = Camera.main.WorldToScreenPoint(transform.position);
        // This is a screen-space offset from the ship to the cursor, so the ship's up axis points
        // at the mouse.
        rotateDir = (Input.mousePosition - posToScreen).normalized;

        transform.up = rotateDir;
    }

    private void StatCheck()
    {
        if(HP <= 0)
        {
            HP = 0;
            uiManager.Lose();
        }
    }

    public void TakeHit(float damage)
    {
        HP -= damage;
        uiManager.UpdateHP(HP);
    }

    public void Heal(float healAmount)
    {
        HP += healAmount;
        uiManager.UpdateHP(HP);
    }
}
