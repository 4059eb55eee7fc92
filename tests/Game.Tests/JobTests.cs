using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in's scene is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, through the example's own scene and play for it.</summary>
public class JobTests
{
    /// <summary>
    /// Rows with 0 expect the job to finish with no score, or with no coins left tagged in the
    /// scene.
    /// </summary>
    [Theory]
    [InlineData("boss1", 1600, 120)]
    [InlineData("boss2", 1900, 150)]
    [InlineData("boss3", 2500, 210)]
    [InlineData("boss3stage", 0, 120)]
    [InlineData("boss4", 0, 0)]
    [InlineData("boss5", 0, 0)]
    public void Boss_reaches_the_win_panel_with_its_score_and_coins(string job, int score, int coins)
    {
        Assert.True(Play.Jobs[job]());
        Assert.True(Scenes.player.winPanel.activeSelf);
        Assert.Equal(score, Scenes.player.score);
        Assert.Equal(coins, GameObject.FindGameObjectsWithTag(Tags.coin).Length);
    }

    [Fact]
    public void Boss6_gun_fires_paired_bursts_again_from_each_enable()
    {
        Assert.True(Play.Boss6Gun());
        BOSS_6_GunController gun = GameObject.Find("BOSS_6_Gun").GetComponent<BOSS_6_GunController>();
        // Disabling then enabling the gun must start its paired bursts again; 22 is the Bullet_gun
        // tally across both the play and this enable.
        gun.gameObject.SetActive(false);
        gun.gameObject.SetActive(true);
        Assert.Equal(22, Tally.counts["Bullet_gun"]);
    }

    [Fact]
    public void Bombs_hit_the_player_for_30_and_one_leaving_the_play_area_goes_back_to_the_pool()
    {
        Assert.True(Play.Bombs());
        Assert.Equal(70, Scenes.player.health);
    }

    [Fact]
    public void Lightning_targets_fall_in_order_of_distance()
    {
        Scenes.Lightning();
        var targets = new List<GameObject>();
        foreach (string name in new[] { "Chicken", "MediumEnemy", "BOSS_1_weapon1", "BOSS_1", "HighChicken" }) targets.Add(GameObject.Find(name));
        var fallen = new List<string>();
        // Steps 16 seconds at 60 frames a second and records each target on the first frame it is
        // inactive, so the list keeps the falling order.
        for (int frame = 0; frame < 16 * 60; frame++)
        {
            Engine.Frame(1f / 60);
            foreach (GameObject target in targets)
            {
                if (!target.activeSelf && !fallen.Contains(target.name)) fallen.Add(target.name);
            }
        }
        Assert.Equal(new[] { "Chicken", "MediumEnemy", "BOSS_1_weapon1", "BOSS_1" }, fallen);
        Assert.Equal(500, targets[4].GetComponent<Enemy>().Health);
    }

    [Fact]
    public void Loading_loads_home_first_then_the_scene_named_and_returns_tagged_objects()
    {
        Assert.True(Play.Loading());
    }
}
