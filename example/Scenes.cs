/*
 * Builds each job's scene from scratch and leaves its key objects in static fields for Play to
 * drive. Stage resets the engine and the Tally counts, then makes the camera, time manager,
 * player, sound sources, coin spawner, the shared explosion and spark prefabs and the five player
 * bullet prefabs. Each boss builder calls Stage first, then hangs parts, health bars, boss points
 * and enemy prefabs on a hidden body through the small helpers at the end. Enemy prefabs carry a
 * Tally, so each enable of a copy adds one to Tally.counts under the prefab's name, which Play
 * prints as shots fired. Loading skips Stage and sets player to null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out each job's scene as the editor would have: plain objects, tags, colliders with a radius,
/// public fields set, prefabs as inactive objects, no art. A boss is built inactive and activated
/// last, as a scene load wakes its objects once their fields are set.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by Stage and set to null by Loading; Play's Begin and End test it for null to skip the
    /// player watches and the closing figures.
    /// </summary>
    public static Player player;
    public static TimeManager timeManager;
    public static SpawnCoin spawnCoin;
    /// <summary>
    /// One pair per Stage, handed to every boss and part built in that scene, so all of them share
    /// the same two prefabs.
    /// </summary>
    public static GameObject explosion, spark;

    /// <summary>The player's bullets: Bullet1, Missile, IceBullet, BulletLaser and BulletSin, 100 damage each.</summary>
    public static GameObject[] bullets;

    /// <summary>What every boss's scene holds: the camera, the time manager, the player, the sounds and the coins.</summary>
    public static void Stage()
    {
        // Engine.Clear and the Tally reset come first, so objects and shot counts start from
        // nothing in each scene.
        Engine.Clear();
        Tally.counts.Clear();
        // The camera is tagged MainCamera; the other objects Make builds get Untagged unless a tag
        // is passed.
        GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        timeManager = Make("TimeManager").AddComponent<TimeManager>();
        timeManager.pauseButton = Make("PauseButton");
        // The player starts at (0, -3) with a 0.3 radius collider; Bombs moves it and Lightning
        // hangs its bolt under it.
        GameObject ship = Make("Player", null, 0, -3, Tags.player);
        Collide<CircleCollider2D>(ship, 0.3f);
        player = ship.AddComponent<Player>();
        player.timeManager = timeManager;
        player.winPanel = Hidden("WinPanel");
        SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
        // Each sound is an AudioSource on its own child of SoundManager, named by its tag
        // constant, and sounds keeps the order of this list.
        string[] names = { Tags.audio_explosionboss, Tags.audio_explosionenemy, Tags.audio_power_charge, Tags.audio_impact_laser, Tags.audio_machinegun, Tags.audio_weap_apear, Tags.audio_boss_shooting };
        sound.sounds = names.Select(name => Make(name, sound.gameObject).AddComponent<AudioSource>()).ToArray();
        sound.enemyShot1 = Make("EnemyShot1", sound.gameObject).AddComponent<AudioSource>();
        sound.enemyShot3 = Make("EnemyShot3", sound.gameObject).AddComponent<AudioSource>();
        sound.enemyShot4 = Make("EnemyShot4", sound.gameObject).AddComponent<AudioSource>();
        spawnCoin = Make("SpawnCoin").AddComponent<SpawnCoin>();
        spawnCoin.prefab_coins = new[] { Prefab("Coin1", Tags.coin), Prefab("Coin2", Tags.coin), Prefab("Coin3", Tags.coin) };
        explosion = Prefab("Explosion", "Untagged");
        spark = Prefab("Spark", "Untagged");
        // Index 0 must stay Bullet1: Play.Fire uses kind 0 when allKinds is false, and with
        // allKinds it cycles shots % 5 through all five in this order.
        bullets = new[]
        {
            PlayerBullet<Bullet1>(Tags.bullet_player), PlayerBullet<Missile>(Tags.rocket_player), PlayerBullet<IceBullet>(Tags.bullet_ice_player),
            PlayerBullet<BulletLaser>(Tags.laser_player), PlayerBullet<BulletSin>(Tags.bullet_sin_player),
        };
    }

    /// <summary>
    /// Lightning passes false, so there fire_points holds only weapon1 and there is no weapon2 to
    /// wear down.
    /// </summary>
    public static BOSS_1_Controller Boss1(bool withWeapon2 = true)
    {
        Stage();
        GameObject body = Hidden("BOSS_1");
        BOSS_1_Controller core = body.AddComponent<BOSS_1_Controller>();
        core.myCollider = Collide<CapsuleCollider2D>(body, 0.8f);
        core._sprite = body.AddComponent<SpriteRenderer>();
        // The core's bar is built inactive; Play watches its activeSelf as "core open", so any
        // change is printed when something activates it.
        core.healthBar = Bar(body, 2000, false);
        core.listBossPoint = Hidden("ListBossPoint", body);
        // The core's boss point goes under the inactive ListBossPoint, while each part's point
        // sits directly under the part itself.
        BossHealth(body, 2000, core.healthBar, core.listBossPoint);
        core.prefab_explosion = explosion;
        core.prefab_spark = spark;
        core.prefab_spawncoin = spawnCoin;

        GameObject part1 = Part("BOSS_1_weapon1", body, -1, -0.5f);
        BOSS_1_weapon1 weapon1 = part1.AddComponent<BOSS_1_weapon1>();
        weapon1._sprite = part1.GetComponent<SpriteRenderer>();
        weapon1.healthBar = Bar(part1, 3000);
        BossHealth(part1, 3000, weapon1.healthBar, part1);
        weapon1.prefab_bullet_normal = Prefab("Bullet_normal");
        weapon1.prefab_explosion = explosion;
        weapon1.myController = core;
        weapon1.smokeEffect = Hidden("Smoke", part1);
        // Set to weapon1 alone first and replaced when weapon2 is built; Play.Boss downs the parts
        // in this array's order, weapon1 before weapon2.
        core.fire_points = new[] { part1 };
        if (withWeapon2)
        {
            GameObject part2 = Part("BOSS_1_weapon2", body, 1, -0.5f);
            BOSS_1_weapon2 weapon2 = part2.AddComponent<BOSS_1_weapon2>();
            weapon2._sprite = part2.GetComponent<SpriteRenderer>();
            // Unlike weapon1, weapon2's bar hangs under a Canvas child of the part rather than
            // directly under it.
            weapon2.m_canvas = Make("Canvas", part2);
            weapon2.healthBar = Bar(weapon2.m_canvas, 5000);
            BossHealth(part2, 5000, weapon2.healthBar, part2);
            weapon2.prefab_bullet_homing = Prefab("Bullet_homing");
            weapon2.prefab_explosion = explosion;
            weapon2.myController = core;
            weapon2.smokeEffect = Hidden("Smoke", part2);
            weapon2._FirePoint = Make("FirePoint", part2, 0, -0.4f).transform;
            core.fire_points = new[] { part1, part2 };
        }
        body.SetActive(true);
        return core;
    }

    public static BOSS_2_Controller Boss2()
    {
        Stage();
        GameObject body = Hidden("BOSS_2");
        BOSS_2_Controller core = body.AddComponent<BOSS_2_Controller>();
        core.myCollider = Collide<CapsuleCollider2D>(body, 0.8f);
        // Bosses 2 to 5 start with the core's collider disabled; boss 1 leaves it enabled.
        core.myCollider.enabled = false;
        core._sprite = body.AddComponent<SpriteRenderer>();
        core.healthBar = Bar(body, 2000, false);
        core.ListBossPoint = Hidden("ListBossPoint", body);
        BossHealth(body, 2000, core.healthBar, core.ListBossPoint);
        core.prefab_explosion = explosion;
        core.prefab_spark = spark;
        core.prefab_spawncoin = spawnCoin;

        GameObject laser = Part("BOSS_2_weapon1", body, 0, -1.2f);
        BOSS_2_weapon1 weapon1 = laser.AddComponent<BOSS_2_weapon1>();
        weapon1._sprite = laser.GetComponent<SpriteRenderer>();
        // This weapon's only bar is the one passed to BossHealth; no healthBar field is set on
        // BOSS_2_weapon1 here.
        BossHealth(laser, 5000, Bar(laser, 5000), laser);
        weapon1.particle_laser = Make("ParticleLaser", laser).AddComponent<ParticleSystem>();
        weapon1.particle_accumulate = Make("ParticleAccumulate", laser).AddComponent<ParticleSystem>();
        weapon1._damage = Hidden("Damage", laser);
        weapon1.prefab_explosion = explosion;
        weapon1.myController = core;
        weapon1.smokeEffect = Hidden("Smoke", laser);
        // Order: the laser, then the left turret with delay 0 and the right one with delay 1,
        // which is also the order Play downs them in.
        core.fire_points = new[] { laser, Boss2Turret(core, -1.3f, 0), Boss2Turret(core, 1.3f, 1) };
        body.SetActive(true);
        return core;
    }

    static GameObject Boss2Turret(BOSS_2_Controller core, float x, float delayTime)
    {
        GameObject part = Part("BOSS_2_weapon2", core.gameObject, x, -0.5f);
        BOSS_2_weapon2 weapon = part.AddComponent<BOSS_2_weapon2>();
        weapon.delayTime = delayTime;
        weapon._sprite = part.GetComponent<SpriteRenderer>();
        BossHealth(part, 3000, Bar(part, 3000), part);
        // Each turret makes its own Bullet_fan prefab; both Tally components share the key
        // "Bullet_fan", so their shots add up to one count.
        weapon.prefab_bullet_normal = Prefab("Bullet_fan");
        weapon.prefab_explosion = explosion;
        weapon.myController = core;
        weapon.smokeEffect = Hidden("Smoke", part);
        return part;
    }

    /// <summary>Fire points: a weapon1, the weapon2 twins, and two weapon1 that start inactive; a weapon3 and a gun beside them.</summary>
    public static BOSS_3_Controller Boss3()
    {
        Stage();
        GameObject body = Hidden("BOSS_3");
        BOSS_3_Controller core = body.AddComponent<BOSS_3_Controller>();
        core.myCollider = Collide<PolygonCollider2D>(body, 0.8f);
        core.myCollider.enabled = false;
        core._sprite = body.AddComponent<SpriteRenderer>();
        core.healthBar = Bar(body, 2000, false);
        core.prefab_explosion = explosion;
        core.prefab_spark = spark;
        core.timeManager = timeManager;
        core.prefab_spawncoin = spawnCoin;
        // Indices 0 to 4: the centre turret, the two spinners, then two lower turrets that are
        // switched off just after.
        core.fire_points = new[]
        {
            Boss3Turret(core, 0, -1.2f), Boss3Spinner(core, -1.5f), Boss3Spinner(core, 1.5f),
            Boss3Turret(core, -1, -2), Boss3Turret(core, 1, -2),
        };
        // Deactivated while the body is still hidden, so these two are already off when the body
        // wakes; Play still watches them as parts 3 and 4.
        core.fire_points[3].SetActive(false);
        core.fire_points[4].SetActive(false);

        GameObject launcher = Part("BOSS_3_weapon3", body, 0, 1.4f);
        BOSS_3_weapon3 weapon3 = launcher.AddComponent<BOSS_3_weapon3>();
        weapon3._sprite = launcher.GetComponent<SpriteRenderer>();
        weapon3.healthBar = Bar(launcher, 3000);
        Make("FirePoint", launcher, 0, 0.4f);
        weapon3.prefab_explosion = explosion;
        weapon3.prefab_homingmissle = Prefab("Missile_homing");
        weapon3.myController = core;
        // The gun is not in fire_points, so Play.Boss never fires at it.
        Make("BOSS_3_Gun", body, 0, -3).AddComponent<BOSS_3_Gun>();
        body.SetActive(true);
        return core;
    }

    static GameObject Boss3Turret(BOSS_3_Controller core, float x, float y)
    {
        GameObject part = Part("BOSS_3_weapon1", core.gameObject, x, y);
        BOSS_3_weapon1 weapon = part.AddComponent<BOSS_3_weapon1>();
        weapon._sprite = part.GetComponent<SpriteRenderer>();
        weapon.healthBar = Bar(part, 3000, false);
        weapon.prefab_explosion = explosion;
        // The field name prefap_bullet_normal is used as the component spells it.
        weapon.prefap_bullet_normal = Prefab("Bullet_turret");
        weapon.myController = core;
        weapon._FirePoint = Make("FirePoint", part, 0, -0.4f).transform;
        weapon._line = Hidden("Line", part);
        weapon._muzzleParticle = Make("Muzzle", part).AddComponent<ParticleSystem>();
        return part;
    }

    static GameObject Boss3Spinner(BOSS_3_Controller core, float x)
    {
        GameObject part = Part("BOSS_3_weapon2", core.gameObject, x, -0.5f);
        BOSS_3_weapon2 weapon = part.AddComponent<BOSS_3_weapon2>();
        weapon._sprite = part.GetComponent<SpriteRenderer>();
        weapon.healthBar = Bar(part, 3000);
        weapon.prefab_explosion = explosion;
        weapon.prefap_bullet_normal = Prefab("Bullet_spin");
        weapon.myController = core;
        weapon.fire_point = Make("FirePoint", part).transform;
        return part;
    }

    /// <summary>One body of 30000 health, with its lasers, machine guns, ring point and tail.</summary>
    public static BOSS_3_Manager Boss3Stage()
    {
        Stage();
        GameObject body = Hidden("BOSS_3_Manager");
        Collide<PolygonCollider2D>(body, 1);
        // 30000 health; Play fires one 100 damage Bullet1 every 0.2 s, 500 a second, so the body
        // falls after about 30000 / 500 = 60 s, within Down's 120 s limit.
        BossHealth(body, 30000, Bar(body, 30000), body);
        BOSS_3_Manager boss = body.AddComponent<BOSS_3_Manager>();
        boss.spriteMask = Hidden("SpriteMask", body);
        boss.pointLaser1 = Make("PointLaser1", body, -1, -0.5f).transform;
        boss.pointLaser2 = Make("PointLaser2", body, 1, -0.5f).transform;
        boss.parLaser1 = Hidden("ParLaser1", body);
        boss.parLaser2 = Hidden("ParLaser2", body);
        boss.laserCollider1 = Hidden("LaserCollider1", body);
        boss.laserCollider2 = Hidden("LaserCollider2", body);
        boss.particleLaser1 = Hidden("ParticleLaser1", body).AddComponent<ParticleSystem>();
        boss.child_particleLaser1 = Make("Beam", boss.particleLaser1.gameObject).AddComponent<ParticleSystem>();
        boss.particleLaser2 = Hidden("ParticleLaser2", body).AddComponent<ParticleSystem>();
        boss.child_particleLaser2 = Make("Beam", boss.particleLaser2.gameObject).AddComponent<ParticleSystem>();
        // Each machine fire point sits 0.3 below a Machine child at x ±0.8, y -1, so it ends at y
        // -1.3 under the body.
        boss.FirePointMachine1 = Make("FirePointMachine1", Make("Machine1", body, -0.8f, -1), 0, -0.3f).transform;
        boss.FirePointMachine2 = Make("FirePointMachine2", Make("Machine2", body, 0.8f, -1), 0, -0.3f).transform;
        boss.prefab_bullet_machine = Prefab("Bullet_machine");
        boss.par_machine1 = Hidden("ParMachine1", body);
        boss.par_machine2 = Hidden("ParMachine2", body);
        boss.prefab_bullet_around = Prefab("Bullet_ring");
        boss.firepoint_around = Make("FirePointAround", body, 0, -0.5f).transform;
        boss.par_around = Hidden("ParAround", body);
        GameObject tail = Make("Tail", body, 0, -1.5f);
        boss.TailAnimator = tail.AddComponent<Animator>();
        // Two events on the TailFire state: Shoot half a second in, returnIdle at 1 s; Play's tail
        // watch reads that state's hash.
        boss.TailAnimator.AddEvent("TailFire", new AnimationEvent { functionName = "Shoot", time = 0.5f });
        boss.TailAnimator.AddEvent("TailFire", new AnimationEvent { functionName = "returnIdle", time = 1 });
        TailManager tailManager = tail.AddComponent<TailManager>();
        tailManager.prefab_bullet_slow = Prefab("Bullet_tail");
        tailManager.EndTail = Make("EndTail", tail, 0, -1).transform;
        boss.prefab_explosion = explosion;
        boss.prefab_spark = spark;
        boss._spawnCoin = spawnCoin;
        boss.electricEffect = Hidden("ElectricEffect", body);
        body.SetActive(true);
        return boss;
    }

    /// <summary>Normal guns at fire points 0 and 1, laser guns at 2 and 3, missile launchers at 4 and 5, inactive at start.</summary>
    public static BOSS_4_Controller Boss4()
    {
        Stage();
        GameObject body = Hidden("BOSS_4");
        body.AddComponent<SpriteRenderer>();
        BOSS_4_Controller core = body.AddComponent<BOSS_4_Controller>();
        core.healthBar = Bar(body, 2000, false);
        core.myCollider = Collide<PolygonCollider2D>(body, 0.8f);
        core.myCollider.enabled = false;
        core.prefab_explosion = explosion;
        core.prefab_spark = spark;
        core.timeManager = timeManager;
        // Play.Boss downs these in list order: both normal guns, both laser guns, then both
        // missile launchers.
        var parts = new List<GameObject>();
        foreach (float x in new[] { -1.6f, 1.6f })
        {
            GameObject part = Part("BOSS_4_GunNormal_1", body, x, -0.3f);
            BOSS_4_GunNormal_1 gun = part.AddComponent<BOSS_4_GunNormal_1>();
            gun._sprite = part.GetComponent<SpriteRenderer>();
            gun.healthBar = Bar(part, 3000);
            gun.prefab_bullet_normal = Prefab("Bullet_curve");
            gun.prefab_explosion = explosion;
            parts.Add(part);
        }
        foreach (float x in new[] { -0.9f, 0.9f })
        {
            GameObject part = Part("BOSS_4_GunNormal_2", body, x, -1.1f);
            Make("FirePoint", part, 0, -0.4f);
            BOSS_4_GunNormal_2 gun = part.AddComponent<BOSS_4_GunNormal_2>();
            gun._sprite = part.GetComponent<SpriteRenderer>();
            gun.healthBar = Bar(part, 3000);
            gun.prefab_laser = Prefab("Laser");
            gun.prefab_explosion = explosion;
            parts.Add(part);
        }
        foreach (float x in new[] { -0.7f, 0.7f })
        {
            GameObject part = Part("BOSS_4_MissleHoming", body, x, 1);
            Make("FirePoint", part, 0, 0.4f);
            BOSS_4_MissleHoming gun = part.AddComponent<BOSS_4_MissleHoming>();
            gun._sprite = part.GetComponent<SpriteRenderer>();
            gun.healthBar = Bar(part, 3000);
            gun.prefab_homingmissle = Prefab("Missile_homing");
            gun.prefab_explosion = explosion;
            // The left launcher gets delay 0 and the right one delay 1.
            gun.delay = x < 0 ? 0 : 1;
            part.SetActive(false);
            parts.Add(part);
        }
        core.fire_points = parts.ToArray();
        body.SetActive(true);
        return core;
    }

    /// <summary>Two missile launchers (all_guns 0 and 1) and two lasers (2 and 3, inactive at start) under a holder.</summary>
    public static BOSS_5_Controller Boss5()
    {
        Stage();
        GameObject body = Hidden("BOSS_5");
        body.AddComponent<SpriteRenderer>();
        // The collider is not kept in a field; it is only disabled.
        Collide<CircleCollider2D>(body, 0.8f).enabled = false;
        BOSS_5_Controller core = body.AddComponent<BOSS_5_Controller>();
        core.healthBar = Bar(body, 3000, false);
        // These fire points are Transforms on the core, not parts; Play takes all_guns as the
        // parts to down.
        core.fire_points = new[] { Make("FirePoint", body, -0.4f, -1).transform, Make("FirePoint", body, 0.4f, -1).transform };
        core.prefab_bullet_normal = Prefab("Bullet_volley");
        core.prefab_explosion = explosion;
        core.prefab_spark = spark;
        core.timeManager = timeManager;
        GameObject holder = Make("Guns", body);
        var guns = new List<GameObject>();
        foreach (float x in new[] { -1.5f, 1.5f })
        {
            GameObject part = Part("BOSS_5_MissleHoming", holder, x, 0);
            BOSS_5_MissleHoming gun = part.AddComponent<BOSS_5_MissleHoming>();
            gun._sprite = part.GetComponent<SpriteRenderer>();
            gun.healthBar = Bar(part, 3000);
            gun.prefab_homingmissle = Prefab("Missile_homing");
            gun.prefab_explosion = explosion;
            guns.Add(part);
        }
        foreach (float x in new[] { -1.2f, 1.2f })
        {
            GameObject part = Part("BOSS_5_Laser", holder, x, -1.3f);
            GameObject beam = Make("ParticleLaser", part);
            beam.AddComponent<ParticleSystem>();
            Make("Beam", beam).AddComponent<ParticleSystem>();
            // The charge particles run once for 1 s instead of looping.
            ParticleSystem.MainModule charge = Make("ParticleAccumulate", part).AddComponent<ParticleSystem>().main;
            charge.loop = false;
            charge.duration = 1;
            BOSS_5_Laser gun = part.AddComponent<BOSS_5_Laser>();
            gun._laser = Hidden("Laser", part);
            // This Line child is made hidden but not assigned to any field.
            Hidden("Line", part);
            gun._sprite = part.GetComponent<SpriteRenderer>();
            gun.healthBar = Bar(part, 3000);
            gun.prefab_explosion = explosion;
            part.SetActive(false);
            guns.Add(part);
        }
        core.all_guns = guns.ToArray();
        body.SetActive(true);
        return core;
    }

    public static BOSS_6_GunController Boss6Gun()
    {
        Stage();
        GameObject body = Hidden("BOSS_6_Gun");
        BOSS_6_GunController gun = body.AddComponent<BOSS_6_GunController>();
        gun.m_animator = body.AddComponent<Animator>();
        // Play.Boss6Gun requires the ParticleSystem on every FirePoint to be playing at the end,
        // so each point gets one.
        gun.FirePoint = new[] { Make("FirePoint", body, -0.3f, -0.5f).transform, Make("FirePoint", body, 0.3f, -0.5f).transform };
        gun.FirePoint[0].gameObject.AddComponent<ParticleSystem>();
        gun.FirePoint[1].gameObject.AddComponent<ParticleSystem>();
        // Tally counts this prefab under "Bullet_gun"; Play expects 20 after 10 s, two bursts of
        // five paired shots.
        gun.bullet = Prefab("Bullet_gun");
        body.SetActive(true);
        return gun;
    }

    /// <summary>The player off to the side, a play area tagged Respawn, and the bomb weapon with its bomb prefab.</summary>
    public static BomWeaponController Bombs()
    {
        Stage();
        // Play moves the player back here after the radar step, well off from the bombs.
        player.transform.position = new Vector3(5, -3, 0);
        // A radius 10 area tagged Respawn; Play moves the second bomb to y -20, twice that radius
        // from the centre.
        Collide<CircleCollider2D>(Make("PlayArea", null, 0, 0, "Respawn"), 10);
        // Tagged "Bom", the tag Play counts and looks up; this prefab has no Tally, so bombs add
        // nothing to Tally.counts.
        GameObject bom = Hidden("Bom", null, "Bom");
        bom.AddComponent<Rigidbody2D>();
        bom.AddComponent<BomController>().explosionBomBoss = Prefab("ExplosionBom", "Untagged");
        GameObject radar = Make("Radar", bom);
        // Radius 1.5: Play places the player 1.2 to the side of the first bomb, inside this radar.
        Collide<CircleCollider2D>(radar, 1.5f);
        radar.AddComponent<RadarBom>();
        GameObject hit = Make("Collision", bom);
        Collide<CircleCollider2D>(hit, 0.3f);
        hit.AddComponent<BomCollision>();
        BomWeaponController weapon = Make("BomWeapon", null, 0, 5).AddComponent<BomWeaponController>();
        weapon.prefab_bom = bom;
        return weapon;
    }

    /// <summary>
    /// The bolt by the player; in range a chicken, a medium enemy, boss 1 with one weapon1 (its core's
    /// point comes out when the weapon falls) and a chicken above y = 5.
    /// </summary>
    public static WeaponLightningBolt Lightning()
    {
        // Boss1(false) also runs Stage, so the player, bullets and win panel exist; boss 1 has
        // only weapon1 here.
        Boss1(false);
        // Hidden until the bolt and its points are set, then activated at the end.
        GameObject thunder = Hidden("ThunderWeapon", player.gameObject);
        thunder.AddComponent<ThunderWeaponController>().Damage = 100;
        GameObject boltObject = Make("LightningBolt", thunder);
        // The bolt sits on the player at (0, -3). Worked distances: Chicken at (0.5, -1) is about
        // 2.1 away, MediumEnemy at (-1.5, 0) about 3.4, HighChicken at (1.5, 6) about 9.1, all
        // within 9.5.
        Collide<CircleCollider2D>(boltObject, 9.5f);
        WeaponLightningBolt bolt = boltObject.AddComponent<WeaponLightningBolt>();
        // DefaultPos sits 8 above the player, at world y 5 with the player at y -3.
        bolt.defaultPos = Make("DefaultPos", thunder, 0, 8).transform;
        // Play names the bolt's target by EndPos.parent, which here starts as DefaultPos.
        bolt.EndPos = Make("EndPos", bolt.defaultPos.gameObject).transform;
        Target("Chicken", Tags.chicken, 0.5f, -1).AddComponent<Enemy>().Health = 500;
        Target("MediumEnemy", Tags.Enemy, -1.5f, 0).AddComponent<MediumEnemyManager>().Health = 1000;
        Target("HighChicken", Tags.chicken, 1.5f, 6).AddComponent<Enemy>().Health = 500;
        thunder.SetActive(true);
        return bolt;
    }

    /// <summary>The loading screen, with active objects tagged chicken, coin, bullet_player and bulletenemy.</summary>
    public static TestCrash Loading()
    {
        Engine.Clear();
        // With player null, Play's Begin adds no player watches and End prints no figures.
        player = null;
        // One active object per tag, named after it; Play.Loading checks that none of these tags
        // is still found after the load.
        foreach (string tag in new[] { Tags.chicken, Tags.coin, Tags.bullet_player, Tags.bulletenemy }) Make(tag, null, 0, 0, tag);
        GameObject screen = Hidden("Loading");
        TestCrash loading = screen.AddComponent<TestCrash>();
        // TestCrash's private fields are filled by reflection through Set.
        Set(loading, "_loadingBar", Make("LoadingBar", screen).transform);
        // The end bar sits 2 to the right of the loading bar.
        Set(loading, "_endBar", Make("EndBar", screen, 2, 0).transform);
        Set(loading, "_bugLoading", Make("BugLoading", screen).transform);
        screen.SetActive(true);
        return loading;
    }

    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root of the scene.
        obj.transform.parent = parent?.transform;
        // Local position, so x and y are offsets from the parent.
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static GameObject Hidden(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject obj = Make(name, parent, 0, 0, tag);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>An enemy's prefab; Tally counts the copies handed out.</summary>
    static GameObject Prefab(string name, string tag = Tags.bulletenemy)
    {
        GameObject prefab = Hidden(name, null, tag);
        // The count key is the prefab's name, so two prefabs with the same name share one count.
        prefab.AddComponent<Tally>().kind = name;
        return prefab;
    }

    static GameObject PlayerBullet<T>(string tag) where T : MonoBehaviour, new()
    {
        // Named after the component type, so the prefab is Bullet1, Missile and so on.
        GameObject prefab = Hidden(typeof(T).Name, null, tag);
        Collide<CircleCollider2D>(prefab, 0.1f);
        // Damage is written through reflection, which reaches it whether it is public or private.
        Set(prefab.AddComponent<T>(), "Damage", 100);
        return prefab;
    }

    static T Collide<T>(GameObject obj, float radius) where T : Collider2D, new()
    {
        T collider = obj.AddComponent<T>();
        // Every collider made here gets a radius, whatever its type: capsule and polygon colliders
        // too.
        collider.radius = radius;
        return collider;
    }

    static Slider Bar(GameObject parent, float maxValue, bool shown = true)
    {
        Slider bar = Make("HealthBar", parent).AddComponent<Slider>();
        // The bar starts full, with value equal to maxValue.
        bar.maxValue = bar.value = maxValue;
        bar.gameObject.SetActive(shown);
        return bar;
    }

    /// <summary>A boss part: a collider and a sprite.</summary>
    static GameObject Part(string name, GameObject parent, float x, float y)
    {
        GameObject part = Make(name, parent, x, y);
        // Every part collides with a 0.4 radius circle.
        Collide<CircleCollider2D>(part, 0.4f);
        part.AddComponent<SpriteRenderer>();
        return part;
    }

    /// <summary>The part's HealthBossManager, with a boss point for the lightning under pointParent.</summary>
    static void BossHealth(GameObject part, int health, Slider bar, GameObject pointParent)
    {
        // The point is tagged BossPoint and links back to the part through parentBoss, which is
        // the name Play's bolt watch prints.
        GameObject point = Make("BossPoint", pointParent, 0, 0, Tags.BossPoint);
        Collide<CircleCollider2D>(point, 0.3f);
        point.AddComponent<BossPointManager>().parentBoss = part;
        HealthBossManager manager = part.AddComponent<HealthBossManager>();
        manager.Health = health;
        manager.healthBar = bar;
        // Each manager gets exactly one boss point.
        manager.bossPoints = new[] { point };
    }

    static GameObject Target(string name, string tag, float x, float y)
    {
        GameObject target = Make(name, null, x, y, tag);
        Collide<CircleCollider2D>(target, 0.3f);
        return target;
    }

    /// <summary>Sets a serialized field, private ones too, as the editor does.</summary>
    static void Set(object target, string field, object value)
    {
        // A misspelled field name makes GetField return null, and this line then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}

/// <summary>Counts the copies of each prefab that the pool hands out, to print the shots fired.</summary>
public class Tally : MonoBehaviour
{
    /// <summary>
    /// Static, so counts outlive a scene; Stage clears it, but Loading does not.
    /// </summary>
    public static readonly Dictionary<string, int> counts = new Dictionary<string, int>();
    public string kind;

    void OnEnable()
    {
        // GetValueOrDefault gives 0 for a new kind, so the first enable stores 1; every later
        // enable of any copy of that prefab adds one more.
        counts[kind] = counts.GetValueOrDefault(kind) + 1;
    }
}
