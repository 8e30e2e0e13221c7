/*
 * Drives level pacing from the kill count. A countdown triggers a spawn wave, and the delay before
 * the next wave comes from one of three level timers, chosen by comparing count with lv2Count and
 * lv3Count. Enemies call UpdateCount on death, which also refreshes the UI, and reaching winCount
 * shows the win screen.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    [Header("Reference")]
    [SerializeField] private GameObject enemySpawn;
    [SerializeField] private UIManager uiManager;

    [Header("Player")]
    public int count;

    [Header("Level")]
    [Range(0f,100f)]public float lootDropRate;
    public int lv1Count;
    public int lv2Count;
    public int lv3Count;
    public int winCount;

    [Header("Timer")]
    public float timer;
    public float lv1Timer;
    public float lv2Timer;
    public float lv3Timer;
    private void Awake()
    {
        enemySpawn = GameObject.Find("Spawn Points");
        uiManager = GameObject.Find("UI Manager").GetComponent<UIManager>();
    }

    private void Start()
    {
        timer = lv1Timer;
        SpawnEnemy();
    }
    private void Update()
    {
        SpawnTimer();

        if(count >= winCount)
        {
            uiManager.Win();
        }

    }

    private void SpawnTimer()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            SpawnEnemy();
        
            // For example, with lv2Count 10 and lv3Count 20, a count of 12 picks lv2Timer and a
            // count of 25 picks lv3Timer.
            if (count < lv2Count)
            {
                timer = lv1Timer;
            }

            else if (count < lv3Count)
            {
                timer = lv2Timer;
            }
            
            else if(count >= lv3Count)
            {
                timer = lv3Timer;
            }

        }
    }

    private void SpawnEnemy()
    {
        enemySpawn.GetComponent<EnemySpawn>().SpawnEnemy();
    }

    public void UpdateCount()
    {
        count++;
        uiManager.UpdateCount(count);
    }
}
