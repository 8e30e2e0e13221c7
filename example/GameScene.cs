/*
 * Builds every object of the playable scene for build index 1 and nothing for any other index.
 * Enemy, bullet, life point and menu objects are made inactive by Template, so Engine.Frame never
 * starts them and GameObject.Find skips them. The enemy, bullet and life point templates serve as
 * originals for Object.Instantiate. The live objects are wired to each other and to the templates
 * through public fields before the first frame, which is when their Awake and Start run.
 */
using UnityEngine;
using TMPro;

// Builds the game scene (build index 1) in code, as Unity would load it. Index 0, the main menu, is
// not part of this project and builds nothing. Inactive templates stand in place of prefabs.
public static class GameScene
{
    public static void Build(int sceneBuildIndex)
    {
        // Engine.Load(0), reached on a return to the main menu, lands here and leaves the scene
        // empty.
        if (sceneBuildIndex != 1)
        {
            return;
        }
        GameObject lifePoint = Template("LifePoint", "Untagged");
        lifePoint.AddComponent<CircleCollider2D>();
        lifePoint.AddComponent<LifePoint>().healAmount = 10f;
        GameObject bullet = Template("Bullet", "Untagged");
        bullet.AddComponent<CircleCollider2D>();
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<Bullet>();
        GameObject enemyBullet = Template("EnemyBullet", "Untagged");
        enemyBullet.AddComponent<CircleCollider2D>();
        enemyBullet.AddComponent<Rigidbody2D>();
        EnemyBullet enemyBulletScript = enemyBullet.AddComponent<EnemyBullet>();
        enemyBulletScript.bulletSpd = 6f;
        enemyBulletScript.bulletDamage = 10f;
        GameObject fighter = Template("Fighter", "Fighter");
        fighter.AddComponent<CircleCollider2D>();
        fighter.AddComponent<Rigidbody2D>();
        EnemyController_Fighter fighterScript = fighter.AddComponent<EnemyController_Fighter>();
        fighterScript.moveSpd = 10f;
        fighterScript.fireRange = 8f;
        fighterScript.enemyBullet = enemyBullet;
        // This points at the template's own transform, and Instantiate remaps it, so each fighter
        // copy's spawner is that copy's transform.
        fighterScript.enemyBulletSpawner = fighter.transform;
        fighter.AddComponent<EnemyController>().lifePoint = lifePoint;
        GameObject bomber = Template("Bomber", "Bomber");
        bomber.AddComponent<CircleCollider2D>();
        bomber.AddComponent<Rigidbody2D>();
        EnemyController_Bomber bomberScript = bomber.AddComponent<EnemyController_Bomber>();
        bomberScript.moveSpd = 2f;
        bomberScript.chargeSpd = 5f;
        bomberScript.fireRange = 3f;
        bomberScript.damage = 10f;
        bomberScript.knockBackForce = 5f;
        bomber.AddComponent<EnemyController>().lifePoint = lifePoint;

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.thrustForce = 10f;
        playerController.sprintForce = 20f;
        playerController.bulletDamage = 10f;
        playerController.bulletThrustForce = 15f;
        PlayerDash playerDash = player.AddComponent<PlayerDash>();
        playerDash.cd = 1f;
        playerDash.value = 5f;
        PlayerShoot playerShoot = player.AddComponent<PlayerShoot>();
        playerShoot.bullet = bullet;
        playerShoot.bulletSpawner = player;
        playerShoot.cd = 0.25f;

        var camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>().player = player;

        UIManager uiManager = new GameObject("UI Manager").AddComponent<UIManager>();
        uiManager.playerController = playerController;
        // These texts have no layout; only their strings are read, by Program's status line and
        // the tests.
        uiManager.hpText = new GameObject("HP Text").AddComponent<TextMeshProUGUI>();
        uiManager.countText = new GameObject("Count Text").AddComponent<TextMeshProUGUI>();
        uiManager.pauseMenu = Template("Pause Menu", "Untagged");
        uiManager.winMenu = Template("Win Menu", "Untagged");
        uiManager.loseMenu = Template("Lose Menu", "Untagged");

        LevelManager levelManager = new GameObject("Level Manager").AddComponent<LevelManager>();
        // The tests treat 100 as a drop on every kill and 0 as none, so this is a percentage.
        levelManager.lootDropRate = 30f;
        // Below lv2Count kills the wave wait is lv1Timer, from lv2Count it is lv2Timer, from
        // lv3Count it is lv3Timer, and reaching winCount shows the win menu.
        levelManager.lv2Count = 8;
        levelManager.lv3Count = 14;
        levelManager.winCount = 20;
        levelManager.lv1Timer = 10f;
        levelManager.lv2Timer = 8f;
        levelManager.lv3Timer = 6f;

        EnemySpawn enemySpawn = new GameObject("Spawn Points").AddComponent<EnemySpawn>();
        enemySpawn.evokeDistance = 6f;
        enemySpawn.enemy = new[] { fighter, bomber };
        // The points lie on a circle of radius 10 round the origin, 60 degrees apart: p = 0 gives
        // (10, 0) and p = 1 gives (5, 8.66).
        for (int p = 0; p < enemySpawn.spawnPoints.Length; p++)
        {
            enemySpawn.spawnPoints[p] = new GameObject("Spawn Point");
            float angle = p * System.MathF.PI / 3f;
            enemySpawn.spawnPoints[p].transform.position = new Vector3(10f * System.MathF.Cos(angle), 10f * System.MathF.Sin(angle), 0f);
        }

        new GameObject("Game Manager").AddComponent<GameManager>();
        // A 1-unit circle 3 units below the player's start, which the shooting test fires into.
        var obstacle = new GameObject("Obstacle") { tag = "Obstacle" };
        obstacle.transform.position = new Vector3(0f, -3f, 0f);
        obstacle.AddComponent<CircleCollider2D>().radius = 1f;
    }

    /// <summary>
    /// Deactivating at once means no frame ever starts the template, since Engine.Frame only starts
    /// active objects.
    /// </summary>
    private static GameObject Template(string name, string tag)
    {
        var template = new GameObject(name) { tag = tag };
        template.SetActive(false);
        return template;
    }
}
