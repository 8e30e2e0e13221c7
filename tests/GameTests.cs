/*
 * Runs the scene GameScene builds through Engine.Frame and checks the game's rules from outside:
 * movement, aiming, dashing, shooting, enemies, loot, waves, pausing, winning, losing and the
 * frame rate. The constructor loads a fresh scene for each test. Run holds keys, Spawn places
 * copies of templates, and results are read from UI texts, component fields, clone counts and the
 * captured console. Engine.Load does not clear Time or Application, so Time.time, Time.timeScale
 * and the frame rate carry over between tests, and tests save times before comparing them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // The stub's Debug.Log prints to Console, so this capture lets tests search for messages
        // such as "Player hit!".
        System.Console.SetOut(log);
        // An earlier test may have moved the mouse, so it is put back on the player's screen spot
        // at the centre.
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        Engine.buildScene = GameScene.Build;
        Engine.Load(1);
    }

    /// <summary>
    /// This searches all objects, inactive templates too, unlike GameObject.Find, which requires
    /// activeSelf.
    /// </summary>
    private static T Get<T>(string name) => Engine.objects.Find(o => o.name == name).GetComponent<T>();
    /// <summary>
    /// Resolved on each use, so after a reload it reaches the new scene's UI Manager.
    /// </summary>
    private static UIManager UI => Get<UIManager>("UI Manager");
    private static Transform Player => GameObject.Find("Player").transform;
    private static int Copies(string name) => Engine.objects.Count(o => o.name == name + "(Clone)");
    /// <summary>
    /// Empties the array GameScene filled, so tests that call this place their own enemies with
    /// Spawn.
    /// </summary>
    private static void NoWaves() => Get<EnemySpawn>("Spawn Points").spawnPoints = new GameObject[0];

    private static GameObject Spawn(string template, float x, float y)
    {
        // Templates are inactive, so GameObject.Find would miss them; the active copy starts on
        // the next frame.
        return Object.Instantiate(Engine.objects.Find(o => o.name == template), new Vector3(x, y, 0f), new Quaternion());
    }

    private static void Run(int frames, params KeyCode[] keys)
    {
        // The same keys are held for every frame, and Input.previous keeps the frame before, so a
        // key held across two calls is not a new press.
        Input.keys = new HashSet<KeyCode>(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void GameStartsWithAWaveAtEachSpawnPointFarFromThePlayer()
    {
        EnemySpawn spawn = Get<EnemySpawn>("Spawn Points");
        // (1, 1) is within the 6-unit evokeDistance of the player at the origin, so the opening
        // wave must skip this point and put one enemy on each other point, in order.
        spawn.spawnPoints[0].transform.position = new Vector3(1f, 1f, 0f);
        Run(1);
        Assert.Equal("HP: 50", UI.hpText.text);
        Assert.Equal("Count: 0", UI.countText.text);
        List<GameObject> enemies = Engine.objects.FindAll(o => o.name == "Fighter(Clone)" || o.name == "Bomber(Clone)");
        Assert.Equal(spawn.spawnPoints.Skip(1).Select(p => p.transform.position), enemies.Select(e => e.transform.position));
        // 120 frames is one second at the 120 frame rate the game sets; in that time every enemy
        // must get inside the radius-10 circle of spawn points.
        Run(120);
        Assert.All(enemies, e => Assert.True(e.transform.position.magnitude < 10f));
    }

    [Fact]
    public void MoveAndSprintPushThePlayer()
    {
        Run(60, KeyCode.D);
        float walked = Player.position.x;
        // Reloading makes the sprint start from the same place. sprintForce 20 is twice
        // thrustForce 10, and the 1.9 check leaves a margin below that.
        Engine.Load(1);
        Run(60, KeyCode.D, KeyCode.LeftShift);
        Assert.True(walked > 0f);
        Assert.True(Player.position.x > 1.9f * walked);
    }

    [Fact]
    public void PlayerFacesTheMouseAndTheCameraFollows()
    {
        NoWaves();
        // 460 pixels above centre, where the player shows, so the player must face straight up,
        // (0, 1).
        Input.mousePosition = new Vector3(960f, 1000f, 0f);
        Run(1);
        Assert.Equal(0f, Player.up.x, 3);
        Assert.Equal(1f, Player.up.y, 3);
        // 540 pixels right of centre gives a facing of (1, 0).
        Input.mousePosition = new Vector3(1500f, 540f, 0f);
        Run(1);
        Assert.Equal(1f, Player.up.x, 3);
        Assert.Equal(0f, Player.up.y, 3);
        Run(30, KeyCode.W);
        Assert.True(Player.position.y > 0f);
        // Exact equality shows the camera takes the player's y as it is.
        Assert.Equal(Player.position.y, Camera.main.transform.position.y);
    }

    [Fact]
    public void DashPushesOncePerCooldown()
    {
        NoWaves();
        // One frame first, so the objects are started before the dash frame.
        Run(1);
        Rigidbody2D rb = Player.GetComponent<Rigidbody2D>();
        Run(1, KeyCode.D, KeyCode.Space);
        float speed = rb.velocity.x;
        // A single frame of thrust adds far less than 5, so passing the dash value shows the dash
        // set the speed.
        Assert.True(speed > Player.GetComponent<PlayerDash>().value);
        Run(1, KeyCode.D);
        // The frame without Space makes this a new key-down. It falls inside the 1-second
        // cooldown, so it is refused and the speed gains less than 1.
        Run(1, KeyCode.D, KeyCode.Space);
        Assert.Contains("Not ready yet.", log.ToString());
        Assert.True(rb.velocity.x < speed + 1f);
        Assert.DoesNotContain("Ready.", log.ToString());
        // 120 more frames take the time past the cooldown.
        Run(120, KeyCode.D);
        Assert.Contains("Ready.", log.ToString());
    }

    [Fact]
    public void ShootingFiresOncePerCooldownAndBulletsHitEnemiesAndObstacles()
    {
        NoWaves();
        // 60 frames is half a second at 120 frames a second.
        Run(60, KeyCode.Mouse0);
        Assert.Equal(2, Copies("Bullet"));
        Engine.Load(1);
        NoWaves();
        Run(60, KeyCode.Mouse0, KeyCode.LeftShift, KeyCode.D);
        Assert.Equal(0, Copies("Bullet"));

        Engine.Load(1);
        NoWaves();
        // The fighter sits 3 units straight above the player, which starts at rotation 0 and so
        // faces up. The expected HP implies a fighter starts at 20.
        var fighter = Spawn("Fighter", 0f, 3f).GetComponent<EnemyController_Fighter>();
        Run(1, KeyCode.Mouse0);
        Run(30);
        Assert.Equal(20f - Player.GetComponent<PlayerController>().bulletDamage, fighter.HP);
        Assert.Equal(0, Copies("Bullet"));
        // With the mouse straight below the player, the next shot heads for the obstacle at (0,
        // -3), which must remove it.
        Input.mousePosition = new Vector3(960f, 0f, 0f);
        Run(1, KeyCode.Mouse0);
        Run(30);
        Assert.Equal(0, Copies("Bullet"));
    }

    [Fact]
    public void FighterFiresOnlyWithinFireRange()
    {
        NoWaves();
        // 20 units is beyond fireRange 8, while the later 6 units is inside it.
        Spawn("Fighter", 0f, 20f);
        Run(300);
        Assert.Equal(0, Copies("EnemyBullet"));
        Engine.Load(1);
        NoWaves();
        Spawn("Fighter", 0f, 6f);
        Run(300);
        Assert.Equal(1, Copies("EnemyBullet"));
    }

    [Fact]
    public void EnemyBulletHurtsThePlayer()
    {
        NoWaves();
        Run(1);
        // The up setter stores Atan2(-x, y), here a half turn, so the bullet faces down toward the
        // player 3 units below.
        Spawn("EnemyBullet", 0f, 3f).transform.up = new Vector3(0f, -1f, 0f);
        Run(60);
        Assert.Contains("Player hit!", log.ToString());
        Assert.Equal("HP: 40", UI.hpText.text);
        Assert.Equal(0, Copies("EnemyBullet"));
    }

    [Fact]
    public void BomberHurtsAndKnocksBackThePlayerAndGoes()
    {
        NoWaves();
        Run(1);
        // 2 units is inside the bomber's fireRange of 3; the knockback must then push the player
        // downward, away from it.
        Spawn("Bomber", 0f, 2f);
        Run(60);
        Assert.Equal("HP: 40", UI.hpText.text);
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < -1f);
        Assert.Equal(0, Copies("Bomber"));
    }

    [Fact]
    public void DeadEnemiesCountAndDropLootAtTheRate()
    {
        NoWaves();
        LevelManager levelManager = Get<LevelManager>("Level Manager");
        levelManager.lootDropRate = 100f;
        // Kills the copy without combat, so only the kill count and the loot roll are tested.
        Spawn("Fighter", 10f, 10f).GetComponent<EnemyController_Fighter>().TakeHit(20f);
        Run(1);
        Assert.Equal("Count: 1", UI.countText.text);
        Assert.Equal(1, Copies("LifePoint"));
        Assert.Equal(0, Copies("Fighter"));
        levelManager.lootDropRate = 0f;
        // At rate 0, 1000 kills must add no loot. A spacing of 2 keeps the 0.5-radius bombers from
        // overlapping, and y 50 keeps them away from the player.
        for (int i = 0; i < 1000; i++)
        {
            Spawn("Bomber", 2f * i, 50f).GetComponent<EnemyController_Bomber>().TakeHit(20f);
        }
        Run(1);
        Assert.Equal("Count: 1001", UI.countText.text);
        Assert.Equal(1, Copies("LifePoint"));
        Assert.Contains("Try next time.", log.ToString());
    }

    [Fact]
    public void LifePointHealsThePlayerAndGoes()
    {
        NoWaves();
        // Half a unit away, the pickup already overlaps the player, since the two 0.5 radii sum to
        // 1.
        Spawn("LifePoint", 0f, 0.5f);
        Run(2);
        // Healing 10 lifts HP above the starting 50.
        Assert.Equal("HP: 60", UI.hpText.text);
        Assert.Equal(0, Copies("LifePoint"));
    }

    [Fact]
    public void WavesComeWhenTheTimerRunsOutAndTheWaitFollowsTheCount()
    {
        Run(1);
        LevelManager levelManager = Get<LevelManager>("Level Manager");
        // Zeroing the timer forces a wave at once, and the 12 counts the opening wave and this one
        // together.
        levelManager.timer = 0f;
        Run(1);
        Assert.Equal(12, Copies("Fighter") + Copies("Bomber"));
        Assert.Equal(levelManager.lv1Timer, levelManager.timer);
        levelManager.count = levelManager.lv2Count;
        levelManager.timer = 0f;
        Run(1);
        Assert.Equal(levelManager.lv2Timer, levelManager.timer);
        levelManager.count = levelManager.lv3Count;
        levelManager.timer = 0f;
        Run(1);
        Assert.Equal(levelManager.lv3Timer, levelManager.timer);
    }

    [Fact]
    public void EscapeAndThePauseButtonStopAndResumeTheGame()
    {
        Run(1);
        Run(1, KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UI.pauseMenu.activeSelf);
        float time = Time.time;
        Run(60, KeyCode.D, KeyCode.Mouse0);
        Assert.Equal(time, Time.time);
        Assert.Equal(0f, Player.position.x);
        Assert.Equal(0, Copies("Bullet"));
        Run(1, KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.pauseMenu.activeSelf);
        // A frame without Escape, so the next Escape is a fresh key-down.
        Run(1);
        Run(1, KeyCode.Escape);
        // Pause toggles: called while paused it resumes, and called again it pauses.
        UI.Pause();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.pauseMenu.activeSelf);
        UI.Pause();
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void WinCountShowsTheWinMenuAndStopsTime()
    {
        Run(1);
        Get<LevelManager>("Level Manager").count = Get<LevelManager>("Level Manager").winCount;
        Run(1);
        Assert.True(UI.winMenu.activeSelf);
        float time = Time.time;
        Run(10);
        Assert.Equal(time, Time.time);
    }

    [Fact]
    public void LosingHoldsHpAtZeroAndRStartsAFreshGame()
    {
        NoWaves();
        Run(1);
        PlayerController player = Player.GetComponent<PlayerController>();
        // 60 damage on 50 HP must stop at 0, not -10.
        player.TakeHit(60f);
        Run(1);
        Assert.Equal(0f, player.HP);
        Assert.True(UI.loseMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The reload R brings takes effect at the end of that frame, and the next frame starts the
        // new objects and fills their texts.
        Run(1, KeyCode.R);
        Run(1);
        Assert.Equal("HP: 50", UI.hpText.text);
        Assert.Equal("Count: 0", UI.countText.text);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.loseMenu.activeSelf);
    }

    [Fact]
    public void EscapeAfterTheEndLoadsTheMainMenu()
    {
        Run(1);
        // 100 passes winCount 20, which ends the game.
        Get<LevelManager>("Level Manager").count = 100;
        Run(1);
        Run(1, KeyCode.Escape);
        // Scene 0 builds nothing, so no objects remain, and timeScale stays 0 because Engine.Load
        // leaves Time alone.
        Assert.Equal(0, Engine.scene);
        Assert.Empty(Engine.objects);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void GameManagerSetsTheFrameRate()
    {
        // Cleared first, so a 120 read back must come from this scene's GameManager and not from
        // an earlier test.
        Application.targetFrameRate = 0;
        Run(1);
        Assert.Equal(120, Application.targetFrameRate);
        float time = Time.time;
        Run(120);
        // 120 frames at 1/120 s each add one second.
        Assert.Equal(1f, Time.time - time, 3);
    }
}
