/*
 * Checks single game rules one boss or scene at a time. Each test builds a scene through Scenes
 * and steps frames through Engine. It then fires player bullets, downs parts or lowers health
 * directly, and asserts on health, sliders, active flags, score, coins and bullet tallies. Shared
 * helpers repeat one check for several bosses and act on whatever scene is current, so each is
 * called right after its boss is built.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void A_part_of_boss1_or_boss2_is_hit_through_its_HealthBossManager_and_pays_once()
    {
        BOSS_1_Controller boss1 = Scenes.Boss1();
        PaysOnceThroughItsHealthManager(boss1.fire_points[0]);
        BOSS_2_Controller boss2 = Scenes.Boss2();
        PaysOnceThroughItsHealthManager(boss2.fire_points[1]);
    }

    /// <summary>
    /// Resets the part to 100 health so that one player bullet kills it and adds 300 score. Two
    /// more direct hits on the dead part must add no score, and the 30 coins counted a second later
    /// show the payout happened once.
    /// </summary>
    static void PaysOnceThroughItsHealthManager(GameObject part)
    {
        Engine.Run(3);
        HealthBossManager health = part.GetComponent<HealthBossManager>();
        health.Health = 100;
        SimplePool.Spawn(Scenes.bullets[0], part.transform.position, Quaternion.identity);
        Engine.Frame(0.02f);
        Assert.Equal(0, health.Health);
        Assert.Equal(300, Scenes.player.score);
        health.DecreaseHealthBoss(100);
        health.DecreaseHealthBoss(100);
        Engine.Run(1);
        Assert.False(part.activeSelf);
        Assert.Equal(300, Scenes.player.score);
        Assert.Equal(30, GameObject.FindGameObjectsWithTag(Tags.coin).Length);
    }

    [Fact]
    public void A_core_takes_no_hit_until_its_last_fire_point_falls_and_opens_at_once()
    {
        BOSS_1_Controller boss1 = Scenes.Boss1();
        ShutUntilTheLastPartFalls(boss1.gameObject, boss1.healthBar, boss1.fire_points);
        BOSS_2_Controller boss2 = Scenes.Boss2();
        ShutUntilTheLastPartFalls(boss2.gameObject, boss2.healthBar, boss2.fire_points);
        BOSS_3_Controller boss3 = Scenes.Boss3();
        ShutUntilTheLastPartFalls(boss3.gameObject, boss3.healthBar, boss3.fire_points);
        BOSS_4_Controller boss4 = Scenes.Boss4();
        ShutUntilTheLastPartFalls(boss4.gameObject, boss4.healthBar, boss4.fire_points);
        BOSS_5_Controller boss5 = Scenes.Boss5();
        ShutUntilTheLastPartFalls(boss5.gameObject, boss5.healthBar, boss5.all_guns);
    }

    /// <summary>
    /// For each part in turn, the core is shot and must keep its full bar value with the bar
    /// hidden. Only once the last part is down does the bar show, and the very next shot takes 100
    /// off.
    /// </summary>
    static void ShutUntilTheLastPartFalls(GameObject core, Slider bar, GameObject[] parts)
    {
        Engine.Run(3);
        float full = bar.value;
        foreach (GameObject part in parts)
        {
            Play.Fire(core, 0);
            Assert.Equal(full, bar.value);
            Assert.False(bar.gameObject.activeSelf);
            Down(part);
        }
        Assert.True(bar.gameObject.activeSelf);
        Play.Fire(core, 0);
        Assert.Equal(full - 100, bar.value);
    }

    static void Down(GameObject part)
    {
        // Brings a part down through Play.Down and requires it inactive, so each later step starts
        // from a known set of fallen parts.
        Play.Down(part, false, 0.05f);
        Assert.False(part.activeSelf);
    }

    [Fact]
    public void Hidden_guns_come_out_only_when_their_pair_has_fallen_and_only_once()
    {
        GameObject[] boss3 = Scenes.Boss3().fire_points;
        Engine.Run(3);
        // On boss3, points 3 and 4 stay hidden after point 1 and BOSS_3_weapon3 fall, and come out
        // only when point 2 falls too.
        Down(boss3[1]);
        Down(GameObject.Find("BOSS_3_weapon3"));
        Assert.False(boss3[3].activeSelf || boss3[4].activeSelf);
        Down(boss3[2]);
        Assert.True(boss3[3].activeSelf && boss3[4].activeSelf);
        // A fresh boss3 with every point from 1 on downed, the still hidden pair included, must
        // not bring the pair out when BOSS_3_weapon3 falls last.
        boss3 = Scenes.Boss3().fire_points;
        Engine.Run(3);
        foreach (GameObject part in boss3.Skip(1)) Down(part);
        Down(GameObject.Find("BOSS_3_weapon3"));
        Assert.False(boss3[3].activeSelf || boss3[4].activeSelf);

        BOSS_4_Controller core4 = Scenes.Boss4();
        GameObject[] boss4 = core4.fire_points;
        Engine.Run(3);
        // On boss4, points 4 and 5 come out only after points 0, 2 and 3 are down. Once downed
        // they stay down when point 1 falls, and the core bar then shows.
        Down(boss4[0]);
        Down(boss4[2]);
        Assert.False(boss4[4].activeSelf || boss4[5].activeSelf);
        Down(boss4[3]);
        Assert.True(boss4[4].activeSelf && boss4[5].activeSelf);
        Down(boss4[4]);
        Down(boss4[5]);
        Down(boss4[1]);
        Assert.False(boss4[4].activeSelf || boss4[5].activeSelf);
        Assert.True(core4.healthBar.gameObject.activeSelf);

        BOSS_5_Controller boss5 = Scenes.Boss5();
        Engine.Run(3);
        Down(boss5.all_guns[0]);
        Assert.False(boss5.all_guns[2].activeSelf || boss5.all_guns[3].activeSelf);
        Down(boss5.all_guns[1]);
        Assert.True(boss5.all_guns[2].activeSelf && boss5.all_guns[3].activeSelf);
        Assert.False(boss5.healthBar.gameObject.activeSelf);
    }

    [Fact]
    public void Each_player_bullet_kind_takes_its_damage_and_a_missile_is_spent()
    {
        GameObject turret = Scenes.Boss3().fire_points[0];
        TakesEachKind(turret, turret.GetComponent<BOSS_3_weapon1>().healthBar);
        GameObject part = Scenes.Boss1().fire_points[0];
        TakesEachKind(part, part.GetComponent<HealthBossManager>().healthBar);
    }

    /// <summary>
    /// Hits the target with five bullet kinds in turn. The bar reads 2900 after kind 0 and 100 less
    /// after each later kind, down to 2500 after kind 4, so every kind takes 100 off. Only kind 1
    /// is spent by its hit.
    /// </summary>
    static void TakesEachKind(GameObject target, Slider bar)
    {
        Engine.Run(3);
        for (int kind = 0; kind < 5; kind++)
        {
            GameObject bullet = SimplePool.Spawn(Scenes.bullets[kind], target.transform.position, Quaternion.identity);
            Engine.Frame(0.02f);
            Assert.Equal(2900 - 100 * kind, bar.value);
            Assert.Equal(kind != 1, bullet.activeSelf);
            // Despawning and stepping a frame keeps a still active bullet from hitting again and
            // skewing the next reading.
            SimplePool.Despawn(bullet);
            Engine.Frame(0.02f);
        }
    }

    [Fact]
    public void Boss3_manager_changes_stage_below_25000_and_18000_at_once_and_stops_shooting_and_its_lasers_at_death()
    {
        BOSS_3_Manager boss = Scenes.Boss3Stage();
        HealthBossManager health = boss.GetComponent<HealthBossManager>();
        Engine.Run(3);
        // The first 5000 must cross no stage line, so no coins appear. The next 8000 crosses both
        // lines named in the test in one hit, and 60 coins appear.
        health.DecreaseHealthBoss(5000);
        Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.coin));
        health.DecreaseHealthBoss(8000);
        Assert.Equal(60, GameObject.FindGameObjectsWithTag(Tags.coin).Length);
        Assert.True(boss.electricEffect.activeSelf);
        for (int frame = 0; frame < 20 * 60 && !boss.laserCollider1.activeSelf; frame++) Engine.Frame(1f / 60);
        Assert.True(boss.laserCollider1.activeSelf);
        Assert.True(Tally.counts["Bullet_tail"] > 0);
        health.DecreaseHealthBoss(17000);
        Engine.Run(2);
        Assert.False(boss.laserCollider1.activeSelf || boss.laserCollider2.activeSelf || boss.particleLaser1.gameObject.activeSelf);
        // Sums every tally whose key starts with Bullet; ten more seconds must leave the sum
        // unchanged, so nothing shoots after death.
        int fired = Tally.counts.Where(count => count.Key.StartsWith("Bullet")).Sum(count => count.Value);
        Engine.Run(10);
        Assert.Equal(fired, Tally.counts.Where(count => count.Key.StartsWith("Bullet")).Sum(count => count.Value));
        Assert.True(Scenes.player.winPanel.activeSelf);
    }

    [Fact]
    public void Lightning_locks_without_hitting_above_y5_and_destroys_a_dead_parts_boss_point()
    {
        Scenes.Lightning();
        foreach (string name in new[] { "Chicken", "MediumEnemy", "BOSS_1" }) GameObject.Find(name).SetActive(false);
        WeaponLightningBolt bolt = GameObject.Find("LightningBolt").GetComponent<WeaponLightningBolt>();
        Enemy high = GameObject.Find("HighChicken").GetComponent<Enemy>();
        Engine.Run(1);
        // The bolt's end point is parented to the high target, so it is locked on, yet the target
        // keeps 500 health. Moved down to y 4, it starts taking damage.
        Assert.Equal(high.transform, bolt.EndPos.parent);
        Assert.Equal(500, high.Health);
        high.transform.position = new Vector3(1.5f, 4, 0);
        Engine.Run(1);
        Assert.True(high.Health < 500);

        Scenes.Lightning();
        foreach (string name in new[] { "Chicken", "MediumEnemy", "HighChicken" }) GameObject.Find(name).SetActive(false);
        HealthBossManager part = GameObject.Find("BOSS_1_weapon1").GetComponent<HealthBossManager>();
        // With only BOSS_1_weapon1 and the boss left, the bolt must bring the part to 0 health
        // within 600 frames, and its first boss point must then be inactive.
        for (int frame = 0; part.Health > 0 && frame < 600; frame++) Engine.Frame(1f / 60);
        Assert.False(part.bossPoints[0].activeSelf);
    }

    [Fact]
    public void Loading_forces_home_only_on_its_first_load_and_sets_time_back()
    {
        TestCrash.firstScene = true;
        ManagerGame.SCENE_NAME = "Level2";
        Scenes.Loading();
        // Time is skewed after the scene is built, so the assert shows that the loading run itself
        // restores 1 and 0.02.
        Time.timeScale = 0.5f;
        Time.fixedDeltaTime = 0.01f;
        Engine.Run(0.5f);
        Assert.Equal(("Home", "Home", 1f, 0.02f), (SceneManager.GetActiveScene().name, ManagerGame.SCENE_NAME, Time.timeScale, Time.fixedDeltaTime));
        ManagerGame.SCENE_NAME = "Level2";
        Scenes.Loading();
        Engine.Run(0.5f);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void A_bomb_follows_the_player_only_while_inside_its_radar()
    {
        Scenes.Bombs().SpawnBom(1, 0);
        Engine.Run(6);
        BomController bom = GameObject.FindWithTag("Bom").GetComponent<BomController>();
        Assert.False(bom.bFollow);
        // A spot 1.2 units right of the bomb is inside its radar and (5, -3) is outside. No hit
        // lands meanwhile, so health stays 100.
        Scenes.player.transform.position = bom.transform.position + new Vector3(1.2f, 0, 0);
        Engine.Run(0.1f);
        Assert.True(bom.bFollow);
        Scenes.player.transform.position = new Vector3(5, -3, 0);
        Engine.Run(0.1f);
        Assert.False(bom.bFollow);
        Assert.Equal(100, Scenes.player.health);
    }
}
