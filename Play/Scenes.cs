// The scenes that Unity would load from its scene files, built in code from the game's own components.
// Art is a blank placeholder and every sound a silent clip.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenes are registered by build index; SceneManager.LoadScene(int) and the start's LoadScene(0)
/// pick them by that index. Each builder only creates objects, and EndFrame clears the old scene
/// before it calls one. The components' Awake and Start run in the next Frame.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Show lists only Text with alpha above 0, so labels made with Color.clear stay hidden from it
    /// until a script changes their colour.
    /// </summary>
    static readonly Color White = new Color(1, 1, 1, 1);

    /// <summary>
    /// The position in this list is the build index, so Intro must stay first because the start
    /// loads index 0. LoadScene(string) finds the first entry with a matching name and gives -1
    /// when none matches.
    /// </summary>
    public static void Register() => Host.Register(("Intro", BuildIntro), ("MainMenu", BuildMainMenu), ("Game", BuildGame));

    static void BuildIntro()
    {
        var intro = new GameObject("Intro");
        intro.AddComponent<Info>();
        var track = intro.AddComponent<AudioSource>();
        // The clip lasts 3 seconds (3 × 44100 samples at 44100 Hz), so the track's
        // AudioSource.time runs from 0 to 3 and then reads 0.
        track.clip = Clip("IntroTrack", 3);
        track.Play();
    }

    /// <summary>
    /// The MainMenu behaviour is this scene's only component, so "click" finds its buttons as
    /// public parameterless methods on it.
    /// </summary>
    static void BuildMainMenu() => new GameObject("MainMenu").AddComponent<MainMenu>();

    static void BuildGame()
    {
        // The 40×40×1 box is centred half a unit down, so its top face is at y 0. The player's box
        // stands on it from y 0 to 2. The collider is handed to PlayerRotation below.
        var ground = Box(Make("Ground", V(0, 0, 0)), V(40, 1, 40), V(0, -0.5f, 0));
        // Each wall is centred 20.5 from the middle and 1 thick, so it covers 20 to 21, just past
        // the ground's edge at 20. Its 42 length covers −21 to 21 and closes the corners.
        foreach (var (x, z) in new[] { (0f, 20.5f), (0f, -20.5f), (20.5f, 0f), (-20.5f, 0f) })
            Box(Make("Wall", V(x, 0, z), tag: "Wall"), x == 0 ? V(42, 4, 1) : V(1, 4, 42), V(0, 2, 0));

        var ui = Make("UI", V(0, 0, 0)).transform;
        var pause = ui.gameObject.AddComponent<Pause>();
        pause.pauseMenu = Ui("PauseMenu", ui).gameObject;
        pause.pauseButton = Ui("PauseButton", ui).gameObject;
        var gameOver = ui.gameObject.AddComponent<GameOver>();
        gameOver.gameoverPanel = Ui("GameOverPanel", ui).gameObject;
        // FinalScore is a child of the game-over panel, so it counts as active, and shows, only
        // while the panel is active.
        gameOver.scoreText = Label("FinalScore", gameOver.gameoverPanel.transform, White);
        var waveLabel = Label("WaveLabel", ui, Color.clear).gameObject.AddComponent<FadingText>();
        var prompt = Label("StationPrompt", ui, Color.clear);

        // The Rigidbody matters for triggers: Host.Physics pairs only colliders where one is a
        // trigger and one has a Rigidbody on it or a parent.
        var player = Make("Player", V(0, 0, 0), tag: "Player");
        player.AddComponent<Rigidbody>();
        Box(player, V(1, 2, 1), V(0, 1, 0));
        var status = player.AddComponent<PlayerStatus>();
        // Show reads the bars' localScale as fractions: x for HP and mana, y for the shield.
        status.HPSlider = Ui("HPBar", ui);
        status.ManaSlider = Ui("ManaBar", ui);
        status.SheildSlider = Ui("ShieldBar", ui);
        status.ScoreText = Label("ScoreText", ui, White);
        var inventory = player.AddComponent<Inventory>();
        inventory.UIPanel = Ui("InventoryPanel", ui);
        // Icons are made with no parent and then taken out of the scene by Host.Prefab. They run
        // and show only as copies made by Instantiate.
        inventory.ElixirImgPrefab = Host.Prefab(Ui("ElixirIcon", null).gameObject);
        inventory.BeadImgPrefab = Host.Prefab(Ui("BlueBeadIcon", null).gameObject);
        player.AddComponent<PlayerMovement>().Speed = 5;
        player.AddComponent<PlayerRotation>().GroundCollider = ground;
        var actions = player.AddComponent<PlayerActions>();
        // The Bullet arguments are speed, mana needed, damage and stun radius. The special attack
        // does no damage but has a stun radius of 6.
        actions.lightAttack = Bullet("LightBullet", 15, 5, 10, 0);
        actions.heavyAttack = Bullet("HeavyBullet", 12, 15, 30, 0);
        actions.specialAttack = Bullet("SpecialBullet", 10, 30, 0, 6);
        Make("Model", V(0, 0, 0), player.transform).AddComponent<Animator>();
        Make("Weapon", V(0.5f, 1, 0.4f), player.transform).AddComponent<StickTransform>();

        var rig = Make("CameraRig", V(0, 0, 0));
        rig.AddComponent<CamFollow>().Target = player.transform;
        // Tagged MainCamera so Camera.main finds it. Looking from (0,15,−8) at the origin gives a
        // downward pitch of asin(15/17), about 62°.
        var eye = Make("Camera", V(0, 15, -8), rig.transform, "MainCamera");
        eye.AddComponent<Camera>();
        eye.transform.LookAt(V(0, 0, 0));

        var bubble = Make("Bubble", V(0, 0, 0));
        bubble.AddComponent<EnemyDeathText>().duration = 1;
        Label("BubbleText", bubble.transform, White);
        // The bubble is finished before it becomes a prefab, so each enemy's copy includes its
        // text child.
        Host.Prefab(bubble);

        var waves = Make("WaveSystem", V(0, 0, 0), tag: "Spawner").AddComponent<WaveSystem>();
        // The arguments run speed, health, attack, regain, score and weight. For example, SlowWeak
        // gets speed 2, health 20, attack 2, regain 10, score 10 and weight 1.
        waves.SlowWeak = Enemy("SlowWeak", 2, 20, 2, 10, 10, 1, bubble);
        waves.SlowStrong = Enemy("SlowStrong", 2, 60, 6, 25, 30, 3, bubble);
        waves.FastWeak = Enemy("FastWeak", 4, 15, 2, 10, 15, 1.5f, bubble);
        waves.FastStrong = Enemy("FastStrong", 4, 40, 4, 20, 25, 2.5f, bubble);
        waves.EnemyParent = Make("Enemies", V(0, 0, 0)).transform;
        waves.WaveLbl = waveLabel;
        waves.MinGroupTime = 5;
        waves.MaxGroupTime = 10;
        waves.WaveTimeGap = 8;
        foreach (var z in new[] { 19f, -19f })
        {
            var spot = Make("Spawner", V(0, 0, z), waves.transform);
            spot.AddComponent<MeshRenderer>();
            var spawner = spot.AddComponent<Spawner>();
            spawner.Parent = waves.EnemyParent;
            spawner.MinTime = 1;
            spawner.MaxTime = 2;

            // The doors sit at z × 0.8, that is ±15.2, between each spawner at ±19 and the middle.
            // Their trigger child shares the door's position.
            var door = Box(Make("Door", V(0, 0, z * 0.8f)), V(4, 3, 0.5f), V(0, 1.5f, 0)).gameObject;
            door.AddComponent<MeshRenderer>();
            var trigger = Box(Make("DoorTrigger", V(0, 0, 0), door.transform), V(4, 2, 2), V(0, 1, 0));
            trigger.isTrigger = true;
            var open = trigger.gameObject.AddComponent<OpenDoor>();
            open.doorHP = 10;
            open.damageFrequency = 5;
            trigger.gameObject.AddComponent<CloseDoor>().waitingTime = 3;
        }

        var shrine = Box(Make("Shrine", V(-10, 0, -10)), V(4, 2, 4), V(0, 1, 0));
        shrine.isTrigger = true;
        var regen = shrine.gameObject.AddComponent<ShrineController>();
        regen.HPRegenRate = 5;
        regen.ManaRegenRate = 10;
        foreach (var (name, z, cost) in new[] { ("Elixir", -10f, 20), ("BlueBead", 10f, 30) })
        {
            // Only the Elixir station gets a tag. Both stations share the one prompt label.
            var station = Box(Make(name + "Station", V(10, 0, z), tag: name == "Elixir" ? "Elixir" : "Untagged"), V(3, 2, 3), V(0, 1, 0));
            station.isTrigger = true;
            var shop = station.gameObject.AddComponent<StationScript>();
            shop.text = prompt;
            shop.Cost = cost;
        }

        var ambient = Make("Ambient", V(0, 0, 0));
        ambient.AddComponent<AudioSource>();
        ambient.AddComponent<SoundEffects>().sounds = new[] { Clip("Wind", 4), Clip("Howl", 3), Clip("Bell", 2) };
    }

    /// <summary>
    /// Copies made with Instantiate keep the Rigidbody and the trigger box, so a copy in the scene
    /// can set off triggers on any collider.
    /// </summary>
    static GameObject Bullet(string name, float speed, float mana, float damage, float stunRadius)
    {
        var shot = Make(name, V(0, 0, 0));
        shot.AddComponent<Rigidbody>();
        Box(shot, V(0.5f, 0.5f, 0.5f), V(0, 0, 0)).isTrigger = true;
        var bullet = shot.AddComponent<Bullet>();
        bullet.speed = speed;
        bullet.manaNeeded = mana;
        bullet.damage = damage;
        bullet.stunRadius = stunRadius;
        return Host.Prefab(shot);
    }

    static WaveSystem.EnemyInfo Enemy(string name, float speed, float health, float attack, float regain, int score, float weight, GameObject bubble)
    {
        // The Enemy tag lets Show count live copies. The prefab itself is out of the scene, so it
        // is not counted.
        var body = Make(name, V(0, 0, 0), tag: "Enemy");
        var enemy = body.AddComponent<Enemy>();
        enemy.BubblePrefab = bubble;
        enemy.movementSpeed = speed;
        enemy.attackSpeed = 1;
        enemy.attackDistance = 1.5f;
        enemy.health = health;
        enemy.attack = attack;
        enemy.regainValue = regain;
        enemy.score = score;
        body.AddComponent<Rigidbody>();
        // In this program NavMeshAgent only reports a desired velocity and never moves the object.
        body.AddComponent<NavMeshAgent>();
        Box(body, V(1, 2, 1), V(0, 1, 0));
        Make("Model", V(0, 0, 0), body.transform).AddComponent<Animator>();
        return new WaveSystem.EnemyInfo { Prefab = Host.Prefab(body), Weight = weight };
    }

    static GameObject Make(string name, Vector3 at, Transform parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        // The parent is set with worldPositionStays false, so nothing is recalculated. With a null
        // parent the local position is the world position.
        made.transform.SetParent(parent, false);
        made.transform.localPosition = at;
        return made;
    }

    static BoxCollider Box(GameObject owner, Vector3 size, Vector3 center)
    {
        // The stub's overlap and raycast tests treat the box as size around center, offset from
        // the object's world position and ignoring rotation.
        var box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        return box;
    }

    static RectTransform Ui(string name, Transform parent)
    {
        // AddComponent<RectTransform> replaces the Transform that every new GameObject starts
        // with, so the object ends up with only the RectTransform.
        var rect = new GameObject(name).AddComponent<RectTransform>();
        rect.SetParent(parent, false);
        return rect;
    }

    static Text Label(string name, Transform parent, Color color)
    {
        var label = Ui(name, parent).gameObject.AddComponent<Text>();
        label.color = color;
        return label;
    }

    /// <summary>
    /// Mono clips at 44100 Hz, so the length in seconds equals the argument.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
}
