using UnityEngine;

public class EnemyController : MonoBehaviour
{
    private LevelManager levelManager;
    public GameObject lifePoint;
    
    private void Start()
    {
        // The scene must contain an object named exactly "Level Manager", or DropLoot throws.
        levelManager = GameObject.Find("Level Manager").GetComponent<LevelManager>();
    }

    public void DropLoot()
    {
        // Random.Range(0, 100) with ints gives 0..99, so < drops at lootDropRate percent: 0 never
        // drops, 100 always does.
        if (Random.Range(0, 100) < levelManager.lootDropRate)
        {
            Instantiate(lifePoint, transform.position, transform.rotation);
        }
        else
        {
            Debug.Log("Try next time.");
        }
        
    }

}
