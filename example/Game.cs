// The host's part, as Unity plays it: builds the scene, reads the keys held, steps frames, prints what happens.
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Set by Build and read by Status and the tests. A reload calls Build again, so each load
    /// points these at the new objects.
    /// </summary>
    public static GameObject player, sky, trackingCamera;
    public static Spawner spawner;
    public static Light torch;

    public static void Main()
    {
        Load();
        // Runs until input ends, printing one status line for each line read.
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
    }

    public static void Load()
    {
        // Build is level 0. Engine.Load clears the scene and calls the builder, so
        // Application.LoadLevel(0) rebuilds everything and resets the fields above.
        Engine.levels = new Action[] { Build };
        Engine.Load(0);
    }

    // Key names held and, last, a number of frames to hold them (1 if none).
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The last word counts as the frame count only if it parses as an int. For example, "left
        // 30" gives 30 frames and "space" or an empty line gives 1. The number also ends up in the
        // key set.
        int frames = words.Length > 0 && int.TryParse(words[^1], out int n) ? n : 1;
        // Replaces the set rather than adding to it, so keys from the previous line count as
        // released.
        Input.keys = words.ToHashSet();
        for (int i = 0; i < frames; i++) Engine.Step();
        return Status();
    }

    static string Status()
    {
        var p = player.GetComponent<Player>();
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        // With no enemies, MinBy returns null, the implicit bool gives false, and enemyHealth
        // prints "-".
        GameObject nearest = enemies.MinBy(e => Vector3.Distance(e.transform.position, player.transform.position));
        // FindWithTag sees only active objects in the scene, so this reports whichever form is
        // active.
        string form = GameObject.FindWithTag("Day") ? "Day" : GameObject.FindWithTag("Night") ? "Night" : "-";
        string enemyHealth = nearest ? nearest.GetComponent<Enemy>().health.ToString("F1") : "-";
        return $"t={Time.timeSinceLevelLoad:F2} form={form} player={player.transform.position} facingRight={p.facingRight} health={p.health:F1} "
            + $"enemies={enemies.Length} enemyHealth={enemyHealth} {spawner.scoreText.GetComponent<TextMesh>().text} "
            + $"sky={sky.transform.position.y:F2} torch={torch.intensity:F2} camera={trackingCamera.transform.forward} end={p.theEnd}";
    }

    static void Build()
    {
        // The ground's top face is at y = 0 and it spans x from -30 to 30.
        Box(Make("Ground", "Ground", new(0, -0.5f, 0)), new(60, 1, 20));
        foreach (int x in new[] { -25, 25 })
        {
            // Walls stand at x = ±25 and spawn points at x = ±20 (x * 0.8).
            Box(Make("Wall", "Limit", new(x, 5, 0)), new(1, 10, 20));
            Make("Spawn point", "Spawn", new(x * 0.8f, 1, 0));
        }

        player = Make("Player", "Player", new(0, 1, 0));
        // A box 2 high centred at y = 1 starts with its bottom exactly on the ground's top.
        Box(player, new(1, 2, 1));
        player.AddComponent<Rigidbody>();
        Sound(player, 0.5f);
        // Each form is a child at the player's position with its own animator, sound, attack
        // script and a weapon of reach 4.
        foreach (string form in new[] { "Day", "Night" })
        {
            GameObject f = Make(form, form, new(0, 1, 0), player);
            Animate(f);
            Sound(f, 0.5f);
            f.AddComponent<AttackWithSound>().soundDelay = 0.1f;
            Weapon(f, 4);
        }

        GameObject enemy = Make("Enemy", "Enemy", new(0, 1, 0));
        Box(enemy, new(1, 2, 1));
        enemy.AddComponent<Rigidbody>();
        Animate(enemy);
        Sound(enemy, 1);
        enemy.AddComponent<Enemy>();
        Weapon(enemy, 3);
        // Prefab takes the enemy and its weapon child out of the scene, so only copies made by
        // Instantiate are stepped.
        Engine.Prefab(enemy);

        GameObject magician = Make("Magician", "Untagged", new(0, 0, 0));
        Paint(magician).mainTexture = new Texture();
        Engine.Prefab(magician);

        GameObject sunscreen = Make("Sunscreen", "Untagged", new(0, 5, 10));
        Paint(sunscreen);
        GameObject moon = Make("Moon", "Untagged", new(0, 20, 40));
        Paint(moon);
        // PointTo turns this camera towards the player. Status prints its forward vector.
        trackingCamera = Make("Camera", "MainCamera", new(0, 5, -15));
        trackingCamera.AddComponent<PointTo>().target = player;

        var p = player.AddComponent<Player>();
        p.healthbar = Make("Health bar", "Untagged", new(-8, 8, 0));
        p.magician = magician;
        p.moon = moon;
        p.sunscreen = sunscreen;
        p.bright = new Material();
        p.trackingCamera = trackingCamera;

        spawner = Make("Spawner", "Untagged", new(0, 0, 0)).AddComponent<Spawner>();
        spawner.enemyPrefab = enemy;
        spawner.enemyHealthbar = Make("Enemy health bar", "Untagged", new(8, 8, 0));
        spawner.scoreText = Make("Score", "Untagged", new(0, 9, 0));
        // Status prints this text as the score.
        spawner.scoreText.AddComponent<TextMesh>().text = "Kill Count: 0";

        sky = Make("Sky", "Untagged", new(0, -5, 30));
        var cycle = sky.AddComponent<NightAndDay>();
        cycle.sunscreen = sunscreen;
        cycle.player = player;
        // As a child of the sky, the stars follow the sky's position.
        Make("Stars", "Untagged", new(0, -5, 30), sky).AddComponent<ParticleSystem>();
        Make("Special light", "SpecialLight", new(0, 10, 0)).AddComponent<Light>();
        torch = Make("Torch", "Untagged", new(-5, 2, 2)).AddComponent<Light>();
        torch.gameObject.AddComponent<Flicker>();
    }

    static GameObject Make(string name, string tag, Vector3 position, GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        // Position is world space, and with a parent the transform stores the offset from it.
        g.transform.parent = parent?.transform;
        g.transform.position = position;
        return g;
    }

    static Collider Box(GameObject g, Vector3 size)
    {
        var box = g.AddComponent<Collider>();
        box.size = size;
        return box;
    }

    /// <summary>
    /// The clip length, in seconds, sets how long AudioSource.isPlaying stays true after Play.
    /// </summary>
    static void Sound(GameObject g, float length) => g.AddComponent<AudioSource>().clip = new AudioClip { length = length };

    static Material Paint(GameObject g) => g.AddComponent<Renderer>().material = new Material();

    // Trigger `attack` plays `Attack` on the attack layer for half a second.
    static void Animate(GameObject g)
    {
        var animator = g.AddComponent<Animator>();
        animator.layers = new[] { "Base Layer", "Attack Layer" };
        // The tuple is trigger, layer index (1 is "Attack Layer"), state and length in seconds.
        animator.transitions.Add(("attack", 1, "Attack", 0.5f));
    }

    static void Weapon(GameObject owner, float reach)
    {
        GameObject weapon = Make("Weapon", "Untagged", owner.transform.position, owner);
        // The blade is centred on the owner and spans reach/2 on each side in x, so reach 4 covers
        // 2 units either way.
        Collider blade = Box(weapon, new(reach, 2, 2));
        // As a trigger it blocks nothing and gets OnTriggerEnter when it overlaps other colliders.
        blade.isTrigger = true;
        blade.enabled = false;    // on only while swinging
        Sound(weapon, 0.3f);
        weapon.AddComponent<Damage>();
    }
}
