/*
 * Checks the finer rules the jobs depend on, reusing the Jobs helpers through the static import:
 * the make-up of waves, caps on regained stats, inventory limits, and how pause and game over
 * handle input. Each test starts from Load or PlayWave, so it begins on a freshly loaded Game
 * scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Jobs;

// The rules that the jobs rest on, where a job's own test does not take them.
public class Rules
{
    [Fact]
    public void OpeningWavesBringTheEnemiesTheirCommentCounts()
    {
        // Each wave is played from a fresh load and its kill counts by kind must match exactly.
        // Wave 4 is the first here with FastStrong, and wave 5 the first with SlowStrong.
        Assert.Equal(new Dictionary<string, int> { ["SlowWeak"] = 8, ["FastWeak"] = 4 }, PlayWave(2));
        Assert.Equal(new Dictionary<string, int> { ["SlowWeak"] = 13, ["FastWeak"] = 7 }, PlayWave(3));
        Assert.Equal(new Dictionary<string, int> { ["SlowWeak"] = 15, ["FastWeak"] = 5, ["FastStrong"] = 5 }, PlayWave(4));
        Assert.Equal(new Dictionary<string, int> { ["SlowWeak"] = 10, ["FastWeak"] = 7, ["FastStrong"] = 5, ["SlowStrong"] = 4 }, PlayWave(5));
    }

    [Fact]
    public void EndlessWavesSpendTheirBudgetOnEveryKindInFourGroups()
    {
        var counts = PlayWave(20);
        var waves = Find<WaveSystem>();
        // Weights are keyed by prefab name, the same key PlayWave counts by, so each count
        // multiplies by its own kind's weight.
        var weights = new[] { waves.SlowWeak, waves.SlowStrong, waves.FastWeak, waves.FastStrong }.ToDictionary(e => e.Prefab.name, e => e.Weight);
        Assert.Equal(4, counts.Count);
        // 4 * 30 + 4 * 12 = 168, which each of the four groups may overshoot by less than one enemy's weight.
        Assert.InRange(counts.Sum(c => c.Value * weights[c.Key]), 168, 168 + 4 * 3);
    }

    [Fact]
    public void ManaRegainedOnAKillStopsAt100()
    {
        Load(2);
        var enemy = Spawn(0, 10);
        // 95 plus the 10 a kill returns would be 105, so mana stops at 100.
        Status.Mana = 95;
        enemy.health = 0;
        Do("wait 0.04");
        Assert.Equal(100, Status.Mana);
    }

    [Fact]
    public void ItemsAreKeptWhenTheirStatIsFull()
    {
        Load(2);
        var inventory = Status.GetComponent<Inventory>();
        inventory.AddItem("Elixir");
        // With HP and mana full, Alpha1 keeps the Elixir; with shield at 100, Alpha2 keeps the
        // BlueBead, so both icons remain.
        Do("press Alpha1");
        Assert.True(inventory.UIPanel.gameObject.activeSelf);
        inventory.AddItem("BlueBead");
        Status.Sheild = 100;
        Do("press Alpha2");
        Assert.Equal(2, inventory.UIPanel.childCount);
    }

    [Fact]
    public void ASecondItemOfAKindIsRefusedAtTheStation()
    {
        Load(2);
        var inventory = Status.GetComponent<Inventory>();
        // AddItem returns false for a second Elixir. The station likewise refuses: it shows its
        // message, keeps all 50 score, and the panel still holds one icon.
        Assert.True(inventory.AddItem("Elixir"));
        Assert.False(inventory.AddItem("Elixir"));
        Status.AddScore(50);
        Status.transform.position = new Vector3(10, 0, -10);
        Do("wait 0.04");
        Do("press Q");
        Assert.Equal(("You can only have one Elixir", 50), (Find<StationScript>().text.text, Status.score));
        Do("wait 0.02");
        Assert.Equal(1, inventory.UIPanel.childCount);
    }

    [Fact]
    public void TheClickAfterResumeFiresNothing()
    {
        Load(2);
        Do("press Escape");
        // The press right after resuming by button fires nothing, so mana stays at 100; the next
        // press costs 5.
        Do("click resumeClicked");
        Do("press Mouse0");
        Do("wait 0.4");
        Assert.Equal(100, Status.Mana);
        Do("press Mouse0");
        Do("wait 0.4");
        Assert.Equal(95, Status.Mana);
        // Resuming with Escape after pausing by button also swallows the next press, leaving mana
        // at 95.
        Do("click pauseClicked");
        Do("press Escape");
        Do("press Mouse0");
        Do("wait 0.4");
        Assert.Equal(95, Status.Mana);
    }

    [Fact]
    public void EscapeDoesNothingAfterGameOver()
    {
        Load(2);
        Do("press Escape");
        // After game over, Escape neither closes the pause menu opened before it nor restarts
        // time.
        Status.HP = 0;
        Do("wait 0.04");
        Do("press Escape");
        Assert.True(Find<Pause>().pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }
}
