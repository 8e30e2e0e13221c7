/*
 * Spawns one randomly chosen enemy prefab at each spawn point farther than evokeDistance from the
 * player, skipping the points near it.
 */
using UnityEngine;
public class EnemySpawn : MonoBehaviour
{
    public GameObject[] spawnPoints = new GameObject[6];
    public GameObject[] enemy = new GameObject[2];
    private GameObject player;
    public float evokeDistance;

    private void Awake()
    {
        player = GameObject.Find("Player");
    }

    public void SpawnEnemy()
    {
        for (int p = 0; p < spawnPoints.Length; p++)
        {
            if (Vector3.Distance(spawnPoints[p].transform.position, player.transform.position) > evokeDistance)
            {
                // The integer Range excludes its upper bound, so any index from 0 to Length-1 can
                // be picked.
                Instantiate(enemy[UnityEngine.Random.Range(0, enemy.Length)], spawnPoints[p].transform.position, spawnPoints[p].transform.rotation);
            }
        }
    }
}
