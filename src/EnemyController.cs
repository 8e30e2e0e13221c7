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
        // Random.Range(0, 100) with ints gives 0..99, and <= adds one value. A rate of 0 still
        // drops about 1 in 100, and any rate of 99 or more always drops.
        if (Random.Range(0, 100) <= levelManager.lootDropRate)
        {
            Instantiate(lifePoint, transform.position, transform.rotation);
        }
        else
        {
            Debug.Log("Try next time.");
        }
        
    }

}
