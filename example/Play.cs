using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays each job: builds its scene, runs it in simulated time, plays the player by putting player
/// bullets on its targets, and prints what happens, each line with its simulated time.
/// </summary>
public static class Play
{
    /// <summary>The jobs by scene name.</summary>
    public static readonly Dictionary<string, Func<bool>> Jobs = new Dictionary<string, Func<bool>>
    {
        ["boss1"] = Boss1,
        ["boss2"] = Boss2,
        ["boss3"] = Boss3,
        ["boss3stage"] = Boss3Stage,
        ["boss4"] = Boss4,
        ["boss5"] = Boss5,
        ["boss6gun"] = Boss6Gun,
        ["bombs"] = Bombs,
        ["lightning"] = Lightning,
        ["loading"] = Loading,
    };

    static readonly List<(string label, Func<object> read, object[] last)> watches = new List<(string, Func<object>, object[])>();
    static float clock;
    static int shots;

    public static bool Boss1()
    {
        BOSS_1_Controller core = Scenes.Boss1();
        return Boss("boss1", core.gameObject, core.healthBar, core.fire_points, false);
    }

    public static bool Boss2()
    {
        BOSS_2_Controller core = Scenes.Boss2();
        return Boss("boss2", core.gameObject, core.healthBar, core.fire_points, false);
    }

    public static bool Boss3()
    {
        BOSS_3_Controller core = Scenes.Boss3();
        return Boss("boss3", core.gameObject, core.healthBar, core.fire_points, true);
    }

    public static bool Boss4()
    {
        BOSS_4_Controller core = Scenes.Boss4();
        return Boss("boss4", core.gameObject, core.healthBar, core.fire_points, false);
    }

    public static bool Boss5()
    {
        BOSS_5_Controller core = Scenes.Boss5();
        return Boss("boss5", core.gameObject, core.healthBar, core.all_guns, false);
    }

    /// <summary>
    /// The boss flies in; the player fires at the shut core, then downs the parts in order, then the
    /// core, and waits for the win panel.
    /// </summary>
    static bool Boss(string job, GameObject core, Slider coreBar, GameObject[] parts, bool allKinds)
    {
        Begin();
        Watch("core open", () => coreBar.gameObject.activeSelf);
        Watch("core up", () => core.activeSelf);
        for (int i = 0; i < parts.Length; i++)
        {
            GameObject part = parts[i];
            Watch($"part {i} ({part.name}) up", () => part.activeSelf);
        }
        Run(3);
        float health = coreBar.value;
        Fire(core, 0);
        Print($"the player fired at the shut core: its health {health} -> {coreBar.value}");
        foreach (GameObject part in parts) Down(part, allKinds, 0.05f);
        Down(core, allKinds, 0.05f);
        return End(job, Until(() => Scenes.player.winPanel.activeSelf, 20));
    }

    /// <summary>The player wears the boss down at 500 a second, through both stage changes to its death.</summary>
    public static bool Boss3Stage()
    {
        BOSS_3_Manager boss = Scenes.Boss3Stage();
        Begin();
        FieldInfo stage = typeof(BOSS_3_Manager).GetField("StateBoss", BindingFlags.Instance | BindingFlags.NonPublic);
        Print("stage: 0");
        Watch("stage", () => stage.GetValue(boss));
        Watch("tail", () => boss.TailAnimator.stateHash == Animator.StringToHash("TailFire") ? "fires" : "idle");
        Watch("lasers sweeping", () => boss.laserCollider1.activeSelf);
        Run(3);
        Down(boss.gameObject, false, 0.2f);
        bool won = Until(() => Scenes.player.winPanel.activeSelf, 20);
        foreach (string kind in new[] { "Bullet_ring", "Bullet_machine", "Bullet_tail" })
        {
            Print($"{kind} fired: {Tally.counts.GetValueOrDefault(kind)}");
        }
        return End("boss3stage", won);
    }

    /// <summary>Ten seconds of the twin gun: bursts of five paired shots, 0.6 s apart, 3 s between bursts.</summary>
    public static bool Boss6Gun()
    {
        BOSS_6_GunController gun = Scenes.Boss6Gun();
        Begin();
        Print($"bullets fired: {Tally.counts.GetValueOrDefault("Bullet_gun")}");
        Watch("bullets fired", () => Tally.counts.GetValueOrDefault("Bullet_gun"));
        Run(10);
        bool shown = gun.m_animator.stateHash == Animator.StringToHash("GunShot") && gun.FirePoint.All(point => point.GetComponent<ParticleSystem>().isPlaying)
            && SoundManager.instance.enemyShot1.isPlaying;
        return End("boss6gun", shown && Tally.counts.GetValueOrDefault("Bullet_gun") == 20);
    }

    /// <summary>
    /// Three bombs settle; the player flies into the first one's radar and is hit; the second is
    /// pushed out of the play area; the third stays.
    /// </summary>
    public static bool Bombs()
    {
        BomWeaponController weapon = Scenes.Bombs();
        Begin();
        weapon.SpawnBom(3, 0.5f);
        Watch("bombs on the field", () => GameObject.FindGameObjectsWithTag("Bom").Length);
        Run(7);
        GameObject[] boms = GameObject.FindGameObjectsWithTag("Bom");
        Print("the player flies into the first bomb's radar");
        Scenes.player.transform.position = boms[0].transform.position + new Vector3(1.2f, 0, 0);
        Run(1);
        Scenes.player.transform.position = new Vector3(5, -3, 0);
        Print("the second bomb is pushed out of the play area");
        boms[1].transform.position = new Vector3(0, -20, 0);
        Run(0.5f);
        return End("bombs", Scenes.player.health == 70 && !boms[0].activeSelf && !boms[1].activeSelf && boms[2].activeSelf);
    }

    /// <summary>The bolt wears down each target in range in turn, nearest first; the one above y = 5 is only locked.</summary>
    public static bool Lightning()
    {
        WeaponLightningBolt bolt = Scenes.Lightning();
        Begin();
        Watch("bolt target", () => bolt.EndPos.parent.GetComponent<BossPointManager>()?.parentBoss.name ?? bolt.EndPos.parent.name);
        foreach (string name in new[] { "Chicken", "HighChicken" })
        {
            Enemy chicken = GameObject.Find(name).GetComponent<Enemy>();
            Watch($"{name} health", () => chicken.Health);
        }
        MediumEnemyManager medium = GameObject.Find("MediumEnemy").GetComponent<MediumEnemyManager>();
        Watch("MediumEnemy health", () => medium.Health);
        foreach (string name in new[] { "BOSS_1_weapon1", "BOSS_1" })
        {
            HealthBossManager part = GameObject.Find(name).GetComponent<HealthBossManager>();
            Watch($"{name} health", () => part.Health);
        }
        Run(16);
        return End("lightning", bolt.EndPos.parent.name == "HighChicken" && GameObject.Find("HighChicken").GetComponent<Enemy>().Health == 500
            && Scenes.player.winPanel.activeSelf);
    }

    /// <summary>The first loading screen loads Home and returns the tagged objects; a second one loads ManagerGame.SCENE_NAME.</summary>
    public static bool Loading()
    {
        Begin();
        TestCrash.firstScene = true;
        ManagerGame.SCENE_NAME = "Level1";
        bool home = LoadingScreen() == "Home" && new[] { Tags.chicken, Tags.coin, Tags.bullet_player, Tags.bulletenemy }.All(tag => GameObject.FindWithTag(tag) == null);
        Print("a second loading screen, with ManagerGame.SCENE_NAME = Level1");
        ManagerGame.SCENE_NAME = "Level1";
        return End("loading", home && LoadingScreen() == "Level1");
    }

    static string LoadingScreen()
    {
        Scenes.Loading();
        watches.Clear();
        Transform bar = GameObject.Find("LoadingBar").transform;
        Watch("bar scale", () => bar.localScale.x);
        Watch("active scene", () => SceneManager.GetActiveScene().name);
        Run(0.5f);
        return SceneManager.GetActiveScene().name;
    }

    static void Begin()
    {
        watches.Clear();
        clock = 0;
        shots = 0;
        if (Scenes.player == null) return;
        Watch("score", () => Scenes.player.score);
        Watch("coins on the field", () => GameObject.FindGameObjectsWithTag(Tags.coin).Length);
        Watch("player health", () => Scenes.player.health);
        Watch("win panel shown", () => Scenes.player.winPanel.activeSelf);
    }

    static void Watch(string label, Func<object> read)
    {
        watches.Add((label, read, new[] { read() }));
    }

    /// <summary>Runs frames of 1/60 s and prints each watched value that changes.</summary>
    public static void Run(float seconds)
    {
        for (int i = (int)MathF.Round(seconds * 60); i > 0; i--)
        {
            Engine.Frame(1f / 60);
            clock += 1f / 60;
            foreach ((string label, Func<object> read, object[] last) in watches)
            {
                object value = read();
                if (Equals(value, last[0])) continue;
                last[0] = value;
                Print($"{label}: {value}");
            }
        }
    }

    static bool Until(Func<bool> done, float seconds)
    {
        for (float limit = clock + seconds; !done() && clock < limit;) Run(0.1f);
        return done();
    }

    /// <summary>Puts a player bullet of that kind on the target for a moment, then takes it back.</summary>
    public static void Fire(GameObject target, int kind)
    {
        GameObject bullet = SimplePool.Spawn(Scenes.bullets[kind], target.transform.position, Quaternion.identity);
        shots++;
        Run(0.05f);
        SimplePool.Despawn(bullet);
    }

    /// <summary>Fires at the target every so often until it is gone, with all five kinds in turn or Bullet1 alone.</summary>
    public static void Down(GameObject target, bool allKinds, float every)
    {
        Print($"the player fires at {target.name}");
        for (float limit = clock + 120; target.activeSelf && clock < limit;)
        {
            Fire(target, allKinds ? shots % 5 : 0);
            Run(every - 0.05f);
        }
    }

    static void Print(string line)
    {
        Console.WriteLine($"{clock,7:F2}s  {line}");
    }

    static bool End(string job, bool reached)
    {
        string figures = Scenes.player == null ? "" : $"; shots fired {shots}, score {Scenes.player.score}, "
            + $"coins on the field {GameObject.FindGameObjectsWithTag(Tags.coin).Length}, player health {Scenes.player.health}";
        Console.WriteLine($"{clock,7:F2}s  {job}: {(reached ? "reached its end" : "DID NOT reach its end")}{figures}");
        return reached;
    }
}
