/*
 * Plays each scene of the game through the host's keys, pointer and frame stepping, and checks
 * what a player would see and feel. Every test starts with Load, which resets the shared time
 * scale and pointer before it loads a scene by index, because engine state carries over from test
 * to test. The helpers look up the live scene again on each call, so a test can keep using Status
 * after the scene reloads. PlayWave builds on Load to run one whole wave and report its enemy
 * counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, on the scenes as the start builds them, played through the host's keys, pointer and frames.
public class Jobs
{
    /// <summary>
    /// Looked up on every use, so it finds the new player object after a scene reload such as a
    /// restart.
    /// </summary>
    internal static PlayerStatus Status => Find<PlayerStatus>();
    internal static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Collects components from every object the host tracks, including several on one object,
    /// where Find returns only one.
    /// </summary>
    internal static T[] All<T>() => Host.Objects.SelectMany(g => g.GetComponents<T>()).ToArray();
    internal static void Do(string line) => Commands.Do(line);
    internal static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Resets what earlier tests may leave behind. Pause and game over set the time scale to 0, and
    /// the pointer is moved to the screen centre so that aiming starts from a known place.
    /// </summary>
    internal static void Load(int scene)
    {
        Scenes.Register();
        Time.timeScale = 1;
        Host.Pointer(Camera.Width / 2, Camera.Height / 2);
        SceneManager.LoadScene(scene);
        // Advances the host by two steps so the loaded scene's objects have run before the test
        // inspects them.
        Commands.Run(2 * Host.Step);
    }

    /// <summary>
    /// Places one enemy from the SlowWeak prefab at (x, 0, z), outside any wave, and returns its
    /// Enemy component so a test can read or change its health, speed and slowing.
    /// </summary>
    internal static Enemy Spawn(float x, float z)
    {
        var enemy = Object.Instantiate(Find<WaveSystem>().SlowWeak.Prefab);
        enemy.transform.position = new Vector3(x, 0, z);
        return enemy.GetComponent<Enemy>();
    }

    // Plays a wave from its start until the next is prepared, killing each enemy as it comes; counts them by kind.
    internal static Dictionary<string, int> PlayWave(int wave)
    {
        Load(2);
        var waves = Find<WaveSystem>();
        waves.waveNum = wave;
        var seen = new HashSet<Enemy>();
        // Stops as soon as waveNum moves on; the 20000-frame cap only keeps a stuck wave from
        // looping forever.
        for (int frame = 0; frame < 20000 && waves.waveNum == wave; frame++)
        {
            // HashSet.Add is true only the first time, so each enemy is zeroed and counted once
            // even if it is still listed on later frames.
            foreach (var enemy in All<Enemy>()) if (seen.Add(enemy)) enemy.health = 0;
            Host.Frame();
        }
        // A wave that never ended, or that skipped ahead, fails here rather than returning partial
        // counts.
        Assert.Equal(wave + 1, waves.waveNum);
        // Counts enemies by object name; for example, ten SlowWeak kills give { SlowWeak: 10 }.
        return seen.GroupBy(e => e.name).ToDictionary(g => g.Key, g => g.Count());
    }

    [Fact]
    public void IntroPlaysThenOpensTheMainMenuOrIsSkipped()
    {
        Load(0);
        // The intro switches scenes by itself between 2.9 and 3.1 seconds after loading.
        Commands.Run(2.9f);
        Assert.Equal("Intro", Scene);
        Commands.Run(0.2f);
        Assert.Equal("MainMenu", Scene);
        // Reloads so the skip button is tried on a fresh intro.
        Load(0);
        Do("click toMainMenu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MainMenuStartsTheGameOrQuits()
    {
        Load(1);
        Do("click onStartClick");
        Assert.Equal("Game", Scene);
        Load(1);
        Do("click onQuitClick");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void KeysMoveThePlayerAtSpeedAndDiagonalsNoFaster()
    {
        Load(2);
        // One second of W moves the player to z 5, so walking speed is 5 units a second.
        Do("hold W 1");
        Assert.Equal(5, Status.transform.position.z, 3);
        // Holding down and right together still leaves the player exactly 5 from where it stood,
        // not about 7.07 (5 times root 2), so diagonal movement is not faster.
        Do("hold DownArrow D 1");
        Assert.Equal(5, Vector3.Distance(Status.transform.position, new Vector3(0, 0, 5)), 3);
    }

    [Fact]
    public void PlayerTurnsToThePointerButNotWhilePaused()
    {
        Load(2);
        // This pointer position turns the player to yaw 90 with no tilt; while paused, moving the
        // pointer elsewhere leaves the yaw at 90.
        Do("mouse 700 300");
        Do("wait 0.1");
        Assert.Equal(90, Status.transform.eulerAngles.y, 1);
        Assert.Equal(0, Status.transform.eulerAngles.x, 1);
        Do("press Escape");
        Do("mouse 100 300");
        Do("wait 0.1");
        Assert.Equal(90, Status.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ClicksFireTheirBulletsForTheirManaUntilWalls()
    {
        Load(2);
        Do("mouse 400 500");
        // A click fires one LightBullet for 5 mana (100 to 95), and 0.4 s later it has moved
        // forward past z 0.5.
        Do("press Mouse0");
        Do("wait 0.4");
        Assert.Equal(95, Status.Mana);
        Assert.Equal("LightBullet", All<Bullet>().Single().name);
        Assert.True(All<Bullet>().Single().transform.position.z > 0.5f);
        // Holding costs 15 more mana (95 to 80) and the right button costs 30 (80 to 50). The
        // sorted names then show one bullet of each of the three kinds in flight.
        Do("hold Mouse0 0.3");
        Do("wait 0.4");
        Assert.Equal(80, Status.Mana);
        Do("press Mouse1");
        Do("wait 0.4");
        Assert.Equal(50, Status.Mana);
        Assert.Equal(new[] { "HeavyBullet", "LightBullet", "SpecialBullet" }, All<Bullet>().Select(b => b.name).Order());
        // With 4 mana, below the 5 a light shot costs, the click fires nothing, and after 3 s
        // every earlier bullet has hit a wall and is gone.
        Status.Mana = 4;
        Do("press Mouse0");
        Do("wait 3");
        Assert.Equal(4, Status.Mana);
        Assert.Empty(All<Bullet>());
    }

    [Fact]
    public void BulletsDamageOrSlowTheEnemiesTheyMeet()
    {
        Load(2);
        // One enemy in the bullet's path, one 3 units to the side and one far behind the player.
        var hit = Spawn(0, 6);
        var beside = Spawn(3, 6);
        var away = Spawn(0, -15);
        Do("mouse 400 500");
        Do("press Mouse0");
        Do("wait 1");
        // The light bullet takes 10 from the enemy it hits, leaving 10, and is used up; the enemy
        // to the side keeps its 20.
        Assert.Equal(10, hit.health);
        Assert.Equal(20, beside.health);
        Assert.Empty(All<Bullet>());
        // The special bullet deals no damage. It slows enemies near its path, including the one 3
        // units aside, to a speed of 1, and the slow wears off within 4 more seconds.
        Do("press Mouse1");
        Do("wait 1");
        Assert.Equal(10, hit.health);
        Assert.True(hit.slowed && beside.slowed && !away.slowed);
        Assert.Equal(1, hit.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Do("wait 4");
        Assert.False(hit.slowed);
    }

    [Fact]
    public void EnemiesChaseAndHitShieldFirstAndDieForScoreManaAndABubble()
    {
        Load(2);
        var enemy = Spawn(0, 3);
        // An enemy 3 units away reaches the player and strikes within 1.2 s. The single shield
        // point is spent and HP drops from 100 to 99.
        Status.Sheild = 1;
        Do("wait 1.2");
        Assert.Equal(0, Status.Sheild);
        Assert.Equal(99, Status.HP);
        Status.Mana = 50;
        // Zeroing health destroys the enemy within a few frames: score gains 10, mana goes from 50
        // to 60, and a "+10" bubble appears and is gone a second later.
        enemy.health = 0;
        Do("wait 0.04");
        Assert.False(enemy);
        Assert.Equal(10, Status.score);
        Assert.Equal(60, Status.Mana);
        Assert.Equal("+10", All<Text>().Single(t => t.name == "BubbleText").text);
        Do("wait 1");
        Assert.DoesNotContain(All<Text>(), t => t.name == "BubbleText");
    }

    [Fact]
    public void WaveOneReleasesTenEnemiesThenPreparesWaveTwo()
    {
        Load(2);
        var label = Find<WaveSystem>().WaveLbl.GetComponent<Text>();
        Assert.Equal("Prepare for Wave 1", label.text);
        // The prepare message holds until somewhere between 3.9 and 4.1 s, and 1.2 s after the
        // wave starts its label is still fully opaque.
        Do("wait 3.9");
        Assert.Equal("Prepare for Wave 1", label.text);
        Do("wait 0.2");
        Assert.Equal("Wave 1 Started!", label.text);
        Do("wait 1.2");
        Assert.Equal(1, label.color.a);
        // Steps frames until every spawner's queue is empty, with a 1000-frame cap, so all ten
        // enemies are out before they are counted.
        for (int frame = 0; frame < 1000 && All<Spawner>().Any(s => s.Queue.Count > 0); frame++) Host.Frame();
        Do("wait 0.04");
        Assert.Equal(("Wave 1 Started!", 10), (label.text, All<Enemy>().Length));
        // PlayWave reloads the scene, so the ten enemies it counts come from a second run of wave
        // 1, after which the label names wave 2.
        Assert.Equal(new Dictionary<string, int> { ["SlowWeak"] = 10 }, PlayWave(1));
        Assert.Equal("Prepare for Wave 2", Find<WaveSystem>().WaveLbl.GetComponent<Text>().text);
    }

    [Fact]
    public void HudFollowsHpManaShieldAndScore()
    {
        Load(2);
        // Bars scale by value over 100: HP 40 gives x 0.4 and mana 25 gives 0.25, while the shield
        // bar scales on y, so 50 gives 0.5.
        Status.HP = 40;
        Status.Mana = 25;
        Status.Sheild = 50;
        Status.AddScore(7);
        Do("wait 0.02");
        Assert.Equal(new Vector3(0.4f, 1, 1), Status.HPSlider.localScale);
        Assert.Equal(new Vector3(0.25f, 1, 1), Status.ManaSlider.localScale);
        Assert.Equal(new Vector3(1, 0.5f, 1), Status.SheildSlider.localScale);
        Assert.Equal("Score: 7", Status.ScoreText.text);
    }

    [Fact]
    public void KeysUseTheirSlotsAndThePanelShowsAnIconAnItem()
    {
        Load(2);
        var inventory = Status.GetComponent<Inventory>();
        // Alpha2 uses the BlueBead, setting shield to 100 and leaving only the Elixir icon. Alpha1
        // then fills HP and mana, and the emptied panel is hidden.
        inventory.AddItem("Elixir");
        inventory.AddItem("BlueBead");
        Status.HP = 30;
        Status.Mana = 20;
        Do("press Alpha2");
        Assert.Equal(100, Status.Sheild);
        Assert.Equal(new[] { "ElixirIcon" }, inventory.UIPanel.Cast<Transform>().Select(t => t.gameObject.name));
        Do("press Alpha1");
        Assert.Equal((100, 100), (Status.HP, Status.Mana));
        Assert.False(inventory.UIPanel.gameObject.activeSelf);
    }

    [Fact]
    public void StationPromptsInsideAndSellsForCostOnceAWave()
    {
        Load(2);
        var prompt = Find<StationScript>().text;
        Status.AddScore(50);
        // Standing at (10, 0, -10) puts the player at the station, which shows its prompt at full
        // alpha.
        Status.transform.position = new Vector3(10, 0, -10);
        Do("wait 0.04");
        Assert.Equal(("Press (Q) to Buy HP & Mana", 1f), (prompt.text, prompt.color.a));
        // Q buys for 20 score (50 to 30) and gives an item that Alpha1 then uses to raise HP from
        // 50 to 100.
        Do("press Q");
        Assert.Equal(30, Status.score);
        Status.HP = 50;
        Do("press Alpha1");
        Assert.Equal(100, Status.HP);
        // A second Q in the same wave neither charges nor adds an item, so the emptied panel stays
        // hidden.
        Do("press Q");
        Assert.Equal((30, false), (Status.score, Status.GetComponent<Inventory>().UIPanel.gameObject.activeSelf));
        Status.transform.position = new Vector3(0, 0, 0);
        Do("wait 0.04");
        Assert.Equal(0, prompt.color.a);
    }

    [Fact]
    public void ShrineRaisesHpAndManaAtTheirRatesUpTo100()
    {
        Load(2);
        Status.HP = 50;
        Status.Mana = 50;
        // At the shrine, one second adds 5 HP and 10 mana. Five more seconds would take mana to
        // 110, but it stops at 100.
        Status.transform.position = new Vector3(-10, 0, -10);
        Do("wait 1");
        Assert.Equal(55, Status.HP, 0);
        Assert.Equal(60, Status.Mana, 0);
        Do("wait 5");
        Assert.Equal(100, Status.Mana);
    }

    [Fact]
    public void EnemiesInTheTriggerOpenTheDoorAtDoorHpAndItClosesAgain()
    {
        Load(2);
        // This is the first door trigger. Its parent is the door, whose renderer and collider show
        // whether it is shut.
        var trigger = All<OpenDoor>().First().transform;
        var door = trigger.parent.GetComponent<MeshRenderer>();
        // Two enemies stand still in the trigger. The door is still shut at 0.9 s, open by 1.1 s,
        // and shut again within 3.1 s more.
        foreach (var x in new[] { -1f, 1f }) Spawn(x, trigger.position.z).movementSpeed = 0;
        Do("wait 0.9");
        Assert.True(door.enabled);
        Do("wait 0.2");
        Assert.False(door.enabled || trigger.parent.GetComponent<Collider>().enabled);
        Do("wait 3.1");
        Assert.True(door.enabled && trigger.parent.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void EscapeOrTheButtonsPauseAndResume()
    {
        Load(2);
        // Escape and the pause button both pause, setting time scale to 0 and swapping the pause
        // button for the menu. Escape and resume set it back to 1, and the menu button leaves for
        // MainMenu.
        var pause = Find<Pause>();
        Do("press Escape");
        Assert.True(pause.isPaused() && pause.pauseMenu.activeSelf && !pause.pauseButton.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Do("press Escape");
        Assert.False(pause.isPaused() || pause.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Do("click pauseClicked");
        Assert.True(pause.isPaused() && pause.pauseMenu.activeSelf);
        Do("click resumeClicked");
        Assert.Equal(1, Time.timeScale);
        Do("click toMainMenuClicked");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void GameOverShowsTheScoreStopsTimeAndRestarts()
    {
        Load(2);
        // At HP 0 the game-over panel shows the score of 40 and stops time. Restart reloads Game
        // with full HP, time running and the panel hidden.
        Status.AddScore(40);
        Status.HP = 0;
        Do("wait 0.04");
        var over = Find<GameOver>();
        Assert.True(over.gameoverPanel.activeSelf);
        Assert.Equal("Your score is 40", over.scoreText.text);
        Assert.Equal(0, Time.timeScale);
        Do("click restartClicked");
        Assert.Equal(("Game", 100f, 1f), (Scene, Status.HP, Time.timeScale));
        Assert.False(Find<GameOver>().gameoverPanel.activeSelf);
    }

    [Fact]
    public void CameraFollowsThePlayerSmoothly()
    {
        Load(2);
        var rig = Find<CamFollow>().transform;
        // The rig trails the player. After 1 s of D the player is at x 5 and the rig is between 3
        // and 4.9; 2 s later it is within 0.1 of 5.
        Do("hold D 1");
        Assert.InRange(rig.position.x, 3, 4.9f);
        Do("wait 2");
        Assert.Equal(5, rig.position.x, 1);
    }

    [Fact]
    public void AmbientSoundPlaysAClipWithin15Seconds()
    {
        Load(2);
        var ambient = Find<SoundEffects>();
        // No clip is set at the start; by 15.1 s one from the sounds list has been chosen.
        Assert.Null(ambient.GetComponent<AudioSource>().clip);
        Do("wait 15.1");
        Assert.Contains(ambient.GetComponent<AudioSource>().clip, ambient.sounds);
    }

    [Fact]
    public void WeaponStaysInThePlayersHand()
    {
        Load(2);
        var weapon = Find<StickTransform>().transform;
        var place = weapon.localPosition;
        // The weapon is pushed off its place and must be back at its starting local position after
        // 0.2 s of walking.
        weapon.localPosition = new Vector3(3, 3, 3);
        Do("hold W 0.2");
        Assert.Equal(place, weapon.localPosition);
    }
}
