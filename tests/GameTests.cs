/*
 * xUnit tests rebuild the example's scene before each test with Game.Load, step it with Game.Run
 * as the host does, and check positions, health, tags, the score text and the torch through Game's
 * static fields. The scene lives in static state in Game and Engine, so the assembly attribute
 * below turns off parallel runs. The helper properties look the player and score up again on each
 * read, because a level reload replaces those objects.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does: the example's scene, stepped with keys held as the host does.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts from a fresh level. Load
    /// resets timeSinceLevelLoad but not Time.time.
    /// </summary>
    public GameTests() => Game.Load();

    static Player ThePlayer => Game.player.GetComponent<Player>();
    static Vector3 PlayerAt => Game.player.transform.position;
    static string Score => Game.spawner.scoreText.GetComponent<TextMesh>().text;

    // An enemy joined to the scene as the Spawner joins it.
    static Enemy EnemyAt(float x)
    {
        // The prefab is out of the scene, so only this copy takes part, placed at height 1 like
        // the player.
        var enemy = ((GameObject)UnityEngine.Object.Instantiate(Game.spawner.enemyPrefab, new Vector3(x, 1, 0), Quaternion.identity)).GetComponent<Enemy>();
        enemy.healthbar = Game.spawner.enemyHealthbar;
        enemy.spawner = Game.spawner.gameObject;
        return enemy;
    }

    [Fact]
    public void ArrowsMoveThePlayerAndTheLimitWallPushesBack()
    {
        // Each frame is 0.02 s, so 50 frames hold the key for one second.
        Game.Run("right 50");
        Assert.True(PlayerAt.x > 3 && ThePlayer.facingRight);
        float x = PlayerAt.x;
        Game.Run("left 50");
        Assert.True(PlayerAt.x < x - 3 && !ThePlayer.facingRight);
        Game.Run("up 20");
        Assert.True(PlayerAt.z > 1);
        Game.Run("right 600");
        Assert.InRange(PlayerAt.x, 20, 24);
    }

    [Fact]
    public void SpaceSwingsAndTheWeaponHitsOnceASwing()
    {
        Enemy enemy = EnemyAt(1.5f);
        var sound = GameObject.FindWithTag("Day").GetComponent<AudioSource>();
        // 20 frames is 0.4 s, shorter than the 0.5 s attack state.
        Game.Run("space 20");
        Assert.InRange(enemy.health, 10, 15);
        Game.Run("10");
        Assert.True(sound.isPlaying);
    }

    [Fact]
    public void AnEnemyChasesHitsAndDiesAfterItsSound()
    {
        Enemy enemy = EnemyAt(3);
        // Two seconds with no keys held, so only the enemy acts.
        Game.Run("100");
        Assert.True(enemy.gameObject.transform.position.x < 2.5f);
        Assert.InRange(ThePlayer.health, 0, 99.9f);
        // The health bar's x scale is health / 10, checked to 3 decimal places.
        Assert.Equal(ThePlayer.health / 10, ThePlayer.healthbar.transform.localScale.x, 3);
        // Swings one frame at a time, for at most 400 frames, until the kill count changes.
        for (int i = 0; i < 400 && Score == "Kill Count: 0"; i++) Game.Run("space");
        Assert.Equal("Kill Count: 1", Score);
        // Just after the kill the enemy still exists, and it is gone within one more second.
        Assert.True(enemy.gameObject);
        Game.Run("50");
        Assert.False(enemy.gameObject);
    }

    [Fact]
    public void EnemiesSpawnAtTheFarthestPointWithinTheCap()
    {
        Game.Run("left 20");
        GameObject[] enemies = { };
        // Up to 90 s of frames, checking each frame that there are at most two enemies for every
        // 60 s of level time.
        for (int i = 0; i < 4500 && enemies.Length == 0; i++)
        {
            Game.Run("");
            enemies = GameObject.FindGameObjectsWithTag("Enemy");
            Assert.True(enemies.Length <= 2 * Time.timeSinceLevelLoad / 60);
        }
        // After walking left, the farthest spawn point is the one at x = 20.
        Assert.InRange(enemies.Single().transform.position.x, 19.9f, 20.1f);
    }

    [Fact]
    public void AFatalHitPlaysTheEndingAndReloadsTheLevel()
    {
        Game.Run("");
        Player player = ThePlayer;
        player.health = -1;
        var steps = new List<int>();
        // ThePlayer is looked up through Game.player each time, so the loop ends when the reload
        // builds a new Player. Meanwhile theEnd is seen stepping through 1 to 10.
        for (int i = 0; i < 1000 && ThePlayer == player; i++)
        {
            Game.Run("");
            steps.Add(player.theEnd);
        }
        Assert.Equal(Enumerable.Range(1, 10), steps.Distinct());
        Assert.Equal(100, ThePlayer.health);
        Assert.Equal(0, ThePlayer.theEnd);
        // The reload runs at the end of a step, so the new level's clock has barely started.
        Assert.True(Time.timeSinceLevelLoad < 0.05f);
    }

    [Fact]
    public void DayAndNightSwitchFormSpeedAndFacing()
    {
        Game.Run("");
        Assert.True(GameObject.FindWithTag("Day") && !GameObject.FindWithTag("Night"));
        Assert.Equal(5, ThePlayer.velocity);
        bool facing = ThePlayer.facingRight;
        // 250 frames is 5 seconds of play.
        Game.Run("250");
        Assert.True(GameObject.FindWithTag("Night") && !GameObject.FindWithTag("Day"));
        Assert.Equal(2, ThePlayer.velocity);
        Assert.Equal(!facing, ThePlayer.facingRight);
    }

    [Fact]
    public void TheTorchFlickersBetweenTwoAndSix()
    {
        var seen = new List<float>();
        for (int i = 0; i < 1500; i++)
        {
            Game.Run("");
            seen.Add(Game.torch.intensity);
        }
        Assert.All(seen, intensity => Assert.InRange(intensity, 2, 6));
        // Over 30 s of frames the intensity must move by more than 0.6.
        Assert.True(seen.Max() - seen.Min() > 0.6f);
    }

    [Fact]
    public void TheCameraKeepsPointingAtThePlayer()
    {
        Game.Run("right 40");
        Transform camera = Game.trackingCamera.transform;
        // The camera's forward vector must lie within 0.01 of the unit vector from the camera to
        // the player.
        Assert.True(Vector3.Distance(camera.forward, (PlayerAt - camera.position).normalized) < 0.01f);
    }
}
